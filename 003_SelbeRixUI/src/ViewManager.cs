/*
 * Manages a Unity UI built from named view templates, placed in three layers that are generated
 * under a view root: an inactive cache layer, a screen layer and a popup layer. Screens are
 * swapped one at a time, while dialogs and huds are stacked in lists sorted by template order. A
 * loading bar, queued message boxes and a shared modal overlay also sit on the popup layer, and
 * all of these are ordered through one PopupSorter. Views are cloned from templates or taken back
 * from a cache keyed by view type and template name, and each show or close runs in frame-delayed
 * coroutines that call the view's load, enter, exit and unload hooks in turn. Init must run before
 * anything is shown, because it builds the layers and the sorter that every other call uses.
 */
using System.Collections.Generic;
using System.Linq;

namespace SelbeRix.UI
{
    using UnityEngine;
    using UnityEngine.Events;
    using SelbeRix.Utils;
    using DG.Tweening;

    /// <summary>
    /// ------------------------------------------
    ///   Root Structure Of UI Manager
    /// ------------------------------------------
    /// -[+] ViewRoot
    ///  -+-[+] CacheLayer      : to store cached views (hide by default)
    ///   +-[+] ScreenLayer     : to store screen views
    ///   +-[+] PopupLayer      : to store dialog or hud views
    ///     +-[+] (ModalOverlay): to store ModalOverlay object
    ///       +-[ ]...        : to store dialog views
    ///       +-[ ]...        : to store hud views
    /// </summary>
    public class ViewManager : UIViewBase
    {
        public const string logTag = "viewmgr";

        /// <summary>
        /// Found lazily by the main getter and kept until Unity reports the component destroyed,
        /// after which the next access searches the scene again.
        /// </summary>
        private static ViewManager _main;
        /// <summary>
        /// the main instance (will find it from scene automatically, 
        /// if it is null when first time you access it)
        /// </summary>
        public static ViewManager main
        {
            get
            {
                // Unity's overloaded == also treats a destroyed component as null, so a main
                // instance that has been destroyed triggers a fresh search.
                if (_main == null)
                {
                    ViewManager[] roots = GameObject.FindObjectsOfType<ViewManager>();
                    if (roots.Length > 0)
                    {
                        // Falls back to the first manager found, but any manager whose tag
                        // contains "root", in any letter case, takes precedence. Example: with
                        // tags "Untagged" and "UIRoot", the second is chosen because "uiroot"
                        // contains "root". Among managers without such a tag, the choice depends
                        // on the order FindObjectsOfType returns them in.
                        _main = roots[0];
                        for (int i = 0; i < roots.Length; i ++)
                        {
                            if (roots[i].tag.ToLower().Contains("root"))
                            {
                                _main = roots[i];
                                break;
                            }
                        }
                    }
                }
                return _main;
            }
        }
        
        /// <summary>
        /// Used to search view templates in Unity Editor inspector
        /// </summary>
        public string inspTmplSearchInput;
        /// <summary>
        /// Show or hide screen view templates in Unity Editor inspector
        /// </summary>
        public bool inspShowScreenTmpl = true;
        /// <summary>
        ///Show or hide dialog view templates in Unity Editor inspector
        /// </summary>
        public bool inspShowDialogTmpl = true;
        /// <summary>
        /// Show or hide other view templates beside of screen and dialog templates in Unity Editor inspector
        /// </summary>
        public bool inspShowOtherTmpl = true;

        /// <summary>
        /// view root (all of views' parents are in it)
        /// </summary>
        [SerializeField]
        private RectTransform m_ViewRoot;
        public RectTransform viewRoot { get { return m_ViewRoot; } }
        /// <summary>
        /// Overlay to block UI event while showing dialog
        /// </summary>
        [SerializeField]
        private RectTransform m_ModelOverlayTemplate;
        /// <summary>
        /// Loadingbar to block UI event while runing something with uncertain time into UI 
        /// </summary>
        [SerializeField]
        private RectTransform m_LoadingBarTemplate;
        /// <summary>
        /// A template for popup some message (works just like system message box)
        /// </summary>
        [SerializeField]
        private RectTransform m_MessageTemplate;

        /// <summary>
        /// Created in InitLayer over the popup layer. Dialogs, huds, modal overlays, the loading
        /// bar and messages register with it so it can order them on that layer.
        /// </summary>
        private PopupSorter _popupSorter;    
        
        /// <summary>
        /// Counter for the unique suffix of cloned view names. It is pre-incremented, so the first
        /// clone gets suffix 1, for example "Home_1".
        /// </summary>
        private int _viewId = 0;
        
        private RectTransform _cacheLayer;
        private RectTransform _screenLayer;
        private RectTransform _popupLayer;

        /// <summary>
        /// Holds one parked view per key in the form type + "." + template, for example
        /// "Screen.Home". An entry is removed as soon as its view is shown again.
        /// </summary>
        private Dictionary<string, UIViewBase> cacheViews = new Dictionary<string, UIViewBase>();

        /// <summary>
        /// Built-in templates created by Init from the serialized fields. They are kept out of
        /// m_ViewTemplates and served by name in GetViewTemplate.
        /// </summary>
        private ViewTemplate _messageTemplate;
        private ViewTemplate _loadingBarTemplate;
        private const string MESSAGE_TMPL_NAME = "Message";
        private const string LOADINGBAR_TMPL_NAME = "UILoadingBar";

        /// <summary>
        /// View templates (clone views from these templates if not cached)
        /// </summary>
        [SerializeField]
        private ViewTemplateList m_ViewTemplates;
        /// <summary>
        /// Exposes the serialized list itself. GetViewTemplate searches this list on every lookup,
        /// so any entry that is added or replaced is used from the next show onward.
        /// </summary>
        public List<ViewTemplate> viewTemplates
        {
            get { return m_ViewTemplates.viewTemplates; }
            set { m_ViewTemplates.viewTemplates = value; }
        }

        private bool _inited = false;
        public bool Inited
        {
            get { return _inited; }
            set { _inited = value; }
        }

        /// <summary>
        /// Initialize UIManager
        /// </summary>
        public void Init()
        {
            // Wraps the serialized message and loading bar transforms under fixed names, so they
            // resolve without list entries. The layers and the sorter are then built, so this must
            // run before any screen, dialog, hud, loading bar or message is shown.
            _messageTemplate = new ViewTemplate()
            {
                name = MESSAGE_TMPL_NAME,
                value = m_MessageTemplate
            };
            _loadingBarTemplate = new ViewTemplate()
            {
                name = LOADINGBAR_TMPL_NAME,
                value = m_LoadingBarTemplate
            };
            this.InitLayer();
        }

