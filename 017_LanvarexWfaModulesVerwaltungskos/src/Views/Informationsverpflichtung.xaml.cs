using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views
{
	/// <summary>
	/// Interaction logic for Informationsverpflichtung.xaml
	/// </summary>
	public partial class Informationsverpflichtung : UserControl
	{
		public Informationsverpflichtung()
		{
			// Only loads the XAML; the page view model reaches this control through the inherited
			// data context.
			InitializeComponent();
		} 
	}
}
