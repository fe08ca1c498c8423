/*
 * Lets the user add and remove rows of a questionnaire table whose data lives in the view model.
 * The add button asks the DataContext, used as an IExtendableCollection, for a new element. Each
 * remove button passes the item in its Tag to DeleteRow, which asks for confirmation through the
 * dialog service and, only on a true result, deletes the item while shifting keyboard focus around
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for ZielgruppenTable.xaml
    /// </summary>
    public partial class ZielgruppenTable
    {
        public ZielgruppenTable()
        {
            InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as IExtendableCollection;
            viewModel.AddElement();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // The row's item travels in the button's Tag, so the row template must set Tag for the
            // right element to be removed.
            var selectedItem = button.Tag;
            DeleteRow(selectedItem);
        }

        public void DeleteRow(object selectedItem)
        {
            var confirmed = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.TabelleLoeschabfrage, "Aktion bestätigen", "_Nein", "_Ja");
            if (confirmed)
            {
                // Focus steps back before the deletion so it is not left on a control that may
                // belong to the removed row, then steps forward again afterwards.
                var focus = Keyboard.FocusedElement as UIElement;
                if (focus != null)
                    focus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                var viewModel = DataContext as IExtendableCollection;
                viewModel.DeleteElement(selectedItem);

                focus = Keyboard.FocusedElement as UIElement;
                if (focus != null)
                    focus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
}
