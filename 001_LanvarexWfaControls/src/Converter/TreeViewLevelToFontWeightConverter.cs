/*
 * Returns bold only for an AdvancedTreeViewItem that sits directly under an AdvancedTreeView and
 * whose PageTypeName starts with the Lanvarex.Wfa.Modules.Basis.ViewModels prefix. Any other
 * value, an empty or whitespace name, another prefix or a nested item gives normal weight.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;

namespace Lanvarex.Wfa.Controls.Converter
{
    public class TreeViewLevelToFontWeightConverter : IValueConverter
    {
        #region IValueConverter Member
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            AdvancedTreeViewItem item = value as AdvancedTreeViewItem;
            if (item == null)
            {
                return FontWeights.Normal;
            }

            string pageTypeName = (item as AdvancedTreeViewItem).PageTypeName;
            if (pageTypeName == null || String.IsNullOrWhiteSpace(pageTypeName))
            {
                return FontWeights.Normal;
            }
            else if (!pageTypeName.StartsWith("Lanvarex.Wfa.Modules.Basis.ViewModels"))
            {
                return FontWeights.Normal;
            }

            // Nested items are owned by an AdvancedTreeViewItem, so only top-level items can reach
            // the bold branch.
            ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(item);
            if (parent is AdvancedTreeView)
            {
                return FontWeights.Bold;
            }

            return FontWeights.Normal;

        }

        /// <summary>
        /// The converter is one-way, and binding back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
