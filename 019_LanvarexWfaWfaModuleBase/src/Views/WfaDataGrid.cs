/*
 * DataGrid that allows a begin-edit the base grid refuses, as long as the only blocking error is a
 * row-level validation error.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Reflection;

namespace Lanvarex.Wfa.WfaModuleBase.Views
{
    public class WfaDataGrid : DataGrid
    {
        

        protected override void OnCanExecuteBeginEdit(CanExecuteRoutedEventArgs e)
        {

            Boolean hasCellValidationError = false;
            Boolean hasRowValidationError = false;

            
            // The two flags are non-public on DataGrid, so they are read by reflection; if either
            // property is not found, its flag stays false.
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            PropertyInfo hasCellValidationErrorPropertyInfo = GetType().BaseType.GetProperty("HasCellValidationError", bindingFlags);
            PropertyInfo hasRowValidationErrorPropertyInfo = GetType().BaseType.GetProperty("HasRowValidationError", bindingFlags);

            if (hasCellValidationErrorPropertyInfo != null) hasCellValidationError = (bool)hasCellValidationErrorPropertyInfo.GetValue(this, null);
            if (hasRowValidationErrorPropertyInfo != null) hasRowValidationError = (bool)hasRowValidationErrorPropertyInfo.GetValue(this, null);

            base.OnCanExecuteBeginEdit(e);

            // Example: cell error false, row error true and base CanExecute false means editing is
            // allowed; with any cell error the refusal is kept.
            if (!e.CanExecute && !hasCellValidationError && hasRowValidationError)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }
    }
}
