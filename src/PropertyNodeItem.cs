using System.Collections.Generic;

namespace IxbeZo
{
    /// <summary>
    /// One node of treeView1. ArticleId is the tab index of the layouts that map by id.
    /// </summary>
    public class PropertyNodeItem
    {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public int ArticleId { get; set; }
        public List<PropertyNodeItem> Children { get; set; }

        public PropertyNodeItem()
        {
            Children = new List<PropertyNodeItem>();
        }
    }
}
