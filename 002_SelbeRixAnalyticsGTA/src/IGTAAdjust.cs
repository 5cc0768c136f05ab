namespace SelbeRix.Analytics.GTA
{
	/// <summary>
	/// The game's Adjust tracker, found by GTAAdjustService by name; the From* fields and
	/// AdjustType hold the attribution that Adjust reported.
	/// </summary>
	public interface IGTAAdjust
	{
		string FromAdProvider { get; }
		string FromCampaign { get; }
		string FromApp { get; }
		string FromCreative { get; }
		string FromFmt { get; }
		string AdjustType { get; }

		void Init();
		void LogIAPEnd(string IAPPrice);
		void LogEngagedLd0();
		void LogEngagedTh24();
		void GdprForgetMe();
	}
}
