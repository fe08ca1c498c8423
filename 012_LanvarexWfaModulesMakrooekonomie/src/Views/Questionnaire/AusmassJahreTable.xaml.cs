/*
 * Code-behind for the AusmassJahreTable user control, whose constructor only loads the content
 * declared in XAML.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for AusmassJahreTable.xaml
    /// </summary>
    public partial class AusmassJahreTable : UserControl
    {
        public AusmassJahreTable()
        {
            InitializeComponent();
        }
    }
}
