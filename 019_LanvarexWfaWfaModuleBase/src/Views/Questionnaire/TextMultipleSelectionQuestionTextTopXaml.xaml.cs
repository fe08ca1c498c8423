/*
 * Code-behind for a questionnaire view that only loads its XAML; all layout and behavior of this
 * multiple-selection question come from the markup.
 */
using System.Windows;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Services;
using System.Windows.Controls;


namespace Lanvarex.Wfa.WfaModuleBase.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for TextMultipleSelectionQuestionTextTopXaml.xaml
    /// </summary>
    public partial class TextMultipleSelectionQuestionTextTopXaml : UserControl
    {     
        //#############################
        #region Construction
        //#############################

        public TextMultipleSelectionQuestionTextTopXaml()
        {
            // Loads and connects the markup defined in the matching XAML file.
            InitializeComponent();

        }

        #endregion

    }
}
