/*
 * Code-behind for the AuswirkungenBeschaeftigungTable user control; its constructor only calls
 * InitializeComponent to build the XAML-declared content.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for AuswirkungenBeschaeftigungTable.xaml
    /// </summary>
    public partial class AuswirkungenBeschaeftigungTable : UserControl
    {
        public AuswirkungenBeschaeftigungTable()
        {
            InitializeComponent();
        }
    }
}
