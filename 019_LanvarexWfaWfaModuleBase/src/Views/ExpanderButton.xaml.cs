/*
 * Code-behind that only loads the control's XAML layout and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanvarex.Wfa.WfaModuleBase.Views
{
    /// <summary>
    /// Interaktionslogik für ExpanderButton.xaml
    /// </summary>
    public partial class ExpanderButton : UserControl
    {
        public ExpanderButton()
        {
            InitializeComponent();
        }
    }
}
