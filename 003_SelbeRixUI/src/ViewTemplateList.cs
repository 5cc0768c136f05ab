/*
 * A serializable list of view templates, which GameScene sets into ViewManager.
 */
using System.Collections.Generic;

namespace SelbeRix.UI
{
    [System.Serializable]
    public class ViewTemplateList
    {
        public List<ViewTemplate> viewTemplates = new List<ViewTemplate>();
    }
}
