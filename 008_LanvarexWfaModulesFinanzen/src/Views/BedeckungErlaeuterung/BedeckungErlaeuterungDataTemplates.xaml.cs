/*
 * Backs a XAML resource dictionary of data templates and exports it through MEF as a
 * ResourceDictionary under the "ApplicationResources" contract. Each click handler reads its model
 * object from the clicked button's Tag, so the templates must bind Tag to that object. Add buttons
 * call AddBedeckung on the container model, with a number from 0 to 4 for BedeckungBund or no
 * argument for BedeckungBundNeu. Remove buttons carry the row entry instead, reach the container
 * through the entry's Parent, and remove the row only when the IDialogService yes/no dialog
 * returns true.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Interfaces.Services;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.BedeckungErlaeuterung
{
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class BedeckungErlaeuterungDataTemplates : ResourceDictionary
    {
        [ImportingConstructor]
        public BedeckungErlaeuterungDataTemplates()
        {
            InitializeComponent();
        }

        private void ButtonAddBedeckung_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            // The template must set this button's Tag to a BedeckungBund, because the cast result
            // is used without a null check.
            var bedeckungBund = buttonControl.Tag as BedeckungBund;
            // The argument 0 here, against 1 to 4 in the Detailbudget handlers, is the only
            // difference between these five add handlers.
            bedeckungBund.AddBedeckung(0);
        }

        private void ButtonAddBedeckungNeu_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            var bedeckungBund = buttonControl.Tag as BedeckungBundNeu;
            bedeckungBund.AddBedeckung();
        }

        private void ButtonAddBedeckungDetailbudget1_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            var bedeckungBund = buttonControl.Tag as BedeckungBund;
            bedeckungBund.AddBedeckung(1);
        }

        private void ButtonAddBedeckungDetailbudget2_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            var bedeckungBund = buttonControl.Tag as BedeckungBund;
            bedeckungBund.AddBedeckung(2);
        }

        private void ButtonAddBedeckungDetailbudget3_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            var bedeckungBund = buttonControl.Tag as BedeckungBund;
            bedeckungBund.AddBedeckung(3);
        }

        private void ButtonAddBedeckungDetailbudget4_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            var bedeckungBund = buttonControl.Tag as BedeckungBund;
            bedeckungBund.AddBedeckung(4);
        }

        private void ButtonRemoveBedeckung_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            // Here Tag holds the row entry, not the container, so the container is found one level
            // up through Parent; that Parent must be a BedeckungBund.
            var parent = (buttonControl.Tag as ParentElement).Parent as ParentElement;
            var bedeckungBund = parent as BedeckungBund;

            // display message box for removal request
            var dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            // The same Tag entry is passed on, so only the row whose button was clicked is
            // removed.
            if (dialogService.ShowYesNoDialog(Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
                bedeckungBund.RemoveBedeckung(buttonControl.Tag as BedeckungBundEintrag);
        }

        private void ButtonRemoveBedeckungNeu_Click(object sender, RoutedEventArgs e)
        {
            var buttonControl = sender as Button;
            // This is the same lookup as in the other remove handler, but the entry's Parent must
            // be a BedeckungBundNeu.
            var parent = (buttonControl.Tag as ParentElement).Parent as ParentElement;
            var bedeckungBundNeu = parent as BedeckungBundNeu;

            // display message box for removal request
            var dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            if (dialogService.ShowYesNoDialog(Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
                bedeckungBundNeu.RemoveBedeckung(buttonControl.Tag as BedeckungBundNeuEintrag);
        }
    }
}
