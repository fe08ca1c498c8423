/*
 * Process-wide settings held in public static fields: a shared brush for read-only data grid cells
 * and two numeric constants.
 */
using System.Windows.Media;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    public static class ConstantValues
    {
        public static SolidColorBrush ReadonlyDataGridCellBackgroundBrush = new SolidColorBrush(Color.FromRgb(238, 238, 238));

        public static int Valorisierungsbasisjahr = 2020;
        public static double Valorisierungsfaktor = 1.02;
    }
}
