/*
 * An Expander subclass that adds two dependency properties: a bool Expanded2 that defaults to
 * false and has a change callback, and an object-typed SpecialDataContext that defaults to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanvarex.Wpf.Controls
{
    public class DataContextBoundExpander : Expander
    {
        public static readonly DependencyProperty Expanded2Property =
                DependencyProperty.Register("Expanded2", typeof(bool), typeof(DataContextBoundExpander),
                                                       new UIPropertyMetadata(false, OnExpanded2Changed));

        /// <summary>
        /// XAML bindings write through Expanded2Property directly and skip this wrapper, so
        /// reactions to a change belong in OnExpanded2Changed, not in the setter.
        /// </summary>
        public bool Expanded2
        {
            get
            {
                return (bool)GetValue(Expanded2Property);
            }

            set
            {
                SetValue(Expanded2Property, value);
            }
        }

        public static readonly DependencyProperty SpecialDataContextProperty =
            DependencyProperty.Register("SpecialDataContext", typeof(object), typeof(DataContextBoundExpander), new UIPropertyMetadata(null));

        public object SpecialDataContext
        {
            get
            {
                return GetValue(SpecialDataContextProperty);
            }
            set
            {
                SetValue(SpecialDataContextProperty, value);
            }
        }

        /// <summary>
        /// Handles changes to the Expanded2 property.
        /// </summary>
        private static void OnExpanded2Changed(DependencyObject dependencyObject , DependencyPropertyChangedEventArgs e)
        {
            // The as-cast gives null for any object that is not a DataContextBoundExpander, and
            // the null check below excludes those objects.
            var expand = dependencyObject as DataContextBoundExpander;  
            if (expand != null)
            {
            }
        }
    }
}
