/*
 * Code-behind for the AnzahlBegruendungTable user control; its constructor only loads the content
 * defined in markup through InitializeComponent.
 */
namespace Lanvarex.Wfa.Modules.Soziales.Views.Questionnaire {
    using System.Windows.Controls;
    
    /// <summary>
    /// Interaktionslogik für AnzahlBegruendungTable.xaml
    /// </summary>
    public partial class AnzahlBegruendungTable : UserControl {
        
        public AnzahlBegruendungTable() {
            this.InitializeComponent();
        }
    }
}
