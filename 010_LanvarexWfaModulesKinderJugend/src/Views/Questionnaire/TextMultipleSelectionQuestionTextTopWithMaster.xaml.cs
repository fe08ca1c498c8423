/*
 * Holds no logic beyond loading its XAML in the constructor; layout and bindings live entirely in
 * the markup.
 */
namespace Lanvarex.Wfa.Modules.KinderJugend.Views.Questionnaire
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TextMultipleSelectionQuestionTextTopWithMaster.xaml
    /// </summary>
    public partial class TextMultipleSelectionQuestionTextTopWithMaster : UserControl
    {
        public TextMultipleSelectionQuestionTextTopWithMaster()
        {
            this.InitializeComponent();
        }
    }
}
