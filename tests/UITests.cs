/*
 * Builds the scene with GameScene.Build, initialises its ViewManager, and drives it through Host,
 * which advances frames, presses keys and clears the static scene between tests. Screens, dialogs,
 * huds, messages and the loading bar are checked by their place and order under the manager's
 * layers, read with ChildNames, and by the manager's own queries. PopupSorter and
 * UIGridItemViewStandard are also tested on their own, on hand-made objects. Views are named after
 * their template plus a counter that keeps rising within a scene, as in Home_1 then Shop_2.
 */
using System.Linq;
using SelbeRix.External;
using SelbeRix.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SelbeRix.Tests
{
    public class UITests
    {
        /// <summary>
        /// Added to a view's object to count back-key deliveries. OnAndroidBack is private, so the
        /// manager can only reach it by name.
        /// </summary>
        public class BackCounter : MonoBehaviour
        {
            public int count;

            private void OnAndroidBack() { count++; }
        }

        /// <summary>
        /// Clearing first leaves no view or manager from an earlier test. Init has to run before
        /// any view call because it creates the layers.
        /// </summary>
        private static ViewManager NewScene()
        {
            Host.ClearScene();
            ViewManager manager = GameScene.Build();
            manager.Init();
            return manager;
        }

        /// <summary>
        /// Long enough for every transition of the scene's templates to end.
        /// </summary>
        private static void Settle() { Host.RunFrames(30); }

        private static string[] ChildNames(Transform parent)
        {
            // Maps each index from 0 to childCount − 1 to its child's name, so the array follows
            // sibling order.
            return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).ToArray();
        }

        [Fact]
        public void InitBuildsTheLayersAndMainFindsTheRootManager()
        {
            Host.ClearScene();
            // This ViewManager is made before the scene, yet main must still resolve to the built
            // manager.
            new GameObject("Other").AddComponent<ViewManager>();
            ViewManager manager = GameScene.Build();
            manager.Init();

            // Init creates the three layers under viewRoot in this order and deactivates the cache
            // layer, so views parked there stay hidden.
            Assert.Equal(new[] { "CacheLayer", "ScreenLayer", "PopupLayer" }, ChildNames(manager.viewRoot));
            Assert.False(manager.GetLayer(LayerName.Cache).gameObject.activeSelf);
            Assert.Same(manager, ViewManager.main);
        }

        [Fact]
        public void ScreensNavigateAndAreCachedOrDestroyedByTheirTemplate()
        {
            ViewManager manager = NewScene();
            manager.GoToScreen("Home");
            Settle();
            ScreenView home = manager.currentScreen;
            Assert.Equal("Home_1", home.viewName);
            Assert.Null(manager.previousScreen);

            manager.GoToScreenNormalEffect("Shop");
            // This request comes while the move to Shop is still running. After settling, Shop is
            // current, so a request made during a transition has no effect.
            manager.GoToScreen("Home");
            Assert.True(manager.IsTransiting());
            Settle();
            Assert.False(manager.IsTransiting());
            ScreenView shop = manager.currentScreen;
            Assert.Equal("Shop_2", shop.viewName);
            Assert.Same(home, manager.previousScreen);
            // Home's template keeps it: the leaving view moves under the cache layer instead of
            // being destroyed.
            Assert.Same(manager.GetLayer(LayerName.Cache), home.transform.parent);

            // Tags with no effect end on the next frame.
            manager.GoToScreen("Home", "@none", "none");
            Settle();
            Assert.Same(home, manager.currentScreen);
            // Shop's template does not cache, so Shop is destroyed. The == check is used because
            // Unity's equality treats a destroyed object as null, which Assert.Null would not
            // detect.
            Assert.True(shop == null);

            // Home again while it shows: a view of its own, not the one leaving for the cache.
            manager.GoToScreen("Home", "@none", "none");
            Settle();
            Assert.NotSame(home, manager.currentScreen);
            Assert.True(manager.currentScreen.gameObject.activeSelf);
        }

        [Fact]
        public void EnterAndExitEffectsPlayOverFramesWithTheirEase()
        {
            ViewManager manager = NewScene();
            manager.GoToScreen("Home", "enter");
            Settle();
            ScreenView home = manager.currentScreen;
            manager.GoToScreenNormalEffect("Shop");
            // Loaded at the end of the first frame; the effects start in the second.
            Host.RunFrames(2);
            var shop = (RectTransform)manager.GetLayer(LayerName.Screen).Find("Shop_2");
            // The incoming Shop starts one screen width, 1920, to the right with alpha 0, while
            // the leaving Home is still fully opaque.
            Assert.Equal(1920f, shop.anchoredPosition.x);
            Assert.Equal(0f, shop.GetComponent<ScreenView>().alpha);
            Assert.Equal(1f, home.alpha);

            // Half of the 0.2 s: OutQuad has moved 0.75 of the way, Linear 0.5.
            Host.RunFrames(5);
            // OutQuad is 1 − (1 − t)², so at t = 0.5 it gives 0.75. x therefore falls from 1920 to
            // 1920 × 0.25 = 480, and Shop's alpha is 0.75.
            Assert.Equal(480f, shop.anchoredPosition.x, 1);
            Assert.Equal(0.75f, shop.GetComponent<ScreenView>().alpha, 3);
            Assert.Equal(0.5f, home.alpha, 3);
            Settle();
            Assert.Equal(0f, shop.anchoredPosition.x);
            Assert.Equal(0f, home.alpha);
        }

        [Fact]
        public void ModalDialogsShareOneOverlayJustBelowTheTopDialog()
        {
            ViewManager manager = NewScene();
            Transform popup = manager.GetLayer(LayerName.Popup);
            // The manager stays disabled until each dialog's opening effect ends, which is why it
            // is not interactable right after these calls.
            DialogView first = manager.PopupDialog("Confirm");
            DialogView second = manager.PopupDialog("Confirm");
            Assert.False(manager.IsInteractable());
            Settle();
            Assert.True(manager.IsInteractable());
            // A single overlay is kept, directly below the top dialog; lower dialogs sit beneath
            // it.
            Assert.Equal(new[] { "Confirm_1", "ModalOverlay", "Confirm_2" }, ChildNames(popup));
            Assert.Equal(2, manager.GetDialogCount());
            Assert.Same(second, manager.GetTopDialog());
            Assert.Same(first, manager.GetDialog(0));
            Assert.Same(second, manager.GetDialog("Confirm_2"));

            manager.CloseDialog("Confirm_2");
            Settle();
            // Closing the top dialog moves the shared overlay down to just below the new top. Once
            // no dialog is left, the overlay goes too.
            Assert.Equal(new[] { "ModalOverlay", "Confirm_1" }, ChildNames(popup));
            manager.CloseDialog(first);
            Settle();
            Assert.Empty(ChildNames(popup));

            manager.PopupDialog("Confirm");
            manager.PopupDialog("Confirm");
            DialogView top = manager.PopupDialog("Confirm");
            Settle();
            manager.CloseTopDialog();
            Settle();
            Assert.True(top == null);
            // CloseTopDialog destroyed Confirm_5, and the overlay now sits below Confirm_4.
            Assert.Equal(new[] { "Confirm_3", "ModalOverlay", "Confirm_4" }, ChildNames(popup));
            manager.CloseAllDialog();
            Settle();
            Assert.Equal(0, manager.GetDialogCount());
            Assert.Empty(ChildNames(popup));
            manager.PopupDialog("Confirm");
            Settle();
            // The counter keeps rising after all dialogs close, so the new view is Confirm_6, and
            // the overlay is back below it.
            Assert.Equal(new[] { "ModalOverlay", "Confirm_6" }, ChildNames(popup));
        }

        [Fact]
        public void HudsAreAddedAndRemovedWithoutDisablingTheUI()
        {
            ViewManager manager = NewScene();
            HudView first = manager.AddHud("Coins");
            HudView second = manager.AddHud("Coins");
            // Unlike a dialog, an added hud leaves the manager interactable during its effect.
            Assert.True(manager.IsInteractable());
            Settle();
            Assert.Equal(2, manager.GetHudCount());
            Assert.Same(second, manager.GetTopHud());
            Assert.Same(first, manager.GetHud(0));
            // Huds are found by index in the order they were added and by name, and the last one
            // added is the top.
            Assert.Same(first, manager.GetHud("Coins_1"));

            manager.RemoveHud("Coins_1");
            Settle();
            Assert.Equal(1, manager.GetHudCount());
            manager.RemoveHud(second);
            Settle();
            Assert.Equal(0, manager.GetHudCount());
            // Once both huds are removed, the popup layer has no child left.
            Assert.Equal(0, manager.GetLayer(LayerName.Popup).childCount);
        }

        [Fact]
        public void LoadingBarCancelsByBackKeyOrClickOnlyAfterItsCancelTime()
        {
            ViewManager manager = NewScene();
            Settle();
            manager.ShowLoadingBar(0.5f);
            // The second call adds no second bar: after the cancel below, the popup layer is
            // empty.
            manager.ShowLoadingBar(0.5f);
            UIViewBase bar = manager.loadingBar;
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames();
            bar.GetComponent<Button>().onClick.Invoke();
            // After one frame the 0.5 s cancel time has not passed, so neither the back key nor a
            // click on the bar's Button hides it.
            Assert.True(manager.loadingBarShown);

            Host.RunFrames(25);
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames();
            // Twenty-five more frames pass the cancel time. The back key then hides the bar by
            // deactivating its object, and the next show reuses that same object.
            Assert.False(manager.loadingBarShown);
            Assert.False(bar.gameObject.activeSelf);
            Assert.Equal(0, manager.GetLayer(LayerName.Popup).childCount);

            manager.ShowLoadingBar(0.5f);
            Assert.Same(bar, manager.loadingBar);
            Host.RunFrames(26);
            bar.GetComponent<Button>().onClick.Invoke();
            Assert.False(manager.loadingBarShown);

            ViewManager.SetLoadingBar(true, 8, true);
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames();
            Assert.False(manager.loadingBarShown);
        }

        [Fact]
        public void MessagesShowOneAtATimeFirstInFirstOut()
        {
            ViewManager manager = NewScene();
            Transform popup = manager.GetLayer(LayerName.Popup);
            manager.PopupMessage("first", "One");
            // Static ShowMessage queues behind the message already shown, as PopupMessage does.
            ViewManager.ShowMessage("second");
            Host.RunFrames();
            ViewManager.ShowMessage("third");
            Host.RunFrames();
            // Only the oldest message is shown; the later ones wait in turn.
            Assert.Equal(new[] { "Message_1" }, ChildNames(popup));
            Assert.Equal("One", popup.GetChild(0).Find("Title").GetComponent<Text>().text);
            Assert.Equal("first", popup.GetChild(0).Find("Message").GetComponent<Text>().text);

            // The message's Button child dismisses it, and the next queued message appears under a
            // new name.
            popup.GetChild(0).Find("Button").GetComponent<Button>().onClick.Invoke();
            Host.RunFrames();
            Assert.Equal(new[] { "Message_2" }, ChildNames(popup));
            Assert.Equal("second", popup.GetChild(0).Find("Message").GetComponent<Text>().text);
            popup.GetChild(0).Find("Button").GetComponent<Button>().onClick.Invoke();
            Host.RunFrames();
            Assert.Equal("third", popup.GetChild(0).Find("Message").GetComponent<Text>().text);
            popup.GetChild(0).Find("Button").GetComponent<Button>().onClick.Invoke();
            Host.RunFrames();
            Assert.Equal(0, popup.childCount);
        }

        [Fact]
        public void BackKeyReachesTheTopViewOnlyWhenItIsInteractable()
        {
            ViewManager manager = NewScene();
            manager.GoToScreen("Home");
            Settle();
            BackCounter screen = manager.currentScreen.gameObject.AddComponent<BackCounter>();
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames();
            Assert.Equal(1, screen.count);

            // While the dialog opens the manager is disabled, and with it the dialog.
            Settle();
            BackCounter dialog = manager.PopupDialog("Confirm").gameObject.AddComponent<BackCounter>();
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames();
            // While the dialog opens, the back key reaches neither the dialog nor the screen
            // beneath it.
            Assert.Equal(0, dialog.count);
            Settle();
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames();
            // Once the dialog is interactable it is the top view and takes the key, and the screen
            // below gets nothing.
            Assert.Equal(1, dialog.count);
            Assert.Equal(1, screen.count);
        }

        [Fact]
        public void PopupSorterOrdersByLayerThenOrderThenNaturalIndex()
        {
            Host.ClearScene();
            var container = (RectTransform)new GameObject("Container").transform;
            var other = (RectTransform)new GameObject("Other").transform;
            RectTransform Make(string name)
            {
                var t = (RectTransform)new GameObject(name).transform;
                t.SetParent(other);
                return t;
            }
            // A child already under the container before the sorter exists is left in place, ahead
            // of every sorted child.
            Make("Untracked").SetParent(container);
            var sorter = new PopupSorter(container);
            RectTransform message = Make("Message"), hudB = Make("HudB"), hudA = Make("HudA"), dialog = Make("Dialog"), gone = Make("Gone");
            sorter.RegisterChild(message, PopupSortingLayer.Message);
            sorter.RegisterChild(hudB, PopupSortingLayer.Hud, 2);
            sorter.RegisterChild(hudA, PopupSortingLayer.Hud, 1);
            sorter.RegisterChild(dialog, PopupSortingLayer.Dialog);
            sorter.RegisterChild(gone, PopupSortingLayer.Dialog);
            // Setting gone's natural index to 0 puts it before dialog within the Dialog layer,
            // even though it was registered later.
            sorter.SetLayerNaturalIndex(gone, 0);
            sorter.Sort();
            // The layers order Dialog, then Hud, then Message. Within Hud, order 1 comes before
            // order 2, although HudB was registered first.
            Assert.Equal(new[] { "Untracked", "Gone", "Dialog", "HudA", "HudB", "Message" }, ChildNames(container));

            UnityEngine.Object.Destroy(gone.gameObject);
            sorter.Sort();
            // Sort drops children whose objects were destroyed, so only dialog is left in the
            // Dialog layer.
            Assert.Equal(1, sorter.GetChildCount(PopupSortingLayer.Dialog));

            sorter.RestoreChild(message);
            sorter.RegisterChild(message, PopupSortingLayer.Message);
            sorter.RestoreChild(message);
            // Restoring, registering again and restoring once more leaves message back under
            // other, the parent it had before it was registered.
            Assert.Same(other, message.parent);
            sorter.UnregisterChild(hudA);
            sorter.Sort();
            // An unregistered child stays in the container but is no longer sorted, so it ends up
            // among the untracked children ahead of the sorted ones.
            Assert.Equal(new[] { "Untracked", "HudA", "Dialog", "HudB" }, ChildNames(container));
        }

        [Fact]
        public void GridItemViewShowsItsItemAndFollowsItsChanges()
        {
            Host.ClearScene();
            var go = new GameObject("Item");
            Image background = go.AddComponent<Image>();
            Image icon = new GameObject("Icon").AddComponent<Image>();
            icon.transform.SetParent(go.transform);
            Text caption = new GameObject("Caption").AddComponent<Text>();
            caption.transform.SetParent(go.transform);
            var view = go.AddComponent<UIGridItemViewStandard>();

            var item = new UIGridView.GridItem { caption = "Sword", interactable = false };
            // SetData fills the caption. Because the item has no icon, the view uses UISettings'
            // standard item icon.
            view.SetData(item);
            Assert.Equal("Sword", caption.text);
            Assert.Same(UISettings.Instance.itemIconStandard, icon.sprite);
            Assert.False(view.interactable);

            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            // These changes reach the view without a second SetData call, so the view keeps
            // following the item it was given.
            item.caption = "Shield";
            item.icon = sprite;
            item.interactable = true;
            Assert.Equal("Shield", caption.text);
            Assert.Same(sprite, icon.sprite);
            Assert.True(view.interactable);

            view.SetSelected(true);
            // Selecting tints the background to this colour, and clearing the selection restores
            // white.
            Assert.Equal(new Color(244f / 255f, 231f / 255f, 180f / 255f), background.color);
            view.SetSelected(false);
            Assert.Equal(Color.white, background.color);
        }
    }
}