        private RectTransform addLayer(string name, Transform parent)
        {
            // Builds an empty RectTransform object under the parent and resets its scale to one,
            // so the parent's scale is not copied into it, before ToFull is applied.
            var layer = new GameObject(name);
            var trans = layer.AddComponent<RectTransform>();
            layer.transform.SetParent(parent);
            layer.transform.localScale = Vector3.one;
            trans.ToFull();
            return trans;
        }

        private void InitLayer()
        {
            // The creation order sets the sibling order: cache, then screen, then popup. Unity UI
            // draws later siblings over earlier ones, so popups render above screens.
            this._cacheLayer = this.addLayer("CacheLayer", this.viewRoot);
            this._screenLayer = this.addLayer("ScreenLayer", this.viewRoot);
            this._popupLayer = this.addLayer("PopupLayer", this.viewRoot);
            // With the cache layer inactive, views parked under it neither render nor update.
            this._cacheLayer.gameObject.SetActive(false);
            this._popupSorter = new PopupSorter(this._popupLayer);
        }

        private int NextViewId()
        {
            ++this._viewId;
            return this._viewId;
        }

        public RectTransform GetLayer(LayerName name)
        {
            // Any LayerName value other than these three returns null.
            if (name == LayerName.Screen)
                return this._screenLayer;
            else if (name == LayerName.Popup)
                return this._popupLayer;
            else if (name == LayerName.Cache)
                return this._cacheLayer;
            return null;
        }

        private string GetViewTypeString(UIViewBase view)
        {
            // The first matching test wins. The strings match those passed to AddViewToLayer, so a
            // key written on close equals the key read on the next show, for example "Screen" for
            // screens and "UILoadingBar" for the loading bar.
            if (view is ScreenView)
                return ViewType.Screen.ToString();
            else if (view is DialogView)
                return ViewType.Dialog.ToString();
            else if (view is HudView)
                return ViewType.Hud.ToString();
            else if (view is MessageView)
                return MESSAGE_TMPL_NAME;
            else if (view is UILoadingBar)
                return LOADINGBAR_TMPL_NAME;
            return ViewType.None.ToString();
        }

        private ViewTemplate GetViewTemplate(string tmplName)
        {
            // The two built-in names are answered before the list search, so a list entry with
            // either name is never returned. List.Find returns null when no template has the name.
            if (tmplName == LOADINGBAR_TMPL_NAME)
                return this._loadingBarTemplate;
            else if (tmplName == MESSAGE_TMPL_NAME)
                return this._messageTemplate;
            else
            {
                return this.viewTemplates.Find(
                    (ViewTemplate tmpl) => {
                        return tmpl.name == tmplName;
                    });
            }
        }
        private ViewTemplate ViewTemplateOf(UIViewBase view)
        {
            // Uses the templateName that SetTemplateName recorded on the view when it was first
            // cloned.
            return this.GetViewTemplate(view.templateName);
        }

        private T GenerateView<T>(RectTransform parent, string originalName, RectTransform template) where T : UIViewBase
        {
            var view = default(T);
            if (template != null)
            {
                // Clones the template's whole GameObject, so its children and components come
                // along, then gets or adds the T component through GetAddComponent.
                GameObject clone = GameObject.Instantiate(template.gameObject);
                view = clone.GetAddComponent<T>();
                view.rectTransform.SetParent(parent);
                // The view name is the template name plus a fresh id, for example "Settings_4",
                // and the GameObject takes the same name. Dialog and hud lookups by name match
                // this generated name, not the template name.
                view.SetViewName(originalName + "_" + this.NextViewId());
                view.SetViewManager(this);
                view.gameObject.name = view.viewName;
            }
            else
            {
                throw new System.Exception("[" + base.GetType() + "] no found template definition in ViewManager.");
            }
            return view;
        }

        private UIViewBase GetViewFromCached(string typeString, string tmplName)
        {
            // Example: type "Dialog" and template "Settings" give the key "Dialog.Settings".
            string key = typeString + "." + tmplName;
            if (this.cacheViews.ContainsKey(key))
                return this.cacheViews[key];
            return null;
        }

        private void CacheView(UIViewBase view, string typeString, string tmplName)
        {
            // A null view is ignored.
            if (view != null)
            {
                string key = typeString + "." + tmplName;
                // The view is deactivated and moved under the inactive cache layer before it is
                // recorded. If the key already holds a view, this one is still parked but is not
                // recorded, so GetViewFromCached does not hand it out.
                view.gameObject.SetActive(false);
                view.transform.SetParent(this._cacheLayer.transform);
                if (!this.cacheViews.ContainsKey(key))
                    this.cacheViews[key] = view;
            }
        }

        private T AddViewToLayer<T>(RectTransform layer, string typeString, string tmplName, float initAlpha = 1) where T : UIViewBase
        {
            // A cached instance is reused as it is and leaves the dictionary while shown, so a
            // second show of the same template while the first is visible builds its own view.
            var view = this.GetViewFromCached(typeString, tmplName) as T;
            if (view != null)
                this.cacheViews.Remove(typeString + "." + tmplName);
            else
            {
                // With no cached view, the template is cloned. An unknown name, or a template with
                // no transform, leaves view null, and null is returned.
                var tmpl = this.GetViewTemplate(tmplName);
                if (tmpl != null && tmpl.value != null)
                {
                    view = GenerateView<T>(layer, tmpl.name, tmpl.value);
                    // Records the template name so that closing can look up the template's cache
                    // flag and build the same cache key.
                    view.SetTemplateName(tmpl.name);
                }
            }
            if (view != null)
            {
                // Runs for both reused and new views. A reused view comes back from the cache
                // layer, is reactivated and is given its initial alpha. Screens, dialogs and huds
                // start at 0 and are raised to 1 when entering begins; the loading bar and
                // messages start at 1.
                view.gameObject.SetActive(true);
                view.rectTransform.SetParent(layer);
                view.alpha = initAlpha;
            }
            return view;
        }

