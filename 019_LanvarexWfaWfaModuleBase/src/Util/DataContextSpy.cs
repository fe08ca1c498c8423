/*
 * Freezable that exposes the data context inherited from the element hosting it, so resources
 * outside the visual tree can bind to that context.
 */
using System.Windows;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    public class DataContextSpy : Freezable
    {
        public DataContextSpy()
        {
            // The path-less binding keeps the value following the inherited DataContext that
            // AddOwner brings in from FrameworkElement.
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
