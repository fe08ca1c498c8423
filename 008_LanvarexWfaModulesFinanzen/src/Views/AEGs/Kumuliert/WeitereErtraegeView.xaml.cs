/*
 * Code-behind for the editable grid of further income rows, which are DataRowViews of a DataTable.
 * Add and delete buttons pass the table or the row through their Tag. DeleteRow, reached from a
 * button or from the Delete key on a row header, confirms with the user, removes the row and moves
 * the current cell. Cell handlers move focus into editors and commit each cell edit to its row at
 * once, with isManualEditCommit stopping the re-entrant call. The logger and type name are looked
 * up once and cached.
 */
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Kumuliert;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.AEGs.Kumuliert
{
    /// <summary>
    /// Interaction logic for WeitereErtraegeView.xaml
    /// </summary>
    public partial class WeitereErtraegeView : UserControl
    {
        string classTypeName;

        /// <summary>
        /// Filled from GetType().Name on first read and then reused as the class label in log
        /// entries.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (string.IsNullOrEmpty(this.classTypeName))
                {
                    this.classTypeName = this.GetType().Name;
                }
                return this.classTypeName;
            }
        }

        private LogService.LogService logService;

        /// <summary>
        /// Looked up through ServiceLocator.Current the first time it is needed, which requires the
        /// locator to be set up before a logged handler fires.
        /// </summary>
        protected LogService.LogService LogService
        {
            get
            {
                if (this.logService == null)
                {
                    this.logService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<LogService.LogService>();
                }
                return this.logService;
            }
        }

        public WeitereErtraegeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tag must be the DataTable. NewRow is appended last, and AcceptChanges resets every row's
        /// state to Unchanged, so neither the new row nor earlier edits still count as changes.
        /// </summary>
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);
            var button = sender as Button;
            System.Data.DataTable dataTable = button.Tag as System.Data.DataTable;
            dataTable.Rows.Add(dataTable.NewRow());
            dataTable.AcceptChanges();
        }

        /// <summary>
        /// Tag carries the DataRowView of this button's row, which DeleteRow then removes after
        /// confirmation.
        /// </summary>
        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            var button = sender as Button;
            System.Data.DataRowView dataRowView = button.Tag as System.Data.DataRowView;
            DeleteRow(dataRowView, TheDataGrid);
        }

        /// <summary>
        /// Set only while CommitEdit runs, because the row commit raises CellEditEnding again and
        /// the handler would otherwise recurse.
        /// </summary>
        bool isManualEditCommit = false;

        /// <summary>
        /// A cell commit immediately commits the whole row, so the DataTable sees the value without
        /// the user leaving the row first.
        /// </summary>
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (!isManualEditCommit && e.EditAction == DataGridEditAction.Commit)
            {
                isManualEditCommit = true;
                var dataGrid = (DataGrid)sender;
                dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                isManualEditCommit = false;
            }
        }

        /// <summary>
        /// Chooses the editor by matching header text: Körperschaft gets its ComboBox, and
        /// Bezeichnung and Gesamtertrag get their TextBox. Any other header keeps focus on the
        /// cell.
        /// </summary>
        private void DataGridCell_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var cell = sender as DataGridCell;
            if (cell != null && !cell.IsReadOnly)
            {
                string headerString = cell.Column.Header.ToString();
                switch (headerString)
                {
                    case "Körperschaft":
                        {
                            var foundComboBox = cell.FindFirstControlInChildren("ComboBox");
                            if (foundComboBox != null)
                            {
                                var theComboBox = (ComboBox)foundComboBox;
                                theComboBox.Focus();
                            }
                        }
                        break;
                    case "Bezeichnung":
                    case "Gesamtertrag":
                        {
                            var foundTextBox = cell.FindFirstControlInChildren("TextBox");
                            if (foundTextBox != null)
                            {
                                var theTextBox = (TextBox)foundTextBox;
                                theTextBox.Focus();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Updates the source of the grid's DataContext binding; without a binding on DataContext
        /// the expression is null and this throws.
        /// </summary>
        private void DataGridCell_LostFocus(object sender, RoutedEventArgs e)
        {
            TheDataGrid.GetBindingExpression(DataGrid.DataContextProperty).UpdateSource();
        }

        /// <summary>
        /// Acts only on cells already in edit mode and only on the text columns, refocusing the
        /// TextBox after the mouse release.
        /// </summary>
        private void DataGridCell_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;
            if (cell != null && cell.IsEditing && !cell.IsReadOnly)
            {
                string headerString = cell.Column.Header.ToString();
                switch (headerString)
                {
                    case "Bezeichnung":
                    case "Gesamtertrag":
                        {
                            var foundTextBox = cell.FindFirstControlInChildren("TextBox");
                            if (foundTextBox != null)
                            {
                                var theTextBox = (TextBox)foundTextBox;
                                theTextBox.Focus();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs before the grid processes the click. It makes a non-editing, writable cell focused
        /// and selected, or selects its row under FullRow selection.
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;
            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }

                DataGrid dataGrid = cell.FindVisualParent<DataGrid>();
                if (dataGrid != null)
                {
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected) cell.IsSelected = true;
                    }
                    else
                    {
                        DataGridRow row = cell.FindVisualParent<DataGridRow>();
                        if (row != null && !row.IsSelected)
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Because LostFocus bubbles, focus leaving any cell or editor inside the grid also clears
        /// the cell selection.
        /// </summary>
        private void TheDataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            TheDataGrid.UnselectAllCells();
        }

        /// <summary>
        /// The pending row edit is committed first so the typed value survives, then the header's
        /// row becomes the single selected item.
        /// </summary>
        private void RowHeader_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var contentControl = e.Source as ContentControl;
            if (contentControl != null)
            {
                var dataGridRowHeader = contentControl as System.Windows.Controls.Primitives.DataGridRowHeader;
                if (dataGridRowHeader != null)
                {
                    var dataRowView = dataGridRowHeader.DataContext as System.Data.DataRowView;
                    if (dataRowView != null)
                    {
                        TheDataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                        TheDataGrid.UnselectAllCells();
                        TheDataGrid.SelectedItem = dataRowView;
                    }
                }
            }
        }

        /// <summary>
        /// After DeleteRow the key is marked handled even when the user declines, keeping the
        /// Delete key from the grid's own handling.
        /// </summary>
        private void RowHeader_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender == null || e == null)
            {
                return;
            }
            else if (e.Key == Key.Delete)
            {
                var dataGridRowHeader = sender as System.Windows.Controls.Primitives.DataGridRowHeader;
                if (dataGridRowHeader != null)
                {
                    var dataRowView = dataGridRowHeader.DataContext as System.Data.DataRowView;
                    if (dataRowView != null)
                    {
                        DeleteRow(dataRowView, TheDataGrid);

                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A true result from the Yes/No dialog means acceptance. The row then leaves the Rows
        /// collection entirely instead of being flagged as Deleted.
        /// </summary>
        public void DeleteRow(System.Data.DataRowView dataRowView, System.Windows.Controls.DataGrid grid)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            bool deleteAccepted = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IDialogService>()
                .ShowYesNoDialog(Properties.Resources.ZeilenLoeschenBestätigen,
                    "Aktion bestätigen", "_Nein", "_Ja");

            if (deleteAccepted)
            {
                var dataRow = dataRowView.Row;                    // Remove selected row
                var table = dataRow.Table;
                var index = table.Rows.IndexOf(dataRow);
                table.Rows.RemoveAt(index);

                if (table.Rows.Count > 0)
                {
                    // Moves the current cell to the previous row: deleting index 2 lands on index
                    // 1, and deleting index 0 lands on the row that moved up to 0. This relies on
                    // grid.Items matching table order.
                    grid.CurrentCell = new DataGridCellInfo(grid.Items[Math.Max(index - 1, 0)], grid.Columns[0]);
                }
                else
                {
                    // An empty table has no cell to make current, so focus goes to the add button.
                    ButtonAddRow.Focus();
                }
            }
        }
    }
}
