/*
 * Loads an adjust implementation by reflection from the "Assembly-CSharp" assembly and forwards
 * attribution reads and event logs to it. InitAdjust must run first; until then, or if the type is
 * missing, every property returns "" and every log call does nothing. On success it registers an
 * observer that requests a GDPR forget-me on matching state changes.
 */
namespace SelbeRix.Analytics.GTA
{
	using System;
	using System.Reflection;
	using SelbeRix.App;
	using SelbeRix.Common;
	using SelbeRix.Utils;

	/// <summary>
	/// 特殊库依赖，作为GTA依赖在此
	/// </summary>
	public class GTAAdjustService
	{
		public const string logTag = "adj";
		public static string FromAdProvider
		{
			get
			{
				return null == GTAAdjust ? "" : GTAAdjust.FromAdProvider;
			}
		}
		public static string FromCampaign
		{
			get
			{
				return null == GTAAdjust ? "" : GTAAdjust.FromCampaign;
			}
		}
		public static string FromApp
		{
			get
			{
				return null == GTAAdjust ? "" : GTAAdjust.FromApp;
			}
		}
		public static string FromCreative
		{
			get
			{
				return null == GTAAdjust ? "" : GTAAdjust.FromCreative;
			}
		}
		public static string FromFmt
		{
			get
			{
				return null == GTAAdjust ? "" : GTAAdjust.FromFmt;
			}
		}
		public static string AdjustType
		{
			get
			{
				return null == GTAAdjust ? "" : GTAAdjust.AdjustType;
			}
		}

		/// <summary>
		/// Assigned only in InitAdjust, and every member checks it for null before use.
		/// </summary>
		private static IGTAAdjust GTAAdjust = null;

		public static void InitAdjust()
		{
            string adjustTypeName = "SelbeRix.External.GTAAdjust";
			Type adjustType = Assembly.Load("Assembly-CSharp").GetType(adjustTypeName);
			// CreateInstance needs a public parameterless constructor, and the cast throws if the
			// type does not implement IGTAAdjust.
			GTAAdjust = null == adjustType ? null : (IGTAAdjust)Activator.CreateInstance(adjustType);
			if (null != GTAAdjust)
			{
				GTAAdjust.Init();
				GDPRObserverService.AddGDPRObserver(new GTAObserver());
			}
			else
			{
                Debugger.LogWarningFormat(logTag, "{0} not found.", adjustTypeName);
			}
		}

		public static void LogIAPEnd(string IAPPrice)
		{
			if (null != GTAAdjust)
				GTAAdjust.LogIAPEnd(IAPPrice);
		}

		public static void LogEngagedLd0()
		{
			if (null != GTAAdjust)
				GTAAdjust.LogEngagedLd0();
		}

		public static void LogEngagedTh24()
		{
			if (null != GTAAdjust)
				GTAAdjust.LogEngagedTh24();
		}

		public static void GdprForgetMe()
		{
			if (null != GTAAdjust)
				GTAAdjust.GdprForgetMe();
		}
	}

	public class GTAObserver : IGDPRObserver
	{
		public void OnStateChanged()
		{
			// Both checks must be true; any other state change is ignored.
			if (AppService.IsGdprOpen() && AppService.IsUserSetGdpr())
			{
				GTAAdjustService.GdprForgetMe();
			}
		}
	}
}
