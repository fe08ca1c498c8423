/*
 * Code-behind for an editable three-column table whose DataContext must be an
 * IExtendableCollection. The add button appends an element to that collection. A remove button
 * passes its Tag as the row item to DeleteRow, which asks for confirmation through the
 * IDialogService from the service locator and deletes only when that call returns true.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Services;
using System.Windows;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for FlexibleThreeColumnTable.xaml
    /// </summary>
    public partial class FlexibleThreeColumnTable : UserControl
    {       
        //#############################
        #region Construction
        //#############################

        public FlexibleThreeColumnTable()
        {
            InitializeComponent();

        }

        #endregion



        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            IExtendableCollection dataSource = DataContext as IExtendableCollection;
            dataSource.AddElement();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var selBtn = sender as Button;
            // The Tag of the clicked button identifies the row item to remove.
            var selectedItem = selBtn.Tag;

            DeleteRow(selectedItem);
        }

        public void DeleteRow(object selectedItem)
        {
            IDialogService ds = ServiceLocator.Current.GetInstance<IDialogService>();
            if (ds.ShowYesNoDialog(Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                // Focus is moved back first, since the focused element may belong to the row being
                // removed; after deletion it moves forward again from wherever it landed.
                var elem = Keyboard.FocusedElement as UIElement;
                if (elem != null) elem.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                IExtendableCollection dataSource = DataContext as IExtendableCollection;
                dataSource.DeleteElement(selectedItem);

                elem = Keyboard.FocusedElement as UIElement;
                if (elem != null) elem.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }        
       }
    }
}
