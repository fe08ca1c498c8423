/*
 * Code-behind for a table view whose DataContext is an IExtendableCollection of rows. The add
 * button appends an element. Each remove button carries its row item in Tag. DeleteRow removes
 * that item only after the user confirms in a yes/no dialog from the IDialogService.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Properties;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views.Questionnaire
{
    /// <summary>
    /// Interaktionslogik für VerwaltungskostenTable.xaml
    /// </summary>
    public partial class VerwaltungskostenTable : UserControl
    {
        public VerwaltungskostenTable()
        {
            this.InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            IExtendableCollection extendableCollection = this.DataContext as IExtendableCollection;
            extendableCollection.AddElement();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            Button sendingButton = sender as Button;
            Object selectedItem = sendingButton.Tag;
            this.DeleteRow(selectedItem);
        }

        public void DeleteRow(Object selectedItem)
        {
            IDialogService dialogService = ServiceLocator.Current.GetInstance<IDialogService>();

            // The underscores in the button labels mark access keys; unless the dialog returns
            // true, nothing is changed.
            if(dialogService.ShowYesNoDialog(Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", noButtonText: "_Nein", yesButtonText: "_Ja"))
            {
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                // Focus steps back first so the focused control loses focus before its row is
                // removed; after the delete, focus steps forward from wherever it landed.
                if(keyboardFocus != null) keyboardFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                IExtendableCollection extendableCollection = this.DataContext as IExtendableCollection;
                extendableCollection.DeleteElement(selectedItem);
                keyboardFocus = Keyboard.FocusedElement as UIElement;
                if(keyboardFocus != null) keyboardFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
}
