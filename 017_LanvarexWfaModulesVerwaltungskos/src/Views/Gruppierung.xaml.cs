using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views
{
	/// <summary>
	/// Interaction logic for Gruppierung.xaml
	/// </summary>
	public partial class Gruppierung : UserControl
	{
		public Gruppierung()
		{
			// Only loads the XAML; the data context comes from the hosting template, since the
			// constructor sets none.
			InitializeComponent();
		} 
	}
}
