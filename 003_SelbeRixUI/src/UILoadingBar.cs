using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Utils;

namespace SelbeRix.UI
{
    /// <summary>
    /// Blocks the UI while something runs. The back key hides it when allowed directly or once its
    /// cancel time has passed since it was shown; a click on it hides it after the cancel time.
    /// </summary>
    public class UILoadingBar : UIViewBase
    {
        private float _cancelTime;
        private bool _allowAndroidBackCancelDirectly;
        private float _shownTime;

        private void Awake()
        {
            gameObject.GetAddComponent<Button>().onClick.AddListener(OnClick);
        }

        public override void OnLoad(object args)
        {
            base.OnLoad(args);
            var loadArgs = (Dictionary<string, object>)args;
            _cancelTime = (float)loadArgs["cancelTime"];
            _allowAndroidBackCancelDirectly = (bool)loadArgs["allowAdrbackCancelDirectly"];
            _shownTime = Time.unscaledTime;
        }

        private bool CancelTimePassed()
        {
            return Time.unscaledTime - _shownTime >= _cancelTime;
        }

        private void OnAndroidBack()
        {
            if (_allowAndroidBackCancelDirectly || CancelTimePassed())
                this.viewManager.HideLoadingBar();
        }

        private void OnClick()
        {
            if (CancelTimePassed())
                this.viewManager.HideLoadingBar();
        }
    }
}
