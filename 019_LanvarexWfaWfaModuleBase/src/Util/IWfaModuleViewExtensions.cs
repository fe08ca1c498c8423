/*
 * Reports whether a module view is shown: a UIElement counts only when Visibility is Visible, so
 * Hidden and Collapsed both give false; any other view counts as visible.
 */
using System.Windows;
using Lanvarex.Wfa.Interfaces.Views;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    public static class IWfaModuleViewExtensions
    {
        public static bool IsVisible(this IWfaModuleView view)
        {
            if (view is UIElement)
            {
                return ((UIElement)view).Visibility == Visibility.Visible;
            }
            return true;
        }
    }
}
