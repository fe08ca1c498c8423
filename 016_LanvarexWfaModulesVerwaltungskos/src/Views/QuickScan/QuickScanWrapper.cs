/*
 * Shows the QuickScan dialog for a Schaetzung's answer near the main window. It returns the
 * answer's IsResultWesentlich only if the user confirmed with OK, otherwise null.
 */
using System.Windows;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views.QuickScan
{
    public static class QuickScanWrapper
    {
        /// <summary>
        /// Holds the most recently opened dialog; each call replaces it.
        /// </summary>
        public static QuickScan quickScan;

        public static bool? GetQuickScanResult(Schaetzung schaetzung)
        {
            bool? isResultWesentlich = null;

            quickScan = new QuickScan(schaetzung.Answer);

            quickScan.Owner = Application.Current.MainWindow;
            Size owner_size = quickScan.Owner.RenderSize;
            Point owner_point = new Point(quickScan.Owner.Left, quickScan.Owner.Top);
            quickScan.ShowInTaskbar = false;
            quickScan.WindowStartupLocation = WindowStartupLocation.Manual;
            // Horizontally centres on the owner: an owner at Left 100 with width 1200 and a
            // 400-wide dialog gives 100 + 600 - 200 = 500.
            quickScan.Left = owner_point.X + (owner_size.Width / 2) - (quickScan.Width / 2);
            quickScan.Top = owner_point.Y + 200;
            quickScan.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? dialogResult = quickScan.ShowDialog();

            if(dialogResult == true)
            {
                isResultWesentlich = schaetzung.Answer.IsResultWesentlich;
            }

            return isResultWesentlich;
        }
    }
}
