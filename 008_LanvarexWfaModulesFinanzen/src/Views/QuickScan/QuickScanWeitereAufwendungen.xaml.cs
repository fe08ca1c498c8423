/*
 * Edits the other-costs table in a DataGrid and publishes the sum of its amounts through
 * SummeWeitereAufwendungen. Committing a cell commits its whole row, sums column 0 over the grid's
 * data rows and raises PropertyChanged, which a listener such as the quick-scan window uses to
 * resum. Rows are added through a button whose Tag holds the table, and removed after a yes/no
 * dialog, either from a row's remove button or by pressing Delete on its row header. Focus and
 * mouse handlers put the caret into the Gesamtaufwand column's text box and keep the clicked cell
 * or row selected.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Data;
using System.Windows.Input;
using Lanvarex.Wfa.LogService;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;
using System.Windows;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan
{
    /// <summary>
    /// Interaction logic for QuickScanWeitereAufwendungen.xaml
    /// </summary>
    public partial class QuickScanWeitereAufwendungen : UserControl,  INotifyPropertyChanged
    {
         #region Fields
         private string classTypeName;
        private LogService.LogService logService;
        /// <summary>
        /// Set during the row commit in DataGrid_CellEditEnding so the nested CellEditEnding
        /// returns at once instead of committing and summing again.
        /// </summary>
        private bool isManualEditCommit = false;

        #endregion Fields
        protected decimal summeWeitereAufwendungen = 0;
        #region properties
        /// <summary>
        /// Caches the runtime type name on first read, for use in log messages.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (String.IsNullOrEmpty(classTypeName))
                {
                    classTypeName = this.GetType().Name;
                }

                return classTypeName;
            }
        }
        /// <summary>
        /// Resolves the log service from ServiceLocator on first use and reuses that instance
        /// afterwards.
        /// </summary>
        protected LogService.LogService LogService
        {
            get
            {
                if (logService == null)
                {
                    logService = ServiceLocator.Current.GetInstance<LogService.LogService>();
                }

                return logService;
            }
        }
      
        #endregion  properties

        #region Methods
        /// <summary>
        /// The property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public decimal SummeWeitereAufwendungen
        {
            get { return summeWeitereAufwendungen; }
            set
            {
                // Only stores and announces the value; the sum itself is computed in
                // DataGrid_CellEditEnding.
                summeWeitereAufwendungen = value;
                RaisePropertyChanged("SummeWeitereAufwendungen");
            }
        }

        public QuickScanWeitereAufwendungen()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adds a new row to a table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            Button button = sender as Button;
            // The button's Tag must carry the DataTable. AcceptChanges then marks the new row and
            // every pending edit in the table as accepted, so a later RejectChanges only goes back
            // to this point.
            DataTable dt = button.Tag as DataTable;
            dt.Rows.Add(dt.NewRow());
            dt.AcceptChanges();
        }

        /// <summary>
        /// Removes a row 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            Button button = sender as Button;
            // The button's Tag carries the row's DataRowView; removal always goes through
            // DeleteRow and its confirmation.
            DataRowView drv = button.Tag as DataRowView;
            DeleteRow(drv, WeitereAufwendungen);
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (!isManualEditCommit && e.EditAction == DataGridEditAction.Commit)
            {
                isManualEditCommit = true;
                DataGrid dataGrid = (DataGrid)sender;
                dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                isManualEditCommit = false;

                // Sums column 0 over the grid's items that are DataRowViews, which skips the
                // new-item placeholder, and counts blank or non-numeric amounts as 0, e.g. 1,200,
                // blank and 300 give 1,500.
                decimal parsedDecimal, sumValue = 0;
                DataRowView drv;
                DataRow dr;
                foreach (var item in WeitereAufwendungen.Items) // use Items instead of Rows for the count
                {

                    if (item.GetType() == typeof (DataRowView))
                    {
                        drv = item as DataRowView;
                        dr = drv.Row;
                        if (Decimal.TryParse(dr[0].ToString(), out parsedDecimal))
                            sumValue += parsedDecimal;
                    }
                }
                SummeWeitereAufwendungen = sumValue;
            }
        }

        /// <summary>
        /// if the user clicking on the cells of the first row - we want to give focus to the textbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridCell_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if ((sender as DataGridCell) is DataGridCell dataGridCell && !dataGridCell.IsReadOnly)
            {
                // Only the Gesamtaufwand column gets its TextBox focused; other editable columns
                // keep the grid's default focus handling.
                switch (dataGridCell.Column.Header.ToString())
                {
                    case "Gesamtaufwand":
                        var dgItem = UISupport.FindFirstControlInChildren(dataGridCell, "TextBox");
                        if (dgItem != null)
                        {
                            var dgItemTextBox = (TextBox)dgItem;
                            dgItemTextBox.Focus();
                        }
                        break;
                }
            }
        }

        private void DataGridCell_LostFocus(object sender, RoutedEventArgs e)
        {
            // Pushes the grid's DataContext binding back to its source; GetBindingExpression
            // returns null unless DataContext is set by a binding, and this call then throws.
            WeitereAufwendungen.GetBindingExpression(FrameworkElement.DataContextProperty).UpdateSource();
        }

        private void DataGridCell_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dataGridCell = sender as DataGridCell;
            if (dataGridCell != null && dataGridCell.IsEditing && !dataGridCell.IsReadOnly)
            {
                // Same restriction as on keyboard focus: only a Gesamtaufwand cell already in edit
                // mode moves focus into its TextBox.
                if (dataGridCell.Column.Header.ToString() == "Gesamtaufwand")
                {
                    var dgItem = UISupport.FindFirstControlInChildren(dataGridCell, "TextBox");
                    if (dgItem != null)
                    {
                        var dgItemTextBox = (TextBox)dgItem;
                        dgItemTextBox.Focus();
                    }
                }
            }
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGridCell = sender as DataGridCell;
            // An editable cell not yet in edit mode is focused, and either the cell or its whole
            // row is selected, depending on the grid's SelectionUnit.
            if (dataGridCell != null && !dataGridCell.IsEditing && !dataGridCell.IsReadOnly)
            {
                if (!dataGridCell.IsFocused)
                {
                    dataGridCell.Focus();
                }

                var dataGrid = UISupport.FindVisualParent<DataGrid>(dataGridCell);
                if (dataGrid != null)
                {
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!dataGridCell.IsSelected)
                            dataGridCell.IsSelected = true;
                    }
                    else
                    {
                        var dataGridRow = UISupport.FindVisualParent<DataGridRow>(dataGridCell);
                        if (dataGridRow != null && !dataGridRow.IsSelected)
                        {
                            dataGridRow.IsSelected = true;
                        }
                    }
                }
            }
        }

        private void WeitereAufwendungen_LostFocus(object sender, RoutedEventArgs e)
        {
            WeitereAufwendungen.UnselectAllCells();
        }

        private void RowHeader_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var contentControl = e.Source as ContentControl;
            if (contentControl != null)
            {
                var rowHeader = contentControl as DataGridRowHeader;
                if (rowHeader != null)
                {
                    var rowAsDrv = rowHeader.DataContext as DataRowView;
                    if (rowAsDrv != null)
                    {
                        // the datarow is in edit mode, clear the selected items and add back only the edited row,
                        // else we cannot enforce that the grid commit the edit to the underlying datasource.
                        WeitereAufwendungen.CommitEdit(DataGridEditingUnit.Row, true);
                        WeitereAufwendungen.GetBindingExpression(FrameworkElement.DataContextProperty).UpdateSource();
                        WeitereAufwendungen.UnselectAllCells();
                        WeitereAufwendungen.SelectedItem = rowAsDrv;
                    }
                }
            }
        }

        private void RowHeader_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender == null || e == null)
                return;

            if (e.Key == Key.Delete)
            {
                var rowHeader = sender as DataGridRowHeader;
                if (rowHeader != null)
                {
                    var rowAsDrv = rowHeader.DataContext as DataRowView;
                    if (rowAsDrv != null)
                    {
                        DeleteRow(rowAsDrv, WeitereAufwendungen);
                        // Marks the key as handled so the grid does not also act on Delete after
                        // the dialog.
                        e.Handled = true;
                    }
                }
            }
        }

        public  void DeleteRow(DataRowView dataRowView, DataGrid grid)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            // Dialog
            var dialogService = ServiceLocator.Current.GetInstance<IDialogService>();

            // The row is removed only when the dialog call returns true; the title and button
            // labels are fixed text passed in here.
            if (dialogService.ShowYesNoDialog(Properties.Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                // - delete the contents and the row
                DataRow dr = dataRowView.Row;
                DataTable dt = dr.Table;
                int rowIndex = dt.Rows.IndexOf(dr);
                // RemoveAt takes the row out of the table, the same as Delete followed by
                // AcceptChanges for that row, so RejectChanges cannot bring it back; the table's
                // RowDeleted event fires during the removal.
                dt.Rows.RemoveAt(rowIndex);

                if (dt.Rows.Count > 0)
                {
                    // Moves the current cell to the row above the removed one, or to the first
                    // row: removing index 3 makes index 2 current, and removing index 0 keeps
                    // index 0.
                    grid.CurrentCell = new DataGridCellInfo(grid.Items[Math.Max(rowIndex - 1, 0)],
                        grid.Columns[0]);
                }
                else
                {
                    // set focus to the add button
                    ButtonAddRow.Focus();
                }
            }
        }

        /// <summary>
        /// Raises the property changed event
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Methods
    }
}
