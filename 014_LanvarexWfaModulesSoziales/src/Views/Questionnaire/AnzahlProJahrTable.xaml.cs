/*
 * Code-behind for the AnzahlProJahrTable user control; its constructor only loads its
 * markup-defined layout through InitializeComponent.
 */
namespace Lanvarex.Wfa.Modules.Soziales.Views.Questionnaire {
    using System.Windows.Controls;
    
    /// <summary>
    /// Interaktionslogik für AnzahlProJahrTable.xaml
    /// </summary>
    public partial class AnzahlProJahrTable : UserControl {
        
        public AnzahlProJahrTable() {
            this.InitializeComponent();
        }
    }
}