        private void CloseView(UIViewBase view, bool cache = false, string typeString = null, string tmplName = null)
        {
            // OnUnload runs first, while the view is still active and in place, before it leaves
            // the sorter.
            view.OnUnload();

            this._popupSorter.UnregisterChild(view.rectTransform);

            string viewTypeStr = GetViewTypeString(view);
            ViewTemplate tmpl = GetViewTemplate(view.templateName);

            // The template's cache flag, passed in by the callers, decides between parking the
            // view under its key and destroying it.
            if (cache)
            {
                this.CacheView(view, typeString, tmplName);
            }              
            else
            {
                // Deactivating the view and moving it under the cache layer hides it at once,
                // because Unity defers the actual destruction to the end of the frame.
                view.gameObject.SetActive(false);
                view.rectTransform.SetParent(this._cacheLayer);
                GameObject.DestroyObject(view.gameObject);
            }
            // Called after every close. Resources.UnloadUnusedAssets returns an AsyncOperation
            // that is not awaited here.
            this.UnloadUnusedAssets();
        }

        private void TrySetEnable()
        {
            // Each closing or finishing coroutine calls this, so SetEnable runs only once no
            // screen transition is pending and no dialog is closing. Dialogs that are still
            // opening are not checked here.
            if (!IsScreenTransiting() && !IsDialogClosing())
                SetEnable();
        }

        public bool IsTransiting()
        {
            return IsScreenTransiting() || IsDialogClosing();
        }

        public void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }

        public UIViewBase[] GetCurrViews()
        {
            // Lists the current screen first, then the dialogs in their sorted order. Huds, the
            // loading bar and messages are not included.
            List<UIViewBase> ret = new List<UIViewBase>();
            if (this._currentScreen != null)
                ret.Add(this._currentScreen);
            for (int i = 0; i < this.dialogList.Count; i++)
                ret.Add(this.dialogList[i].view);
            return ret.ToArray();
        }

        public UIViewBase GetCurrScreenOrDialog()
        {
            // An open dialog, even one that is still opening or closing, is returned in preference
            // to the screen.
            if (this.GetDialogCount() > 0)
                return this.GetTopDialog();
            else
                return this.currentScreen;
        }

        #region Screen Management

        private ScreenView _previousScreen;
        private ScreenView _currentScreen;
        /// <summary>
        /// Non-null only between GoToScreen and the end of FinishScreenTransition, which is exactly
        /// what IsScreenTransiting tests.
        /// </summary>
        private ScreenView _nextScreen;

        /// <summary>
        /// Stored here because FinishToScreen reads them later, after the new screen's load
        /// finishes.
        /// </summary>
        private string _enterEffectTag;
        private string _exitEffectTag;

        private bool IsScreenTransiting()
        {
            return this._nextScreen != null;
        }

        private System.Collections.IEnumerator FinishScreenTransition()
        {
            // Waits a frame after both animations have ended. The old screen's OnExitEnd runs,
            // then the old screen is cached or destroyed according to its template's flag, with a
            // frame between each step, before the new screen's OnEnterEnd.
            yield return 1;

            if (this._currentScreen != null)
            {
                this._currentScreen.OnExitEnd();
                yield return 1;

                this.CloseView(this._currentScreen, 
                               this.ViewTemplateOf(this._currentScreen).cache,
                               this.GetViewTypeString(this._currentScreen),
                               this._currentScreen.templateName);
                yield return 1;
            }

            this._nextScreen.OnEnterEnd();
            // The previous screen may now be a view that is parked in the cache or destroyed.
            this._previousScreen = this._currentScreen;
            this._currentScreen = this._nextScreen;
            // Clearing _nextScreen ends the transition, which lets TrySetEnable re-enable and lets
            // GoToScreen accept a new navigation.
            this._nextScreen = null;

            this.TrySetEnable();
        }

        private System.Collections.IEnumerator FinishToScreen()
        {
            yield return 1;

            // Each animation path sets its own flag, and only the check that sees both flags true
            // starts FinishScreenTransition, so it starts once whether zero, one or two animations
            // play. Example: if only the enter animation plays, the exit branch sets currCompleted
            // at once, the final check fails, and the enter callback starts it later.
            var currCompleted = false;
            var nextCompleted = false;
            var currAnim = this._currentScreen?.GetComponent<UIViewAnimation>();
            var nextAnim = this._nextScreen.GetComponent<UIViewAnimation>();
            // On the first navigation there is no current screen, so there is nothing to exit.
            if (this._currentScreen == null)
                currCompleted = true;
            // The begin hooks of both screens run before the new screen, added at alpha 0, becomes
            // visible.
            this._nextScreen.OnEnterBegin();
            this._currentScreen?.OnExitBegin();
            this._nextScreen.alpha = 1;

            if (nextAnim != null && !string.IsNullOrEmpty(this._enterEffectTag))
            {
                nextAnim.Play(this._enterEffectTag, () =>
                {
                    nextCompleted = true;
                    if (currCompleted && nextCompleted)
                    {
                        this.StartCoroutine(FinishScreenTransition());
                    }
                });
            }
            else
                nextCompleted = true;

            if (currAnim != null && !string.IsNullOrEmpty(this._exitEffectTag))
            {
                currAnim.Play(this._exitEffectTag, () =>
                {
                    currCompleted = true;
                    if (currCompleted && nextCompleted)
                    {
                        this.StartCoroutine(FinishScreenTransition());
                    }
                });
            }
            else
                currCompleted = true;

            if (currCompleted && nextCompleted)
                this.StartCoroutine(FinishScreenTransition());
        }

        /// <summary>
        /// Navigate to another screen
        /// </summary>
        /// <param name="tmplName">screen template name</param>
        /// <param name="enterEffectTag">effect tag to start this screen's animation when entered.
        /// you can setup animation name in "Animation" component and the current loaded state.
        /// e.g. to specify a "SlideOpen" animation you can define to tag to "@SlideOpen" or "SlideOpen" is same (the "@" marks as enter animation tag)</param>
        /// <param name="exitEffectTag">effect tag to start current screen's animation when exiting </param>
        /// <param name="args">view loading arguments (Hashtable, JSonObject)</param>
        public void GoToScreen(string tmplName, string enterEffectTag = null, string exitEffectTag = null, object args = null)
        {
            // A navigation requested while another is pending is dropped, not queued.
            if (this.IsScreenTransiting())
                return;

            // Paired with TrySetEnable at the end of FinishScreenTransition.
            this.SetDisable();

            this._enterEffectTag = enterEffectTag;
            this._exitEffectTag = exitEffectTag;
            // Takes a cached screen or a new clone on the screen layer at alpha 0, so it stays
            // hidden through loading.
            this._nextScreen = this.AddViewToLayer<ScreenView>(this._screenLayer, ViewType.Screen.ToString(), tmplName, 0);
            this._nextScreen.OnLoad(args);
            // Declared before it is assigned so that the lambda can remove itself; the listener
            // therefore fires once per navigation.
            UnityAction<UIViewBase> OnNextScreenLoaded = null;
            OnNextScreenLoaded = (UIViewBase v) =>
            {
                this._nextScreen.onLoadEndOfFrame.RemoveListener(OnNextScreenLoaded);
                this.StartCoroutine(FinishToScreen());
            };
            this._nextScreen.onLoadEndOfFrame.AddListener(OnNextScreenLoaded);
        }

