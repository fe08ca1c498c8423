/*
 * Code-behind for an editable table that works on its DataContext as an IExtendableCollection. The
 * add button calls AddElement, and a remove button forwards the item stored in its Tag to
 * DeleteRow. DeleteRow is also public, so other callers get the same confirmation dialog from the
 * IDialogService located through the ServiceLocator. After a yes answer it steps focus backwards,
 * deletes the item and then steps focus forwards again.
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
    /// Interaction logic for BeschreibungDerzeitigErwartetTable.xaml
    /// </summary>
    public partial class BeschreibungDerzeitigErwartetTable : UserControl
    {
        public BeschreibungDerzeitigErwartetTable()
        {
            this.InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var data = this.DataContext as IExtendableCollection;
            // Appends one element; the view keeps no row list of its own and relies on the binding
            // to show the new row.
            data.AddElement();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // The item to delete travels in the button's Tag, so its binding in the XAML decides
            // the target row.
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
                data.DeleteElement(selectedItem);

                // Focus wieder zurueck verschieben
                focused = Keyboard.FocusedElement as UIElement;
                // Skipped when no element holds keyboard focus after the deletion, so the forward
                // step can be missing.
                if (focused != null)
                {
                    focused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
    }
}
