/*
 * Copies the combo box's newly selected item, as text, into the Answer of the bound
 * VorhabensartQuestion.
 */
using System.Windows.Controls;

using Lanvarex.Wfa.Modules.Basis.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.Views
{
    /// <summary>
    /// Interaction logic for VorhabensartQuestionView.xaml
    /// </summary>
    public partial class VorhabensartQuestionView : UserControl
    {
        public VorhabensartQuestionView()
        {
            InitializeComponent();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cb = sender as ComboBox;
            // A change with no added item, such as clearing the selection, leaves the answer as it
            // is, and an equal answer is not reassigned.
            if (e.AddedItems.Count == 0)
            {
                return;
            }
            if (((VorhabensartQuestion)cb.DataContext).Answer == e.AddedItems[0].ToString())
            {
                return;
            }
            (DataContext as VorhabensartQuestion).Answer = e.AddedItems[0].ToString();
        }
    }
}
