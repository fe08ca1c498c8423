/*
 * Shows the QuickScan window modally over the main window for a Schaetzung's answer. It returns
 * IsResultWesentlich only when the user confirms with OK, and null otherwise. The window is also
 * kept in the static quickScan field.
 */
using System.Windows;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views.QuickScan
{
	public static class QuickScanWrapper
	{

		public static QuickScan quickScan;
		
		public static bool? GetQuickScanResult(Schaetzung schaetzung)
		{
			bool? result = null;
			quickScan = new QuickScan(schaetzung.Answer);

			quickScan.Owner = Application.Current.MainWindow;
			var ownerSize = quickScan.Owner.RenderSize;
			var ownerLocation = new Point(quickScan.Owner.Left, quickScan.Owner.Top);

			quickScan.ShowInTaskbar = false;
			quickScan.WindowStartupLocation = WindowStartupLocation.Manual;
			quickScan.Left = ownerLocation.X + (ownerSize.Width / 2) - (quickScan.Width / 2);
			quickScan.Top = ownerLocation.Y + 200;
			quickScan.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// ShowDialog blocks until the window closes, and the OK handler sets DialogResult to
			// true.
			var dialogResult = quickScan.ShowDialog();
			if (dialogResult == true)
			{
				// Set the value of the question, only if the OK-Button hast been clicked
				result = schaetzung.Answer.IsResultWesentlich;
			}

			return result;
		}

			
	
	
	}
}
