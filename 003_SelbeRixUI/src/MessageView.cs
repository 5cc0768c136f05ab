using System;
using UnityEngine;
using UnityEngine.UI;

namespace SelbeRix.UI
{
    /// <summary>
    /// A message box: its "Title" and "Message" Text children show the texts, and its "Button"
    /// child closes it.
    /// </summary>
    public class MessageView : UIViewBase
    {
        public void Show(string msg, string title, object args, Action<string> closed)
        {
            SetText("Title", title);
            SetText("Message", msg);
            transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => closed(this.viewName));
        }

        private void SetText(string childName, string text)
        {
            Transform child = transform.Find(childName);
            if (child != null)
                child.GetComponent<Text>().text = text;
        }
    }
}