        /// <summary>
        /// Nativate to other screen with normal effect tag ("enter" and "exit")
        /// </summary>
        /// <param name="tmplName">screen template name</param>
        /// <param name="args">view loading arguments (Hashtable, JSonObject)</param>
        public void GoToScreenNormalEffect(string tmplName, object args = null)
        {
            this.GoToScreen(tmplName, "enter", "exit", args);
        }

        /// <summary>
        /// Gets toppest screen
        /// </summary>
        public ScreenView currentScreen { get { return this._currentScreen; } }
        /// <summary>
        /// Gets previous screen
        /// </summary>
        public ScreenView previousScreen { get { return this._previousScreen; } }

        #endregion

        #region Dialog Management

        /// <summary>
        /// Kept sorted ascending by template sortingOrder, and the last element counts as the top
        /// dialog. A group stays in the list while it closes, until FinishDialogClosedAfter removes
        /// it.
        /// </summary>
        private List<PopupViewGroup> dialogList = new List<PopupViewGroup>();

        /// <summary>
        /// there are one dialog more is busy in animation ?
        /// </summary>
        /// <returns></returns>
        public bool IsDialogOpening()
        {
            // A group counts as opening from DoPopupDialog until FinishDialogOpenedAfter clears
            // its flag.
            for (int i = 0; i < this.dialogList.Count; i ++)
            {
                if (dialogList[i].isOpening)
                    return true;
            }
            return false;
        }
        
        private bool IsDialogClosing()
        {
            for (int i = 0; i < this.dialogList.Count; i++)
            {
                if (dialogList[i].isClosing)
                    return true;
            }
            return false;
        }
        
        private int GetModalDialogCount()
        {
            // Counts modal groups. PopupDialog always passes true for modal, so every dialog it
            // opens is counted.
            int c = 0;
            for (int i = 0; i < this.dialogList.Count; i++)
            {
                if (dialogList[i].isModal)
                    c++;
            }
            return c;
        }

        private int DialogIndexOf(string name)
        {
            // Matches the group key, which is the generated view name such as "Settings_3". When
            // nothing matches, Find returns null, and IndexOf(null) gives -1 because no null group
            // is ever added.
            var group = this.dialogList.Find(
                (PopupViewGroup dg) => {
                    return dg.key == name;
                });
            return this.dialogList.IndexOf(group);
        }

        private int DialogIndexOf(DialogView dlgView)
        {
            // Matches by instance, so it works no matter how the view was named.
            var group = this.dialogList.Find(
                (PopupViewGroup dg) => {
                    return dg.view == dlgView;
                });
            return this.dialogList.IndexOf(group);
        }

        private PopupViewGroup GetModalDialogGroup(int index)
        {
            // The index counts modal dialogs only. Example: for [A modal, B non-modal, C modal],
            // index 1 returns C.
            int cnt = -1;
            for (int i = 0; i < this.dialogList.Count; i++)
            {
                if (dialogList[i].isModal)
                {
                    cnt ++;
                    if (cnt == index)
                        return dialogList[i];
                }
            }
            return null;
        }

        private PopupViewGroup GetTopModalDialogGroup()
        {
            // Scanning from the end finds the modal dialog with the highest sortingOrder, and the
            // latest added among equal orders.
            for (int i = this.dialogList.Count - 1; i >=0 ; i--)
            {
                if (dialogList[i].isModal)
                    return dialogList[i];
            }
            return null;
        }

        private void AddDialogGroup(PopupViewGroup dlgGroup)
        {
            this.dialogList.Add(dlgGroup);
            // OrderBy is a stable sort, so dialogs with equal orders keep the order they were
            // added in. Example: for orders [0, 10], adding another dialog with order 0 gives [0,
            // new 0, 10], and the top dialog is still the one with order 10.
            this.dialogList =
                this.dialogList.OrderBy((PopupViewGroup group) => group.sortingOrder).ToList();
        }

        private void RemoveDialogGroup(PopupViewGroup dlgGroup)
        {
            this.dialogList.Remove(dlgGroup);
        }

        private void SortPopupViews(bool sortDialogOverlay = false)
        {
            // With nothing registered in either list there is nothing to sort, and the overlay
            // step is skipped as well.
            if (dialogList.Count < 1 && hudList.Count < 1)
                return;
            // Builds parallel arrays, dialogs first and then huds, so the same index pairs a
            // transform with its order.
            var sortingOrders = new List<int>();
            var sortingChildren = new List<RectTransform>();
            for (int i = 0; i < this.dialogList.Count; i ++)
            {
                sortingOrders.Add(this.dialogList[i].sortingOrder);
                sortingChildren.Add(dialogList[i].view.rectTransform);
            }
            for (int i = 0; i < this.hudList.Count; i ++)
            {
                sortingOrders.Add(hudList[i].sortingOrder);
                sortingChildren.Add(hudList[i].view.rectTransform);
            }
            this._popupSorter.SetSortingOrders(sortingChildren.ToArray(), sortingOrders.ToArray());
            this._popupSorter.Sort();
            // Only dialog changes pass true; hud changes leave the overlay where it is.
            if (sortDialogOverlay)
            {
                var modalGroup = GetTopModalDialogGroup();
                if (modalGroup != null && modalGroup.overlay != null)
                {
                    var overlayRtrans = modalGroup.overlay.GetComponent<RectTransform>();
                    // The overlay takes the top modal dialog's sorting order, so it is placed
                    // within the same band as that dialog.
                    this._popupSorter.SetSortingOrder(overlayRtrans, modalGroup.sortingOrder);
                    int index = this._popupSorter.LayerNaturalIndexOf(modalGroup.view.rectTransform);
                    // Puts the shared overlay directly below the top modal dialog. When the overlay
                    // stands before that dialog, taking it out first moves the dialog down one.
                    int overlayIndex = this._popupSorter.LayerNaturalIndexOf(overlayRtrans) < index ? index - 1 : index;
                    this._popupSorter.SetLayerNaturalIndex(overlayRtrans, overlayIndex);
                    // Sorts again so that the overlay's new index takes effect.
                    this._popupSorter.Sort();
                }
            }
        }

