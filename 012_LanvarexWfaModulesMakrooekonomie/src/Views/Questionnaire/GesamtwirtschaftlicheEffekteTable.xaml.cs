/*
 * Code-behind for the GesamtwirtschaftlicheEffekteTable user control; the constructor only calls
 * InitializeComponent to build the XAML-declared layout.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for GesamtwirtschaftlicheEffekteTable.xaml
    /// </summary>
    public partial class GesamtwirtschaftlicheEffekteTable : UserControl
    {
        public GesamtwirtschaftlicheEffekteTable()
        {
            InitializeComponent();
        }
    }
}
