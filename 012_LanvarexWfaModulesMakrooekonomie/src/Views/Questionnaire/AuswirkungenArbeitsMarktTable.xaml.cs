/*
 * Code-behind for the AuswirkungenArbeitsMarktTable user control; the constructor does nothing
 * beyond loading its XAML content.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for AuswirkungenArbeitsMarktTable.xaml
    /// </summary>
    public partial class AuswirkungenArbeitsMarktTable : UserControl
    {
        public AuswirkungenArbeitsMarktTable()
        {
            InitializeComponent();
        }
    }
}
