/*
 * Makes a TreeView generate AdvancedTreeViewItem containers for its data items, so top-level rows
 * carry the per-level offset and page type properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanvarex.Wfa.Controls
{
    public class AdvancedTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AdvancedTreeViewItem();
        }
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is AdvancedTreeViewItem);
        }
    }
}