        private void SetupModalOverlay()
        {
            var overlay = default(ModalOverlay);
            // Takes the overlay held by the highest-index dialog that has one and detaches it, so
            // a single overlay object moves between dialogs instead of one being stacked per
            // dialog.
            for (int i = this.dialogList.Count - 1; i >= 0; i--)
            {
                overlay = dialogList[i].overlay;
                if (overlay != null)
                {
                    this.dialogList[i].overlay = null;
                    break;
                }
            }
            if (overlay == null)
            {
                // if no more overlay in modal dialog, create one
                GameObject newOverlay = GameObject.Instantiate(m_ModelOverlayTemplate.gameObject);
                // A new overlay is activated, parented and scaled to one, then registered on the
                // Dialog sorting layer. A ModalOverlay from the template is used if present;
                // otherwise a SolidColorModalOverlay is added.
                newOverlay.SetActive(true);
                newOverlay.transform.SetParent(this._popupLayer.transform);
                newOverlay.transform.localScale = Vector3.one;
                this._popupSorter.RegisterChild(newOverlay.transform as RectTransform, PopupSortingLayer.Dialog, 0);

                overlay = newOverlay.GetComponent<ModalOverlay>();
                if (overlay == null)
                    overlay = newOverlay.AddComponent<SolidColorModalOverlay>();
                overlay.SetViewManager(this);
            }
            // Gives the overlay to the top modal dialog. If a modal dialog with a higher order
            // than the one just added exists, that dialog keeps the overlay.
            var lastModalDlgGroup = this.GetTopModalDialogGroup();
            if (lastModalDlgGroup != null)
                lastModalDlgGroup.overlay = overlay;
        }

        private System.Collections.IEnumerator FinishDialogOpenedAfter(PopupViewGroup dlgGroup)
        {
            // Waits a frame after the open animation, then clears isOpening and lets TrySetEnable
            // re-enable if nothing else is pending.
            yield return 1;

            dlgGroup.view.OnEnterEnd();
            dlgGroup.isOpening = false;
            this.TrySetEnable();
        }

        private System.Collections.IEnumerator FinishPopupDialog(PopupViewGroup dlgGroup)
        {
            yield return 1;

            // The overlay's entrance starts first, and one more frame passes before the dialog
            // itself begins entering.
            if (dlgGroup.overlay != null)
            {
                dlgGroup.overlay.Enter(null);
                yield return 1;
            }

            dlgGroup.view.OnEnterBegin();
            dlgGroup.view.alpha = 1;

            var dlgAnim = dlgGroup.view.GetComponent<UIViewAnimation>();
            // With no animation component or no effect tag, the open finishes without an
            // animation.
            if (dlgAnim == null || string.IsNullOrEmpty(dlgGroup.openEffectTag))
                this.StartCoroutine(FinishDialogOpenedAfter(dlgGroup));
            else
            {
                dlgAnim.Play(dlgGroup.openEffectTag, () =>
                {
                    this.StartCoroutine(FinishDialogOpenedAfter(dlgGroup));
                });
            }
        }

        private DialogView DoPopupDialog(string tmplName, bool modal, string effectTag, object args = null)
        {
            // The group is declared before the lambda so that the handler reads the group assigned
            // further down; the handler removes itself after one call.
            PopupViewGroup dlgGroup = null;
            UnityAction<UIViewBase> OnDialogLoaded = null;
            OnDialogLoaded = (UIViewBase v) =>
            {
                dlgGroup.view.onLoadEndOfFrame.RemoveListener(OnDialogLoaded);
                this.StartCoroutine(FinishPopupDialog(dlgGroup));
            };
            // Stays disabled until the open finishes and TrySetEnable finds nothing pending.
            this.SetDisable();
            var dlgView = this.AddViewToLayer<DialogView>(this._popupLayer, ViewType.Dialog.ToString(), tmplName, 0);
            // The group key is the generated view name, so the returned dialog's viewName is the
            // string that CloseDialog and GetDialog by name expect.
            dlgGroup = new PopupViewGroup(dlgView.viewName, modal, dlgView);
            ViewTemplate tmpl = GetViewTemplate(tmplName);
            dlgGroup.sortingOrder = tmpl.sortingOrder;
            dlgGroup.openEffectTag = effectTag;
            dlgGroup.isOpening = true;
            // Registered with order 0 first; SortPopupViews then applies the template's order.
            this._popupSorter.RegisterChild(dlgView.rectTransform, PopupSortingLayer.Dialog, 0);
            this.AddDialogGroup(dlgGroup);
            this.SetupModalOverlay();
            this.SortPopupViews(true);
            // OnLoad runs before the listener is attached, and FinishPopupDialog starts only when
            // the view raises onLoadEndOfFrame.
            dlgView.OnLoad(args);
            dlgView.onLoadEndOfFrame.AddListener(OnDialogLoaded);
            return dlgView;
        }

        private System.Collections.IEnumerator FinishDialogClosedAfter(PopupViewGroup dlgGroup)
        {
            // Removes the group only after the view is closed, so IsDialogClosing stays true
            // through the whole exit animation.
            yield return 1;

            dlgGroup.view.OnExitEnd();
            yield return 1;
            this.CloseView(dlgGroup.view, 
                           ViewTemplateOf(dlgGroup.view).cache,
                           GetViewTypeString(dlgGroup.view),
                           dlgGroup.view.templateName);
            dlgGroup.isClosing = false;
            this.RemoveDialogGroup(dlgGroup);
            // Re-sorting places the overlay below whichever modal dialog is now on top.
            this.SortPopupViews(true);
            this.TrySetEnable();
        }

        private System.Collections.IEnumerator FinishCloseDialog(PopupViewGroup dlgGroup)
        {
            yield return 1;

            // Only a modal group that still holds the overlay hands it on or exits it.
            if (dlgGroup.isModal && dlgGroup.overlay != null)
            {
                // The overlay is handed down to the highest modal dialog that stays open, or
                // leaves with this dialog when none stays open.
                var nextModalGroup = this.dialogList.LastOrDefault((PopupViewGroup g) => g.isModal && !g.isClosing);
                if (nextModalGroup == null)
                {
                    // The overlay leaves the sorter only when its exit callback runs.
                    dlgGroup.overlay.Exit((ModalOverlay o) =>
                    {
                        this._popupSorter.UnregisterChild(o.GetComponent<RectTransform>());
                    });
                    dlgGroup.overlay = null;
                    yield return 1;
                }
                else
                {
                    nextModalGroup.overlay = dlgGroup.overlay;
                    dlgGroup.overlay = null;
                }
            }

            // The exit hook runs after the overlay has been handed on or sent out.
            dlgGroup.view.OnExitBegin();

            var viewAnim = dlgGroup.view.GetComponent<UIViewAnimation>();
            if (viewAnim == null || string.IsNullOrEmpty(dlgGroup.closeEffectTag))
            {
                this.StartCoroutine(FinishDialogClosedAfter(dlgGroup));
            }
            else
            {
                viewAnim.Play(dlgGroup.closeEffectTag, () =>
                {
                    this.StartCoroutine(FinishDialogClosedAfter(dlgGroup));
                });
            }
        }

