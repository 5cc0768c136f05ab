/*
 * Holds a message text, with an optional title and an argument object; both default to null.
 */
namespace SelbeRix.UI
{
    internal class MessageData
    {
        internal string msg;
        internal string title;
        internal object args;

        internal MessageData(string msg, string title = null, object args = null)
        {
            this.msg = msg;
            this.title = title;
            this.args = args;
        }
    }
}
