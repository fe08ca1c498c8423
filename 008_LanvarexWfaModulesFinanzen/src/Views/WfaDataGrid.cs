using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;

namespace Lanvarex.Wfa.Modules.Finanzen.Views
{
    /// <summary>
    /// Subklasse des WPF DataGrids, die zugelässt, dass bei einem ungültigen Eintrag trotzdem die Zeile ausgewählt wird.
    /// Originalverhalten: Datagrid läßt beim Editieren einer Zelle keinen Zeilenwechsel zu (weitläufig in der Doku so beschrieben)
    /// </summary>
    public class WfaDataGrid : DataGrid
    {
        /// <summary>
        /// Zulassen, das auch bei ungültigen Werten der Zeilenwechsel möglich ist.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCanExecuteBeginEdit(CanExecuteRoutedEventArgs e)
        {
            // Both stay false when a lookup fails, so the standard decision of the base class
            // applies unchanged.
            bool hasCellValidationError = false;
            bool hasRowValidationError = false;

            // jetzt benötigen wir die Properties des DataGrids in der DataGrid Klasse, 
            // die von uns verwendete Klasse ist die Vaterklasse
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance |
                BindingFlags.FlattenHierarchy;

            // The flags are non-public, so these properties are looked up on the WPF DataGrid
            // itself. BaseType is used because GetType returns WfaDataGrid. If they are not found,
            // the result is null and the checks below are skipped.
            PropertyInfo cellPropertyInfo = this.GetType().BaseType.GetProperty(
                "HasCellValidationError", flags);
            PropertyInfo rowPropertyInfo = this.GetType().BaseType.GetProperty(
                "HasRowValidationError", flags);

            // Both flags are read before the base call runs.
            if (cellPropertyInfo != null)
                hasCellValidationError = (bool)cellPropertyInfo.GetValue(this, null);
            if (rowPropertyInfo != null)
                hasRowValidationError = (bool)rowPropertyInfo.GetValue(this, null);

            // das Ursprüngliche einmal ausführen
            base.OnCanExecuteBeginEdit(e);

            // wenn das Bearbeiten nicht zugelassen wird und nur ein Zeilenfehler,
            // aber kein Zellenfehler vorliegt,
            // wollen wir das Bearbeiten trotzdem zulassen
            if (!e.CanExecute && !hasCellValidationError && hasRowValidationError)
            {
                // Overridden only when a row error alone blocked editing. A cell error still
                // prevents the row change.
                e.CanExecute = true;
                // Marked handled so the query stops here with CanExecute set to true.
                e.Handled = true;
            }
        }
    }
}