        private void DoCloseDialog(int index, string effectTag)
        {
            // Out-of-range indexes, including -1 from failed lookups, are ignored without error.
            if (index < 0 || index > dialogList.Count - 1)
                return;
            this.SetDisable();
            PopupViewGroup dlgGroup = this.dialogList[index];
            dlgGroup.closeEffectTag = effectTag;
            // Set before the coroutine starts, so IsDialogClosing and the overlay hand-off in
            // other closes see this dialog as leaving at once.
            dlgGroup.isClosing = true;
            this.StartCoroutine(FinishCloseDialog(dlgGroup));
        }

        /// <summary>
        /// close all dialogs
        /// </summary>
        public void CloseAllDialog()
        {
            // The count is taken once. DoCloseDialog only marks groups and defers their removal to
            // coroutines, so indexes 0 to count-1 stay valid. Every dialog is marked as closing in
            // the same frame and passes a null effect tag, so each closes without animation and
            // the overlay exits.
            for (int i = this.dialogList.Count, j = 0; j < i; j ++)
            {
                this.DoCloseDialog(j, null);
            }
        }
        
        /// <summary>
        /// close the toppest dialog
        /// </summary>
        /// <param name="effectTag"></param>
        public void CloseTopDialog(string effectTag = null)
        {
            if (dialogList.Count < 1)
                return;
            // The last entry has the highest sortingOrder, which is not necessarily the most
            // recently opened dialog.
            this.DoCloseDialog(dialogList.Count - 1, effectTag);
        }

        /// <summary>
        /// close dialog by dialog name
        /// </summary>
        /// <param name="dlgName"></param>
        /// <param name="effectTag"></param>
        public void CloseDialog(string dlgName, string effectTag = null)
        {
            // The name must be the generated view name, for example "Settings_3", not the template
            // name.
            this.DoCloseDialog(DialogIndexOf(dlgName), effectTag);
        }
        
        /// <summary>
        /// close dialog by dialog name with normal effect tag ("exit")
        /// </summary>
        /// <param name="dlgName"></param>
        public void CloseDialogNormalEffect(string dlgName)
        {
            this.CloseDialog(dlgName, "exit");
        }

        /// <summary>
        /// close dialog by dialog view instance
        /// </summary>
        /// <param name="dlgView"></param>
        /// <param name="effectTag"></param>
        public void CloseDialog(DialogView dlgView, string effectTag = null)
        {
            this.DoCloseDialog(DialogIndexOf(dlgView), effectTag);
        }
        
        /// <summary>
        /// close dialog by dialog instance with normal effect tag ("exit")
        /// </summary>
        /// <param name="dlgView"></param>
        public void CloseDialogNormalEffect(DialogView dlgView)
        {
            this.CloseDialog(dlgView, "exit");
        }

        /// <summary>
        /// Popup dialog 
        /// </summary>
        /// <param name="tmplName">dialog template name</param>
        /// <param name="effectTag">effect tag to start this dialog's animation when entered.
        /// you can setup animation name in "Animation" component and this dialog's loaded state.
        /// e.g. to specify a "SlideOpen" animation you can define to tag to "@SlideOpen" or "SlideOpen" is same (the "@" marks as enter animation tag)</param>
        /// <param name="args">view loading arguments (Hashtable, JSonObject)</param>
        /// <returns>return dialog instance for you to enhance its functionality</returns>
        public DialogView PopupDialog(string tmplName, string effectTag = null, object args = null)
        {
            return this.DoPopupDialog(tmplName, true, effectTag, args);
        }
        
        /// <summary>
        /// Popup dialog with normal effect tag ("enter")
        /// </summary>
        /// <param name="tmplName">dialog template name</param>
        /// <param name="args">view loading arguments (Hashtable, JSonObject)</param>
        /// <returns>return dialog instance for you to enhance its functionality</returns>
        public DialogView PopupDialogNormalEffect(string tmplName, object args = null)
        {
            return this.PopupDialog(tmplName, "enter", args);
        }

        /// <summary>
        /// Gets dialog instance by index, (0 is the earliest one)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DialogView GetDialog(int index)
        {
            // Index 0 is the lowest sortingOrder, and the earliest added among equal orders.
            if (index < 0 || index > dialogList.Count - 1)
                return null;
            return this.dialogList[index].view as DialogView;
        }

        /// <summary>
        /// Gets dialog instance by name
        /// </summary>
        /// <param name="dlgName"></param>
        /// <returns></returns>
        public DialogView GetDialog(string dlgName)
        {
            return this.GetDialog(DialogIndexOf(dlgName));
        }

        /// <summary>
        /// get the toppest dialog instance (latest showed)
        /// </summary>
        /// <returns></returns>
        public DialogView GetTopDialog()
        {
            if (dialogList.Count < 1)
                return null;
            return this.dialogList[dialogList.Count - 1].view as DialogView;
        }

        /// <summary>
        /// Gets the count of dialog instance on dialog layer
        /// </summary>
        /// <returns></returns>
        public int GetDialogCount()
        {
            return dialogList.Count;
        }
        #endregion

        #region Hud Management

        /// <summary>
        /// Uses the same ordering rules as dialogList. Huds are never modal, carry no overlay, and
        /// opening or closing one does not call SetDisable.
        /// </summary>
        private List<PopupViewGroup> hudList = new List<PopupViewGroup>();

        private void AddHudGroup(PopupViewGroup hudGroup)
        {
            this.hudList.Add(hudGroup);
            this.hudList =
                this.hudList.OrderBy((PopupViewGroup group) => group.sortingOrder).ToList();
        }

        private void RemoveHudGroup(PopupViewGroup hudGroup)
        {
            this.hudList.Remove(hudGroup);
        }

