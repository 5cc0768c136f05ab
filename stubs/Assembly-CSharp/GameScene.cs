// The game's own UI scene, built in code as Unity would load it from a scene file: a ViewManager
// ("UIRoot", tagged as the root) with its view root and its templates, filled in as serialized
// fields. Templates are inactive, as prefabs are: the overlay, the loading bar, the message
// (Title, Message, Button), screens "Home" (cached) and "Shop", each with an "enter" effect
// (FromRightFadeIn, OutQuad, 0.2 s) and an "exit" effect (FadeOut, Linear, 0.2 s), the dialog "Confirm"
// and the hud "Coins".
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.UI;

namespace SelbeRix.External
{
    public static class GameScene
    {
        public static ViewManager Build()
        {
            var root = new GameObject("UIRoot") { tag = "UIRoot" };
            ViewManager manager = root.AddComponent<ViewManager>();
            Host.SetField(manager, "m_ViewRoot", Child(root.transform, "ViewRoot"));
            Host.SetField(manager, "m_ModelOverlayTemplate", Template("ModalOverlay"));
            Host.SetField(manager, "m_LoadingBarTemplate", Template("LoadingBar"));

            RectTransform message = Template("Message");
            Child(message, "Title").gameObject.AddComponent<Text>();
            Child(message, "Message").gameObject.AddComponent<Text>();
            Child(message, "Button").gameObject.AddComponent<Button>();
            Host.SetField(manager, "m_MessageTemplate", message);

            RectTransform dialog = Template("Confirm");
            dialog.gameObject.AddComponent<DialogView>();
            RectTransform hud = Template("Coins");
            hud.gameObject.AddComponent<HudView>();
            var templates = new ViewTemplateList();
            templates.viewTemplates.Add(new ViewTemplate { name = "Home", value = ScreenTemplate("Home"), cache = true });
            templates.viewTemplates.Add(new ViewTemplate { name = "Shop", value = ScreenTemplate("Shop") });
            templates.viewTemplates.Add(new ViewTemplate { name = "Confirm", value = dialog });
            templates.viewTemplates.Add(new ViewTemplate { name = "Coins", value = hud });
            Host.SetField(manager, "m_ViewTemplates", templates);
            return manager;
        }

        private static RectTransform Template(string name)
        {
            var template = new GameObject(name);
            template.SetActive(false);
            return (RectTransform)template.transform;
        }

        private static RectTransform Child(Transform parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent);
            return (RectTransform)child.transform;
        }

        private static RectTransform ScreenTemplate(string name)
        {
            RectTransform screen = Template(name);
            screen.gameObject.AddComponent<ScreenView>();
            UIViewAnimation animation = screen.gameObject.AddComponent<UIViewAnimation>();
            animation.effects.Add(new UIViewAnimation.Effect { tag = "enter", type = EffectType.FromRightFadeIn, ease = EffectEase.OutQuad, duration = 0.2f });
            animation.effects.Add(new UIViewAnimation.Effect { tag = "exit", type = EffectType.FadeOut, ease = EffectEase.Linear, duration = 0.2f });
            return screen;
        }
    }
}
