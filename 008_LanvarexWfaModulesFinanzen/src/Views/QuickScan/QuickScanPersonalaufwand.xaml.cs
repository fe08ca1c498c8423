/*
 * Code-behind for a WPF user control whose DataGrid, Personalaufwand, edits the rows of a
 * DataTable. The add button appends a blank row to the table held in its Tag. The remove button
 * and the Delete key on a row header both go through DeleteRow, which asks for confirmation,
 * removes the row and moves focus. Cell event handlers pick the ComboBox or TextBox inside an
 * editable cell by the column's header text, select a cell or row on mouse down, and commit each
 * cell edit as a whole row edit. The logging and dialog services come from ServiceLocator.Current,
 * so a locator must be set up before the control is used.
 */
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan
{
    /// <summary>
    /// Interaction logic for QuickScanPersonalaufwand.xaml
    /// </summary>
    public partial class QuickScanPersonalaufwand : UserControl
    {
        #region Private Attributes

        /// <summary>
        /// Cache for ClassTypeName, filled on first read from GetType(), which returns the runtime
        /// type, so a subclass logs under its own name.
        /// </summary>
        string classTypeName;

        /// <summary>
        /// Backing field for LogService; it stays null until the property is first read.
        /// </summary>
        Lanvarex.Wfa.LogService.LogService logService;

        #endregion

        #region Constructors

        protected string ClassTypeName
        {
            get
            {
                if (String.IsNullOrEmpty(this.classTypeName))
                {
                    this.classTypeName = this.GetType().Name;
                }

                return this.classTypeName;
            }
        }

        protected Lanvarex.Wfa.LogService.LogService LogService
        {
            get
            {
                if (this.logService == null)
                {
                    // Resolved on first use and then reused for every later log call from this
                    // control.
                    this.logService = ServiceLocator.Current.GetInstance<Lanvarex.Wfa.LogService.LogService>();
                }

                return this.logService;
            }
        }

        public QuickScanPersonalaufwand()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            // The method name is read by reflection at run time, so the log entry follows the
            // handler's actual name.
            LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            Button btn = sender as Button;
            // The button's Tag must hold the DataTable; with anything else the cast yields null
            // and the following Add fails.
            DataTable dtParent = btn.Tag as DataTable;
            dtParent.Rows.Add(dtParent.NewRow());
            // AcceptChanges marks the new blank row as Unchanged, so the table keeps no pending
            // Added state for it.
            dtParent.AcceptChanges();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            Button btn = sender as Button;
            // Here the Tag is expected to hold the row's own DataRowView, not the table.
            DataRowView row = btn.Tag as DataRowView;
            this.DeleteRow(row, this.Personalaufwand);
        }

        /// <summary>
        /// Reentrancy guard: the row-level CommitEdit below raises CellEditEnding again for the
        /// same cell, and this flag stops that second call from committing once more.
        /// </summary>
        private bool isManualEditCommit = false;

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (!this.isManualEditCommit && e.EditAction == DataGridEditAction.Commit)
            {
                this.isManualEditCommit = true;
                DataGrid dataGrid = (DataGrid)sender;
                // Committing the whole row writes the cell's value into the DataRowView at once,
                // instead of waiting for the row to lose focus.
                dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                this.isManualEditCommit = false;
            }
        }

        private void DataGridCell_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            DependencyObject result;

            DataGridCell gridCell = sender as DataGridCell;

            if (gridCell != null && !gridCell.IsReadOnly)
            {
                // Dispatch uses the literal header text, so renaming a column header in the XAML
                // turns off this focus handling for that column.
                switch (gridCell.Column.Header.ToString())
                {
                    case "Verwendungsgruppe":
                        // Fokus auf ComboBox setzen
                        result = Lanvarex.Wfa.WfaModuleBase.Util.UISupport.FindFirstControlInChildren(gridCell, "ComboBox");
                        if (result != null)
                        {
                            ComboBox comboBox = (ComboBox)result;
                            comboBox.Focus();
                        }
                        break;
                    case "Durchschnittlicher Personalaufwand":
                    case "Vollbeschäftigtenäquivalente":
                        result = Lanvarex.Wfa.WfaModuleBase.Util.UISupport.FindFirstControlInChildren(gridCell, "TextBox");
                        if (result != null)
                        {
                            TextBox textBox = (TextBox)result;
                            textBox.Focus();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void DataGridCell_LostFocus(object sender, RoutedEventArgs e)
        {
            // Each cell's loss of focus pushes the grid's DataContext binding back to its source.
            this.Personalaufwand.GetBindingExpression(DataGrid.DataContextProperty).UpdateSource();
        }

        private void DataGridCell_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DataGridCell gridCell = sender as DataGridCell;

            // Unlike the keyboard handler, this one acts only on a cell that is already editing,
            // so a click inside an editing numeric cell puts the caret in its TextBox.
            if (gridCell != null && gridCell.IsEditing && !gridCell.IsReadOnly)
            {
                switch (gridCell.Column.Header.ToString())
                {
                    case "Vollbeschäftigtenäquivalente":
                    case "Durchschnittlicher Personalaufwand":
                        DependencyObject result = Lanvarex.Wfa.WfaModuleBase.Util.UISupport.FindFirstControlInChildren(gridCell, "TextBox");
                        if (result != null)
                        {
                            TextBox textBox = (TextBox)result;
                            textBox.Focus();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Select all selectable columns
        /// When the SelectionUnit is FullRow, then row is selected otherwise cell immediately before beginning Mouse Drag
        /// Selecting something here means that the mouse event is not passed on and dragging the mouse on data grid is prohibited.
        /// Thus this event is used on the DataGridCell style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridCell gridCell = sender as DataGridCell;

            // Cells that are editing or read-only keep the grid's default mouse handling.
            if (gridCell != null && !gridCell.IsEditing && !gridCell.IsReadOnly)
            {
                if (!gridCell.IsFocused)
                {
                    gridCell.Focus();
                }

                DataGrid dataGrid = UISupport.FindVisualParent<DataGrid>(gridCell);

                if (dataGrid != null)
                {
                    // The selection mode decides the target: with FullRow the enclosing
                    // DataGridRow is selected, otherwise only the clicked cell.
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!gridCell.IsSelected)
                            gridCell.IsSelected = true;
                    }
                    else
                    {
                        DataGridRow row = UISupport.FindVisualParent<DataGridRow>(gridCell);
                        if (row != null && !row.IsSelected)
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
        }

        private void Personalaufwand_LostFocus(object sender, RoutedEventArgs e)
        {
            // remove Daten highlighting before moving to other page (tab)
            this.Personalaufwand.UnselectAllCells();
        }


        private void RowHeader_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only a focused row header with a DataRowView context gets the commit-and-select
            // treatment; other sources are ignored.
            ContentControl focusedControl = e.Source as ContentControl;

            if (focusedControl != null)
            {
                DataGridRowHeader header = focusedControl as DataGridRowHeader;
                if (header != null)
                {
                    DataRowView rowView = header.DataContext as DataRowView;
                    if (rowView != null)
                    {
                        // clear selection (otherwise the grid handles the Delete key and tries to clear the cells content).
                        this.Personalaufwand.CommitEdit(DataGridEditingUnit.Row, true);
                        this.Personalaufwand.UnselectAllCells();

                        //Select current row (otherwise the grid handles the Delete key and tries to clear the cells content).
                        this.Personalaufwand.SelectedItem = rowView;
                    }
                }
            }
        }

        private void RowHeader_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Null guard before reading the key.
            if (sender == null || e == null)
            {
                return;
            }

            if (e.Key == Key.Delete)
            {
                // Delete current line on keypress response
                DataGridRowHeader header = sender as DataGridRowHeader;
                if (header != null)
                {
                    DataRowView rowView = header.DataContext as DataRowView;
                    if (rowView != null)
                    {
                        this.DeleteRow(rowView, this.Personalaufwand);
                        // The key is marked handled even when the user declines the deletion, so
                        // the grid never processes this Delete itself.
                        e.Handled = true;
                    }
                }
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Removes the row behind dataRowView from its own DataTable after a yes/no dialog. It then
        /// sets grid's current cell to the preceding row, or focuses the add button when the table
        /// is empty. The caller's grid is used only for moving focus.
        /// </summary>
        public void DeleteRow(DataRowView dataRowView, DataGrid grid)
        {
            LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            IDialogService dialogService = ServiceLocator.Current.GetInstance<IDialogService>();

            // Only a result of true removes the row; false or null leaves the table untouched.
            if (dialogService.ShowYesNoDialog(Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja") == true)
            {
                DataRow removeRow = dataRowView.Row;
                DataTable removeTable = removeRow.Table;
                // The index is taken before removal so the neighbouring row can be found
                // afterwards.
                int rowIndex = removeTable.Rows.IndexOf(removeRow);
                removeTable.Rows.RemoveAt(rowIndex);

                // move focus to next available line
                if (removeTable.Rows.Count > 0)
                {
                    // Example: with four rows, removing index 2 makes grid.Items[1] current.
                    // Removing index 0 gives Math.Max(-1, 0) = 0, which is now the former second
                    // row. The first column receives the focus.
                    grid.CurrentCell = new DataGridCellInfo(grid.Items[Math.Max(rowIndex - 1, 0)], grid.Columns[0]);
                }
                else
                {
                    // if no line available, move focus on add button
                    this.ButtonAddRow.Focus();
                }
            }
        }

        #endregion
    }
}