        private int HudIndexOf(string name)
        {
            var group = this.hudList.Find(
                (PopupViewGroup dg) => {
                    return dg.key == name;
                });
            return this.hudList.IndexOf(group);
        }

        private int HudIndexOf(HudView hudView)
        {
            var group = this.hudList.Find(
                (PopupViewGroup dg) => {
                    return dg.view == hudView;
                });
            return this.hudList.IndexOf(group);
        }

        private System.Collections.IEnumerator FinishHudOpenedAfter(PopupViewGroup hudGroup)
        {
            // Unlike dialogs, there is no TrySetEnable here, because opening a hud never disables
            // the manager.
            yield return 1;

            hudGroup.view.OnEnterEnd();
            hudGroup.isOpening = false;
        }

        private System.Collections.IEnumerator FinishPopupHud(PopupViewGroup hudGroup)
        {
            yield return 1;

            // Raising alpha to 1 reveals the hud, which was added at alpha 0.
            hudGroup.view.OnEnterBegin();
            hudGroup.view.alpha = 1;

            var viewAnim = hudGroup.view.GetComponent<UIViewAnimation>();
            if (viewAnim == null || string.IsNullOrEmpty(hudGroup.openEffectTag))
                this.StartCoroutine(FinishHudOpenedAfter(hudGroup));
            else
            {
                viewAnim.Play(hudGroup.openEffectTag, () =>
                {
                    this.StartCoroutine(FinishHudOpenedAfter(hudGroup));
                });
            }
        }

        private HudView DoPopupHud(string tmplName, string effectTag, object args = null)
        {
            PopupViewGroup hudGroup = null;
            UnityAction<UIViewBase> OnHudLoaded = null;
            // The same self-removing one-shot listener pattern as for dialogs.
            OnHudLoaded = (UIViewBase v) =>
            {
                hudGroup.view.onLoadEndOfFrame.RemoveListener(OnHudLoaded);
                this.StartCoroutine(FinishPopupHud(hudGroup));
            };
            // Uses the type string "Hud", so cached huds are stored under keys such as
            // "Hud.Coins".
            var hudView = this.AddViewToLayer<HudView>(this._popupLayer, ViewType.Hud.ToString(), tmplName, 0);
            hudGroup = new PopupViewGroup(hudView.viewName, false, hudView);
            ViewTemplate tmpl = GetViewTemplate(tmplName);
            hudGroup.sortingOrder = tmpl.sortingOrder;
            hudGroup.openEffectTag = effectTag;
            hudGroup.isOpening = true;
            // Registered on the Hud sorting layer with order 0, then given its real order by the
            // sort below.
            this._popupSorter.RegisterChild(hudView.rectTransform, PopupSortingLayer.Hud, 0);
            this.AddHudGroup(hudGroup);
            // Passing false leaves the modal overlay where it is.
            this.SortPopupViews(false);
            hudView.OnLoad(args);
            hudView.onLoadEndOfFrame.AddListener(OnHudLoaded);
            return hudView;
        }

        private System.Collections.IEnumerator FinishHudClosedAfter(PopupViewGroup hudGroup)
        {
            yield return 1;

            // Mirrors the dialog close, minus the overlay steps and the re-enable.
            hudGroup.view.OnExitEnd();
            yield return 1;
            this.CloseView(hudGroup.view, 
                           ViewTemplateOf(hudGroup.view).cache,
                           GetViewTypeString(hudGroup.view),
                           hudGroup.view.templateName);
            hudGroup.isClosing = false;
            this.RemoveHudGroup(hudGroup);
            this.SortPopupViews(false);
        }

        private System.Collections.IEnumerator FinishCloseHud(PopupViewGroup hudGroup)
        {
            yield return 1;

            hudGroup.view.OnExitBegin();

            var viewAnim = hudGroup.view.GetComponent<UIViewAnimation>();
            if (viewAnim == null || string.IsNullOrEmpty(hudGroup.closeEffectTag))
            {
                this.StartCoroutine(FinishHudClosedAfter(hudGroup));
            }
            else
            {
                viewAnim.Play(hudGroup.closeEffectTag, () =>
                {
                    this.StartCoroutine(FinishHudClosedAfter(hudGroup));
                });
            }
        }

        private void DoCloseHud(int index, string effectTag)
        {
            // A failed lookup (-1) is ignored.
            if (index < 0 || index > hudList.Count - 1)
                return;
            PopupViewGroup hudGroup = this.hudList[index];
            hudGroup.closeEffectTag = effectTag;
            hudGroup.isClosing = true;
            this.StartCoroutine(FinishCloseHud(hudGroup));
        }

        public HudView AddHud(string tmplName, string effectTag = null, object args = null)
        {
            return this.DoPopupHud(tmplName, effectTag, args);
        }

        public HudView AddHudNormalEffect(string tmplName, object args = null)
        {
            return this.AddHud(tmplName, "enter", args);
        }

        /// <summary>
        /// The name must be the generated view name returned on the hud's viewName.
        /// </summary>
        public void RemoveHud(string viewName, string effectTag = null)
        {
            this.DoCloseHud(HudIndexOf(viewName), effectTag);
        }

        public void RemoveHud(HudView view, string effectTag = null)
        {
            this.DoCloseHud(HudIndexOf(view), effectTag);
        }

        /// <summary>
        /// Gets hud instance by index, (0 is the earliest one)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public HudView GetHud(int index)
        {
            if (index < 0 || index > hudList.Count - 1)
                return null;
            return this.hudList[index].view as HudView;
        }

        /// <summary>
        /// Gets hud instance by name
        /// </summary>
        /// <param name="hudName"></param>
        /// <returns></returns>
        public HudView GetHud(string hudName)
        {
            return this.GetHud(HudIndexOf(hudName));
        }

        /// <summary>
        /// get the toppest hud instance (latest showed)
        /// </summary>
        /// <returns></returns>
        public HudView GetTopHud()
        {
            if (hudList.Count < 1)
                return null;
            return this.hudList[hudList.Count - 1].view as HudView;
        }

        /// <summary>
        /// Gets the count of hud instance on popup layer
        /// </summary>
        /// <returns></returns>
        public int GetHudCount()
        {
            return hudList.Count;
        }
        #endregion
        
        #region LoadingBar Management

        /// <summary>
        /// Keeps the view after it is hidden. HideLoadingBar parks it in the cache under
        /// "UILoadingBar.UILoadingBar", and the next show takes it back from there.
        /// </summary>
        public UIViewBase loadingBar;

        private bool _loadingBarShown = false;

