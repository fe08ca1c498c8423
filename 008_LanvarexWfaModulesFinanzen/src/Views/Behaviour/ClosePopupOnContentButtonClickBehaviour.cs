using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.Behaviour
{
    /// <summary>
    /// Handles the event, that is raised, when user click on a button within the content of a popup control,
    /// whose "IsOpen" property is managed with the MvvmFlyoutBehavior attached property (by prism).
    /// Idea: http://stackoverflow.com/questions/2116074/popup-hiding-when-clicked-inside-it
    /// </summary>
    public static class ClosePopupOnContentButtonClickBehaviour
    {
        public static readonly DependencyProperty ClosePopupOnContentButtonClickProperty = DependencyProperty.RegisterAttached(
            "ClosePopupOnContentButtonClick", typeof(bool), typeof(ClosePopupOnContentButtonClickBehaviour), 
            new UIPropertyMetadata(false, OnClosePopupOnContentButtonClickPropertyChanged));

        public static bool GetClosePopupOnContentButtonClick(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClosePopupOnContentButtonClickProperty);
        }

        public static void SetClosePopupOnContentButtonClick(DependencyObject obj, bool value)
        {
            obj.SetValue(ClosePopupOnContentButtonClickProperty, value);
        }

        private static void OnClosePopupOnContentButtonClickPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Only Popup instances react; setting the property on any other element has no effect.
            var popup = dependencyObject as Popup;
            if (popup == null)
                return;

            if ((bool)e.NewValue)
            {
                // Attach the click handler before the Closed handler so that a click inside the
                // popup runs first and closes it, and the closing step then follows.
                popup.PreviewMouseLeftButtonUp += OnPopup_PreviewMouseLeftButtonUp;
                
                // subscribe to the popup's closed event (that will be handled by MvvmFlyoutBehavior) AFTER the click event
                popup.Closed += OnPopup_Closed;
            }
            else
            {
                // Detaching with the same static handlers undoes the subscription, so turning the
                // property off and on again never adds a second handler.
                popup.PreviewMouseLeftButtonUp -= OnPopup_PreviewMouseLeftButtonUp;
                popup.Closed -= OnPopup_Closed;
            }
        }

        /// <summary>
        /// Resets the popup's height and collapses the first border inside its grid when the popup closes
        /// </summary>
        private static void OnPopup_Closed(object sender, EventArgs e)
        {
            var popup = sender as Popup;

            // Assumes the popup's child is a Border holding a Grid whose first Border is the part
            // to hide; any other layout ends in a NullReferenceException here.
            var popupBorder = popup.Child as System.Windows.Controls.Border;
            popupBorder.Height = 90;
            var grid = UISupport.FindFirstControlInChildren(popupBorder, "Grid") as System.Windows.Controls.Grid;
            popupBorder = grid.Children.OfType<System.Windows.Controls.Border>().FirstOrDefault();
            popupBorder.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of all popups. Hides any open popup, when a button on a popup is clicked.
        /// </summary>
        private static void OnPopup_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Exact type match, so clicks on subclasses of Button or on elements nested inside a
            // button's content do not close the popup.
            if (e.OriginalSource.GetType() == typeof(System.Windows.Controls.Button))
            {
                // A click on the button with this name leaves the popup open.
                if ((e.OriginalSource as System.Windows.Controls.Button).Name == "AllAEGsButton")
                    return;

                var popup = sender as Popup;
                // Setting IsOpen to false raises Closed, which runs the reset handler above.
                popup.IsOpen = false;
            }
        }
    }
}
