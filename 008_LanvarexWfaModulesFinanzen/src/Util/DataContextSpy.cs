using System.Linq;
using System.Windows;
using System.Windows.Data;
namespace Lanvarex.Wfa.Modules.Finanzen.Util
{
    /// <summary>
    /// A Freezable that picks up the inherited DataContext so elements outside the visual tree can
    /// bind to it.
    /// </summary>
    public class DataContextSpy : Freezable
    {
        #region public static dependency properties

        /// <summary>
        /// AddOwner reuses DataContext's inheritance metadata, which is what lets this object
        /// receive the value.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty = FrameworkElement.DataContextProperty.AddOwner(typeof(DataContextSpy));

        #endregion

        #region constructors and destructors
        /// <summary>
        /// An empty Binding binds to the inherited DataContext itself, keeping the spy's value in
        /// step with it.
        /// </summary>
        public DataContextSpy()
        {
            // This binding allows the spy to inherit the DataContext from an element in the live tree...
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
        }
        #endregion

        /// <summary>
        /// Access this spy's DataContext with a normal property
        /// - one can theoretically use //Binding Path=DataContext.Foo[0].Bar//, but blend doesn't understand this 
        ///while this if the property stuff works with blend, since the class itself is not dependency object anymore.
        /// </summary>
        public object DataContext
        {
            get
            {
                return GetValue(DataContextProperty);
            }
            set
            {
                SetValue(DataContextProperty, value);
            }
        }

        #region protected methods
        /// <summary>
        /// Freezable requires this override to produce copies; returning the same type keeps clones
        /// working as spies.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }
        #endregion
    }
}
