using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views
{
	/// <summary>
	/// Interaction logic for Vorblatt.xaml
	/// </summary>
	public partial class Vorblatt : UserControl
	{
		public Vorblatt()
		{
			InitializeComponent();
		}
	}
}
