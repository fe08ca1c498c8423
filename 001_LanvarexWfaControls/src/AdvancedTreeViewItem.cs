/*
 * Extends TreeViewItem with a per-level width and a page type name. Child containers are also
 * AdvancedTreeViewItem, so GetLevel can count nesting by walking up the owners, and
 * TotalLogicalUnits turns that count into a negative left margin.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanvarex.Wfa.Controls
{
    public class AdvancedTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// The default of 0 means no offset until it is set, and AffectsMeasure makes a change
        /// remeasure the item.
        /// </summary>
        public static readonly DependencyProperty LogicalUnitsPerLevelProperty = DependencyProperty.Register("LogicalUnitsPerLevel", typeof(int), typeof(AdvancedTreeViewItem), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AdvancedTreeViewItem();
        }
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is AdvancedTreeViewItem);
        }

        public int LogicalUnitsPerLevel
        {
            get { return (int)GetValue(LogicalUnitsPerLevelProperty); }
            set { SetValue(LogicalUnitsPerLevelProperty, value); }
        }
        public Thickness TotalLogicalUnits
        {
            // Example: an item two levels deep with 19 units per level gives a left thickness of
            // -38, and top-level items give 0.
            get { return new Thickness(-GetLevel(this) * LogicalUnitsPerLevel, 0, 0, 0); }
        }
        private int GetLevel(AdvancedTreeViewItem item)
        {
            int level = 0;
            // Walks the chain of owning items controls and stops at the first owner that is not an
            // AdvancedTreeViewItem, so top-level items have level 0.
            while ((ItemsControl.ItemsControlFromItemContainer(item) as AdvancedTreeViewItem) != null)
            {
                item = (ItemsControl.ItemsControlFromItemContainer(item) as AdvancedTreeViewItem);
                ++level;
            }
            return level;
        }

        /// <summary>
        /// Null by default; TreeViewLevelToFontWeightConverter reads it to decide whether a row is
        /// bold.
        /// </summary>
        public static readonly DependencyProperty PageTypeNameProperty = DependencyProperty.Register("PageTypeName", typeof(string), typeof(AdvancedTreeViewItem), new PropertyMetadata(null));
        public string PageTypeName
        {
            get { return (string)GetValue(PageTypeNameProperty); }
            set { SetValue(PageTypeNameProperty, value); }
        }
    }
}
