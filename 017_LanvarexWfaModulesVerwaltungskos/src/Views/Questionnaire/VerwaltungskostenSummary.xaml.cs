/*
 * Code-behind for the VerwaltungskostenSummary control; its constructor only loads the
 * XAML-defined content, with no further logic.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for VerwaltungskostenSummary.xaml
    /// </summary>
    public partial class VerwaltungskostenSummary : UserControl
    {
		public VerwaltungskostenSummary()
        {
            InitializeComponent();
		}
   }
}
