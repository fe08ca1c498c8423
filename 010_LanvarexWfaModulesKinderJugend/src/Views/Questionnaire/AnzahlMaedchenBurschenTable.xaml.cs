/*
 * Code-behind for a table editor that treats its DataContext as an IExtendableCollection. The add
 * button appends an element via AddElement, and each remove button carries the item to drop in its
 * Tag and hands it to DeleteRow. DeleteRow removes the item only after a yes/no confirmation from
 * the IDialogService taken from the ServiceLocator. Around the deletion it shifts keyboard focus
 * back one step before and forward one step after.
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
    /// Interaction logic for AnzahlMaedchenBurschenTable.xaml
    /// </summary>
    public partial class AnzahlMaedchenBurschenTable : UserControl
    {
        public AnzahlMaedchenBurschenTable()
        {
            this.InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            var data = this.DataContext as IExtendableCollection;
            data.AddElement();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // Which row gets deleted depends wholly on what the XAML binds to the button's Tag.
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
                // Queried again because the earlier MoveFocus changed the focused element; when
                // nothing holds focus, the move is skipped.
                if (focused != null)
                {
                    focused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
    }
}
