using System;
using System.Collections.Generic;
using SelbeRix.Utils;
using UnityEngine;
using Xunit;

// The framework and the Unity stand-in keep static state: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelbeRix.Tests
{
    public class UtilsTests
    {
        // On the stand-in's 1920x1080 screen the buttons lie along y 608..675: one button at
        // x 960..1728; two: ok 192..960, cancel 960..1728; three: ok 192..704, neutral 704..1216,
        // cancel 1216..1728. Actions are given cancel first, then ok, then neutral.
        [Theory]
        [InlineData(1, 1300, 0)]
        [InlineData(2, 500, 1)]
        [InlineData(2, 1300, 0)]
        [InlineData(3, 400, 1)]
        [InlineData(3, 1500, 0)]
        [InlineData(3, 960, 2)]
        public void ClickOnAlertButtonRunsItsActionAndClosesTheAlert(int buttons, float x, int expected)
        {
            var ran = new List<int>();
            var actions = new Dictionary<string, Action>();
            for (int i = 0; i < buttons; i++)
            {
                int index = i;
                actions["button" + i] = () => ran.Add(index);
            }
            IOnGUI alert = AlertDialogService.Show("Title", "Message", actions);

            Host.RunFrames();
            Assert.Empty(ran);
            Assert.Equal(TextAnchor.UpperLeft, GUI.skin.GetStyle("Label").alignment);
            Host.Click(new Vector2(x, 640));
            Host.RunFrames();
            Assert.Equal(new[] { expected }, ran);
            Assert.True(alert.ShouldCloseWindow());

            // Closed: the same click again reaches nothing.
            Host.Click(new Vector2(x, 640));
            Host.RunFrames();
            Assert.Equal(new[] { expected }, ran);
        }

        [Fact]
        public void AlertWithTooFewActionsDrawsNothingAndStaysOpen()
        {
            IOnGUI alert = AlertDialogService.Show("Title", "Message", new Dictionary<string, Action>());

            Host.Click(new Vector2(1300, 640));
            Host.RunFrames();

            Assert.False(alert.ShouldCloseWindow());
        }

        [Fact]
        public void KeyChainOffIosSavesNothingAndLoadsEmpty()
        {
            KeyChainUtils.SaveKeychain("key", "value");
            Assert.Equal("", KeyChainUtils.LoadKeychain("key"));
            KeyChainUtils.DeleteKeychain("key");
            KeyChainUtils.ClearKeychain();
        }
    }
}
