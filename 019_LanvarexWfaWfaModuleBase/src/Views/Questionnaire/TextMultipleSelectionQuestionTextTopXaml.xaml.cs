using System.Windows;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Core.LogService;
using Lanvarex.Wfa.Interfaces.Json;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Infrastructure.Commands;
using Lanvarex.Wfa.Interfaces.Core.Adapter.Voyager;
using System.Windows.Controls;
using Lanvarex.Wfa.Interfaces.Common;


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
            // The code-behind only loads the markup. Any behaviour of this view comes from its
            // XAML and DataContext.
            InitializeComponent();

        }

        #endregion

    }
}