        /// <summary>
        /// Gets the loadingbar is showing?
        /// </summary>
        public bool loadingBarShown { get { return this._loadingBarShown; } }

        /// <summary>
        /// Hides the loading bar
        /// </summary>
        public void HideLoadingBar()
        {
            if (loadingBar == null)
                return;
            // The built-in name serves as both the type and the template, which matches the key
            // that ShowLoadingBar reads.
            this.CloseView(this.loadingBar, true, LOADINGBAR_TMPL_NAME, LOADINGBAR_TMPL_NAME);
            this._loadingBarShown = false;
        }

        /// <summary>
        /// Shows the loading bar
        /// </summary>
        /// <param name="cancelTime">time after that user could close it by clicking</param>
        public void ShowLoadingBar(float cancelTime = 8, bool allowAndroidBackCancelDirectly = false)
        {
            // A bar already shown is loaded again with the new arguments rather than doubled.
            if (!this._loadingBarShown)
                this.loadingBar = this.AddViewToLayer<UILoadingBar>(this.GetLayer(LayerName.Popup), LOADINGBAR_TMPL_NAME, LOADINGBAR_TMPL_NAME, 1);
            // Set again on every show, including when a parked bar is reused.
            this.loadingBar.ignoreParentInteractable = true;       
            // Registered on the Loading sorting layer and sorted at once; there is no frame wait
            // and no SetDisable as with dialogs.
            this._popupSorter.RegisterChild(this.loadingBar.rectTransform, PopupSortingLayer.Loading, 0);
            this._popupSorter.Sort();
            // UILoadingBar reads these keys, so the spelling, including
            // "allowAdrbackCancelDirectly", must stay as it is. Example: a default call passes
            // cancelTime 8 and false.
            var loadingBarArgs = new Dictionary<string, object>()
            {
                {"cancelTime", cancelTime},
                {"allowAdrbackCancelDirectly", allowAndroidBackCancelDirectly}
            };
            // Calls only OnLoad; the enter and exit hooks are not used for the loading bar.
            this.loadingBar.OnLoad(loadingBarArgs);
            this.loadingBar.alpha = 1;
            this._loadingBarShown = true;
        }

        public static void SetLoadingBar(bool show, float cancelTime = 8, bool allowAndroidBackCancelDirectly = false)
        {
            // Static shortcut that routes the call through the scene's main manager.
            if (show)
                main.ShowLoadingBar(cancelTime, allowAndroidBackCancelDirectly);
            else
                main.HideLoadingBar();
        }
        #endregion
        
        #region MessageBox Management

        /// <summary>
        /// Queue of messages waiting to be shown, taken in first-in order.
        /// </summary>
        private List<MessageData> stackedMessageList = new List<MessageData>();
        private List<MessageView> messageViewList = new List<MessageView>();
        /// <summary>
        /// Covers the frame between starting a message and creating its view, so a message added in
        /// that frame is queued.
        /// </summary>
        private bool _messageOpening = false;

        private System.Collections.IEnumerator FinishPopupMessage(MessageData msgData)
        {
            this._messageOpening = true;
            yield return 1;

            // Reuses a view parked under "Message.Message" if one exists; otherwise the view is
            // cloned from the built-in template, already visible at alpha 1.
            var msgView = this.AddViewToLayer<MessageView>(this.GetLayer(LayerName.Popup), MESSAGE_TMPL_NAME, MESSAGE_TMPL_NAME, 1);
            this._popupSorter.RegisterChild(msgView.rectTransform, PopupSortingLayer.Message, 0);
            this._popupSorter.Sort();
            // The view is listed before the flag is cleared, so PopupMessage keeps queueing
            // without a gap.
            this.messageViewList.Add(msgView);
            this._messageOpening = false;
            msgView.OnLoad(null);
            // The callback receives the closed message's name and matches it against viewName. The
            // view is closed with the default arguments, so it is destroyed rather than cached.
            // Then the oldest queued message starts. Example: three calls in one frame show the
            // first and queue two, and each close shows the next one.
            msgView.Show(msgData.msg, msgData.title, msgData.args, (string msgName) =>
            {
                var msgv = this.messageViewList.Find(
                    (MessageView mv) =>
                    {
                            return mv.viewName == msgName;
                    });
                this.messageViewList.Remove(msgv);
                this.CloseView(msgv);
                if (this.stackedMessageList.Count > 0)
                {
                    var msgd = this.stackedMessageList[0];
                    this.stackedMessageList.Remove(msgd);
                    this.StartCoroutine(FinishPopupMessage(msgd));
                }
            });
        }

        public void PopupMessage(string msg, string title = null, object args = null)
        {
            var msgd = new MessageData(msg, title, args);
            // A message still opening counts as shown, so a second call in the same frame waits.
            if (this.messageViewList.Count > 0 || this._messageOpening)
                this.stackedMessageList.Add(msgd);
            else
                this.StartCoroutine(FinishPopupMessage(msgd));
        }

        public static void ShowMessage(string msg, string title = null, object args = null)
        {
            // Static shortcut that routes the call through the scene's main manager.
            main.PopupMessage(msg, title, args);
        }
        #endregion

        [SerializeField]
        private float m_AndroidBackInterval = 0.3f;
        private float _lastAndroidBackTime = 0;

        protected virtual void Update()
        {
            // Detect Android back key or Escape key and forward it to the top view
            if (Input.GetKeyDown(KeyCode.Escape) && Input.touchCount < 1)
            {
                var topView = default(UIViewBase);
                // A shown loading bar takes the press ahead of dialogs and the screen.
                if (this.loadingBarShown)
                    topView = this.loadingBar;
                if (topView == null)
                    topView = GetCurrScreenOrDialog();
                // A view that is not interactable gets nothing, and the timer is left unchanged.
                if (topView == null || !topView.IsInteractable())
                    return;
                // Uses unscaled time, so pausing through Time.timeScale does not stall the
                // throttle. Only forwarded presses reset it. Example: with an interval of 0.3,
                // presses at 10.0 and 10.2 forward only the first, and a press at 10.35 is
                // forwarded.
                if (Time.unscaledTime - this._lastAndroidBackTime >= this.m_AndroidBackInterval)
                {
                    // SendMessage calls OnAndroidBack on every component of the view's GameObject,
                    // and DontRequireReceiver means no error is raised when none defines it.
                    topView.SendMessage("OnAndroidBack", SendMessageOptions.DontRequireReceiver);
                    this._lastAndroidBackTime = Time.unscaledTime;
                }   
            }
        }
    }
}
