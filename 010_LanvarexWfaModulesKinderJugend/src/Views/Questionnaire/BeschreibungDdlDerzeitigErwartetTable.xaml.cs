/*
 * Code-behind for a table whose DataContext is read as an IExtendableCollection. Adding a row
 * calls AddElement, and each remove button passes its Tag as the item to DeleteRow. DeleteRow
 * shows a yes/no dialog from the IDialogService resolved through the ServiceLocator. Only on
 * confirmation does it delete the item, between a backward and a forward focus move.
 */
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.KinderJugend.Properties;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.KinderJugend.Views.Questionnaire
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for BeschreibungDdlDerzeitigErwartetTable.xaml
    /// </summary>
    public partial class BeschreibungDdlDerzeitigErwartetTable : UserControl
    {
        public BeschreibungDdlDerzeitigErwartetTable()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handler for the add-row button; the new element is created by the collection, not by
        /// this view.
        /// </summary>
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var data = this.DataContext as IExtendableCollection;
            data.AddElement();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // The Tag of the clicked remove button identifies the element, so the XAML has to bind
            // it per row.
            var selectedItem = button.Tag;
            this.DeleteRow(selectedItem);
        }

        public void DeleteRow(object selectedItem)
        {
            if (ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(
                Properties.Resources.ConfirmDeleteRow,
                "Aktion bestätigen",
                "_Nein",
                "_Ja"))
            {
                // bevor wir die Zeile entfernen muessen wir erstmal den Focus verschieben, sonst
                // werden die Bindings nicht korrekt aktualisiert, wenn die neue Zeile aufgerufen wird!
                var focused = Keyboard.FocusedElement as UIElement;
                if (focused != null)
                {
                    focused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }

                // Zeile loeschen
                var data = this.DataContext as IExtendableCollection;
                // Reached only when the dialog returned true; a declined dialog leaves both the
                // collection and the focus unchanged.
                data.DeleteElement(selectedItem);

                // Focus wieder zurueck verschieben
                focused = Keyboard.FocusedElement as UIElement;
                if (focused != null)
                {
                    focused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
    }
}
