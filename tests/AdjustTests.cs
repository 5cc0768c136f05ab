/*
 * Checks that GTAAdjustService starts a GTAAdjust tracker, exposed as GTAAdjust.Current, and
 * routes its calls through it. Attribution values come back through the service's static fields,
 * and each forwarded call lands in adjust.Calls in the order it was made. Consent changes made
 * through AppService decide whether a forget request reaches the tracker.
 */
using SelbeRix.Analytics.GTA;
using SelbeRix.App;
using SelbeRix.External;
using Xunit;

namespace SelbeRix.Tests
{
    public class AdjustTests
    {
        [Fact]
        public void InitAdjustStartsTheGameTrackerAndCallsGoThroughIt()
        {
            GTAAdjustService.InitAdjust();
            GTAAdjust adjust = GTAAdjust.Current;
            // The six values are passed in the same order as the static fields read back below.
            adjust.OnAttribution("network", "campaign", "app", "creative", "fmt", "paid");

            Assert.Equal(new[] { "network", "campaign", "app", "creative", "fmt", "paid" }, new[]
            {
                GTAAdjustService.FromAdProvider, GTAAdjustService.FromCampaign, GTAAdjustService.FromApp,
                GTAAdjustService.FromCreative, GTAAdjustService.FromFmt, GTAAdjustService.AdjustType,
            });
            GTAAdjustService.LogIAPEnd("0.99");
            GTAAdjustService.LogEngagedLd0();
            GTAAdjustService.LogEngagedTh24();
            GTAAdjustService.GdprForgetMe();
            // Init is recorded first, and the attribution entry keeps only its first two values.
            Assert.Equal(new[] { "Init", "OnAttribution network campaign", "LogIAPEnd 0.99", "LogEngagedLd0", "LogEngagedTh24", "GdprForgetMe" },
                         adjust.Calls);
        }

        [Fact]
        public void ConsentChangeAsksAdjustToForgetOnlyWhenOpenAndSetByUser()
        {
            GTAAdjustService.InitAdjust();
            GTAAdjust adjust = GTAAdjust.Current;

            // Neither call has both arguments true, so no forget request is expected; only the
            // call with both true sends one.
            AppService.SetGdpr(true, false);
            AppService.SetGdpr(false, true);
            Assert.DoesNotContain("GdprForgetMe", adjust.Calls);

            AppService.SetGdpr(true, true);
            Assert.Contains("GdprForgetMe", adjust.Calls);
        }
    }
}
