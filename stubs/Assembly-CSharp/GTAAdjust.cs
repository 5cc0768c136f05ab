// Stand-in for the game's wrapper of the Adjust attribution SDK, which GTAAdjustService finds by
// name. It records and logs what it is told; its attribution is what OnAttribution, called by a
// test or the example as Adjust's attribution callback would be, gave it.
using System.Collections.Generic;
using SelbeRix.Analytics.GTA;
using SelbeRix.Utils;

namespace SelbeRix.External
{
    public class GTAAdjust : IGTAAdjust
    {
        /// <summary>
        /// The tracker that was last started; Adjust calls back the one that is running.
        /// </summary>
        public static GTAAdjust Current { get; private set; }

        public readonly List<string> Calls = new List<string>();

        public string FromAdProvider { get; private set; } = "";
        public string FromCampaign { get; private set; } = "";
        public string FromApp { get; private set; } = "";
        public string FromCreative { get; private set; } = "";
        public string FromFmt { get; private set; } = "";
        public string AdjustType { get; private set; } = "";

        private void Record(string call)
        {
            Calls.Add(call);
            Debugger.LogFormat("adjust", "{0}", call);
        }

        public void Init()
        {
            Current = this;
            Record("Init");
        }

        public void LogIAPEnd(string IAPPrice) { Record("LogIAPEnd " + IAPPrice); }
        public void LogEngagedLd0() { Record("LogEngagedLd0"); }
        public void LogEngagedTh24() { Record("LogEngagedTh24"); }
        public void GdprForgetMe() { Record("GdprForgetMe"); }

        public void OnAttribution(string adProvider, string campaign, string app, string creative, string fmt, string adjustType)
        {
            FromAdProvider = adProvider;
            FromCampaign = campaign;
            FromApp = app;
            FromCreative = creative;
            FromFmt = fmt;
            AdjustType = adjustType;
            Record("OnAttribution " + adProvider + " " + campaign);
        }
    }
}
