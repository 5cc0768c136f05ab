// Plays the host's part: builds the game's scene as Unity would, runs frames on the Unity
// stand-in, plays through each part and prints what happened.
using System;
using System.Collections.Generic;
using System.Linq;
using SelbeRix.Ads;
using SelbeRix.Analytics;
using SelbeRix.Analytics.GTA;
using SelbeRix.App;
using SelbeRix.External;
using SelbeRix.UI;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set at the start of Main, before any Print or ClickMessageAway call; both read the popup
    /// layer from it.
    /// </summary>
    private static ViewManager manager;

    /// <summary>
    /// Prints the screen state and the names of the popup layer's children, in child order, so each
    /// step shows what changed.
    /// </summary>
    private static void Print(string step)
    {
        Transform popup = manager.GetLayer(LayerName.Popup);
        string children = string.Join(", ", Enumerable.Range(0, popup.childCount).Select(i => popup.GetChild(i).name));
        // Concatenating null gives an empty string, so a missing current or previous screen prints
        // as a blank name.
        Console.WriteLine("== " + step + ": screen " + manager.currentScreen?.viewName + ", previous " + manager.previousScreen?.viewName +
                          ", dialogs " + manager.GetDialogCount() + ", huds " + manager.GetHudCount() + ", popup layer [" + children + "]");
    }

    /// <summary>
    /// Prints and clicks one message, then runs frames before the next step.
    /// </summary>
    private static void ClickMessageAway()
    {
        Transform popup = manager.GetLayer(LayerName.Popup);
        // Only the last child is taken, so each call handles one message; Main calls it once for
        // each message it popped.
        Transform message = popup.GetChild(popup.childCount - 1);
        Console.WriteLine("== message: " + message.Find("Title").GetComponent<Text>().text + " / " + message.Find("Message").GetComponent<Text>().text);
        // Invoke runs the listener that MessageView.Show added, which passes the message's view
        // name to its closed callback.
        message.Find("Button").GetComponent<Button>().onClick.Invoke();
        Host.RunFrames();
    }

    public static void Main()
    {
        // Build assembles the scene and fills ViewManager's serialized fields, and Init is called
        // only once they are set.
        manager = GameScene.Build();
        manager.Init();
        Console.WriteLine("== ViewManager.main is " + ViewManager.main.name);

        // Each step runs 30 frames before printing, giving the 0.2 s enter and exit effects that
        // GameScene sets up time to play.
        manager.GoToScreen("Home", "enter");
        Host.RunFrames(30);
        Print("went to Home");
        manager.GoToScreenNormalEffect("Shop");
        Host.RunFrames(30);
        Print("went to Shop");
        DialogView dialog = manager.PopupDialog("Confirm");
        Host.RunFrames(30);
        Print("popped " + dialog.viewName);
        manager.CloseDialog(dialog);
        Host.RunFrames(30);
        Print("closed it");
        manager.AddHud("Coins");
        Host.RunFrames(30);
        Print("added a hud");

        // Both messages are popped before either is clicked, so ClickMessageAway runs twice.
        manager.PopupMessage("Saved.", "First");
        Host.RunFrames();
        manager.PopupMessage("Welcome back.", "Second");
        ClickMessageAway();
        ClickMessageAway();
        Print("both messages clicked away");

        // With a 0.5 s cancel time, Escape as the back key hides the bar only if that much
        // unscaled time has passed or direct cancel was allowed; the printed flag shows the
        // result.
        manager.ShowLoadingBar(0.5f);
        Host.RunFrames(30);
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames();
        Console.WriteLine("== loading bar shown after the back key: " + manager.loadingBarShown);

        var client = new StandInAdClient(true);
        var tracker = new StandInAdsTracker();
        // GameAnalytics holds the tracker as object, and services cast it to the interfaces they
        // need, such as IAdsTrack.
        GameAnalytics.TrackService = tracker;
        // The delegate's tags, level_end and extra_life, are the ones filled and shown below.
        AdsService.Init(client, new GameAdDelegate(new[] { "level_end" }, new[] { "extra_life" }), true);
        // Each ad is filled under its tag before its show call and closed after it; the reward
        // video is clicked before it is closed.
        client.Fill(StandInAdClient.Interstitial, "level_end");
        AdsService.ShowInterstitial("level_end", status => Console.WriteLine("== interstitial status: " + status));
        client.Close(true);
        client.Fill(StandInAdClient.RewardVideo, "extra_life");
        AdsService.ShowRewardVideo("extra_life", status => Console.WriteLine("== reward video status: " + status));
        client.Click();
        client.Close(true);
        Console.WriteLine("== tracker events:\n   " + string.Join("\n   ", tracker.Events));

        GTAAdjustService.InitAdjust();
        // Sets the attribution as Adjust's callback would, so FromAdProvider becomes network and
        // FromCampaign becomes spring_campaign.
        GTAAdjust.Current.OnAttribution("network", "spring_campaign", "app", "banner_creative", "320x50", "paid");
        GTAAdjustService.LogIAPEnd("4.99");
        // SetGdpr tells every GDPR observer; the ad client's last call is printed next.
        AppService.SetGdpr(true, true);
        Console.WriteLine("== consent recorded; ad client's last call: " + client.Calls.Last());
        Console.WriteLine("== Adjust from " + GTAAdjustService.FromAdProvider + "/" + GTAAdjustService.FromCampaign +
                          ", calls: " + string.Join(", ", GTAAdjust.Current.Calls));

        var actions = new Dictionary<string, Action>
        {
            { "Cancel", () => Console.WriteLine("== alert: Cancel clicked") },
            { "OK", () => Console.WriteLine("== alert: OK clicked") },
        };
        // Two actions pick the two-button alert.
        AlertDialogService.Show("Quit", "Leave the game?", actions);
        // On the 1920x1080 screen the OK button of a two-button alert spans x 192..960, y 608..675.
        Host.Click(new Vector2(480, 640));
        // The alert is drawn in OnGUI during these frames, and AlertDialogService drops it once a
        // click asks it to close.
        Host.RunFrames();
    }
}
