/*
 * Table control backed by the IExtendableCollection in its DataContext. Adding a row calls
 * AddElement with no prompt. Removing takes the row item stored in the clicked button's Tag and
 * passes it to DeleteRow, which deletes only after a yes/no dialog from the located
 * IDialogService.
 */
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Views.Questionnaire
{
    public partial class BeteiligungTable : UserControl, IComponentConnector, IStyleConnector
    {
        public BeteiligungTable()
        {
            InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            // Requires the DataContext to be an IExtendableCollection; any other value turns the
            // cast into null and the next call throws.
            var table = DataContext as IExtendableCollection;

            table.AddElement();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;

            // The button's Tag must carry the row item; if the sender is not a Button, the cast is
            // null and reading Tag throws.
            var selectedItem = button.Tag;

            DeleteRow(selectedItem);
        }

        public void DeleteRow(object selectedItem)
        {
            // DeleteRow is public, so it can be called with any item; that item goes unchanged to
            // DeleteElement once the dialog returns true.
            if (ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.TabelleLoeschabfrage, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                // Focus moves to the previous element before deletion and to the next element
                // afterwards.
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                    keyboardFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                var table = DataContext as IExtendableCollection;

                table.DeleteElement(selectedItem);

                keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                    keyboardFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
}
