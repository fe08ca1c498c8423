/*
 * Code-behind for the Informationsverpflichtungen control; it only loads the XAML content and
 * holds no logic.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views
{
	/// <summary>
	/// Interaction logic for Informationsverpflichtungen.xaml
	/// </summary>
	public partial class Informationsverpflichtungen : UserControl
	{
		public Informationsverpflichtungen()
		{
			InitializeComponent();
		}
	}
}
