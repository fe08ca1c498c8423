/*
 * Code-behind for six editable table controls of the Umwelt questionnaire, all with the same add
 * and remove logic. Each control expects its DataContext to be an IExtendableCollection. The add
 * button calls AddElement on it, and a remove button passes whatever its Tag holds to DeleteRow.
 * DeleteRow asks for confirmation through the IDialogService taken from the service locator, and
 * only on a true answer calls DeleteElement with that item. Keyboard focus is stepped back before
 * the deletion and forward after it, so it does not stay on an element that the removal takes
 * away.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.Models;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Services;

namespace Lanvarex.Wfa.Modules.Umwelt.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for FlexibleTable_TextIntText.xaml
    /// </summary>
    public partial class FlexibleTable_TextIntText : UserControl
    {
        public FlexibleTable_TextIntText()
        {
            InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            // The control keeps no rows of its own; the collection in DataContext is the only
            // place rows are added or removed.
            var dataContext = this.DataContext as IExtendableCollection;
            dataContext.AddElement();
            
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves every row's remove button, and the button's Tag tells which item
            // to remove, so DeleteRow gets null for a button without a Tag.
            var button = (sender as Button);
            var buttonTag = button.Tag;

            DeleteRow(buttonTag);
        }

        /// <summary>
        /// Public, so an item can be removed without a button click; the confirmation dialog is
        /// still shown first.
        /// </summary>
        public void DeleteRow(object selectedItem)
        {
            // The message text comes from the module resources, and the underscores in the two
            // button labels mark their access keys.
            bool confirmDialog = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja");            
            
            // On a false answer nothing changes, not even focus.
            if (confirmDialog)
            {
                // If focus sits inside the row being removed, for example on the clicked remove
                // button, moving it to the previous focusable element first keeps it from being
                // left on a removed element.
                UIElement protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                var dataContext = this.DataContext as IExtendableCollection;
                dataContext.DeleteElement(selectedItem);

                // Focus is read again because the first move changed it, and stepping Next from
                // there brings it forward toward where the removed row stood.
                protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }



    public partial class FlexibleTable_DdlDdlDdlText : UserControl
    {

        public FlexibleTable_DdlDdlDdlText()
        {
            InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as IExtendableCollection;
            dataContext.AddElement();

        }

        /// <summary>
        /// Tag is read as object and passed on unchanged, so its type is whatever DeleteElement of
        /// the bound collection accepts.
        /// </summary>
        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = (sender as Button);
            var buttonTag = button.Tag;

            DeleteRow(buttonTag);
        }

        public void DeleteRow(object selectedItem)
        {
            // Confirmation comes before any change, so a declined dialog leaves both the
            // collection and focus as they were.
            bool confirmDialog = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja");            
            
            if (confirmDialog)
            {
                UIElement protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                var dataContext = this.DataContext as IExtendableCollection;
                dataContext.DeleteElement(selectedItem);

                protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }

    
    
    public partial class FlexibleTable_DdlTextDdlText : UserControl
    {

        public FlexibleTable_DdlTextDdlText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each click adds exactly one element, and this code sets no upper limit on the number of
        /// rows.
        /// </summary>
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as IExtendableCollection;
            dataContext.AddElement();

        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = (sender as Button);
            var buttonTag = button.Tag;

            DeleteRow(buttonTag);
        }

        public void DeleteRow(object selectedItem)
        {
            bool confirmDialog = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja");            
            
            if (confirmDialog)
            {
                // The Previous move and the Next move bracket DeleteElement; doing both after the
                // deletion would start from an element that may already be gone.
                UIElement protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                var dataContext = this.DataContext as IExtendableCollection;
                dataContext.DeleteElement(selectedItem);

                protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }


    
    public partial class FlexibleTable_DdlDdlText: UserControl
    {

        public FlexibleTable_DdlDdlText()
        {
            InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as IExtendableCollection;
            dataContext.AddElement();

        }

        /// <summary>
        /// Every remove button in the table shares this handler, and the clicked row is told apart
        /// only by the button's Tag.
        /// </summary>
        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = (sender as Button);
            var buttonTag = button.Tag;

            DeleteRow(buttonTag);
        }

        public void DeleteRow(object selectedItem)
        {
            bool confirmDialog = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja");

            if (confirmDialog)
            {
                UIElement protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                // DataContext is read at delete time and not cached, so the collection that is
                // current when the user confirms is the one changed.
                var dataContext = this.DataContext as IExtendableCollection;
                dataContext.DeleteElement(selectedItem);

                protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }


    
    public partial class FlexibleTable_DdlTextText : UserControl
    {

        public FlexibleTable_DdlTextText()
        {
            InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as IExtendableCollection;
            dataContext.AddElement();

        }

        /// <summary>
        /// Removal goes through DeleteRow so the same confirmation and focus handling apply as to
        /// any other caller.
        /// </summary>
        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = (sender as Button);
            var buttonTag = button.Tag;

            DeleteRow(buttonTag);
        }

        public void DeleteRow(object selectedItem)
        {
            bool confirmDialog = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja");

            if (confirmDialog)
            {
                // With nothing focused the first move is skipped, and the item is still deleted.
                UIElement protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                var dataContext = this.DataContext as IExtendableCollection;
                dataContext.DeleteElement(selectedItem);

                protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }



    public partial class FlexibleTable_DdlIntText : UserControl
    {

        public FlexibleTable_DdlIntText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// New rows are created by the collection's AddElement, so their initial values are set
        /// there and not in this control.
        /// </summary>
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as IExtendableCollection;
            dataContext.AddElement();

        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = (sender as Button);
            var buttonTag = button.Tag;

            DeleteRow(buttonTag);
        }

        public void DeleteRow(object selectedItem)
        {
            bool confirmDialog = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja");

            if (confirmDialog)
            {
                UIElement protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                var dataContext = this.DataContext as IExtendableCollection;
                // The same item object taken from the button's Tag is handed to the collection,
                // which decides how to find and remove it.
                dataContext.DeleteElement(selectedItem);

                protectFocus = Keyboard.FocusedElement as UIElement;

                if (protectFocus != null) protectFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }


}
