/*
 * Code-behind of an editable table whose DataContext must be an IExtendableCollection: the add
 * button appends an element, and each row's remove button deletes the element it carries in its
 * Tag.
 */
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wfa.Interfaces.Models;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for MikroFinanzenTable.xaml
    /// </summary>
    public partial class MikroFinanzenTable : UserControl
    {
        public MikroFinanzenTable()
        {
            InitializeComponent();
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            ((IExtendableCollection)DataContext).AddElement();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            ((IExtendableCollection)DataContext).DeleteElement(((Button)sender).Tag);
        }
    }
}
