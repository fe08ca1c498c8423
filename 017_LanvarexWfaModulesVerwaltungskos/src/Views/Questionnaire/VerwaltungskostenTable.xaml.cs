/*
 * Code-behind for a table control whose DataContext is an IExtendableCollection. The add button
 * appends an element. Each row's remove button hands the item in its Tag to DeleteRow, which
 * removes it only after the user confirms a yes/no dialog from the service locator.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Lanvarex.Wfa.Interfaces.Models;

using Microsoft.Practices.ServiceLocation;

using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for VerwaltungskostenTable.xaml
    /// </summary>
    public partial class VerwaltungskostenTable : UserControl
    {
	    public VerwaltungskostenTable()
        {
            InitializeComponent();
        }
		
	    private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
		{
			IExtendableCollection collection = this.DataContext as IExtendableCollection;
			collection.AddElement();
		}

		private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
		{

			Button buttonSender = sender as Button;
			// The row item travels in the button's Tag, and that object is what DeleteElement
			// receives.
			object selectedItem = buttonSender.Tag;
			DeleteRow(selectedItem);
		}

	    public void DeleteRow(object selectedItem)
	    {
		    var ds = ServiceLocator.Current.GetInstance<Interfaces.Services.IDialogService>();

		    // A true result counts as confirmation, while any other answer leaves the collection
		    // unchanged.
		    if (ds.ShowYesNoDialog(VerwaltungskostenUnternehmen.Properties.Resources.ConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja"))
		    {
			    // Focus steps back before removal and forward after it, so it lands on a
			    // neighbouring control rather than on the deleted row.
			    if (Keyboard.FocusedElement is UIElement)
				    ((UIElement) Keyboard.FocusedElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

			    IExtendableCollection collection = this.DataContext as IExtendableCollection;
			    collection.DeleteElement(selectedItem);

			    if (Keyboard.FocusedElement is UIElement)
				    ((UIElement) Keyboard.FocusedElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
			}
	    }
    }
}
