/*
 * Exposes, as a bindable property, the data context of the element that holds this Freezable, so
 * things outside the visual tree can reach it.
 */
using System.Windows;
using System.Windows.Data;

namespace Lanvarex.Wfa.Modules.Basis.Util
{
    public class DataContextSpy : Freezable
    {
        public DataContextSpy()
        {
            // An empty Binding has no path or source, so it resolves to the inherited data
            // context.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
        }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        public static readonly DependencyProperty DataContextProperty =
            FrameworkElement.DataContextProperty.AddOwner(typeof(DataContextSpy));

        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }
    }
}
