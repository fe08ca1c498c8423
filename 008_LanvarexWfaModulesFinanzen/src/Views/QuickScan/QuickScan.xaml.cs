/*
 * Shows a quick estimate dialog over three caller-owned DataTables holding staff costs, an
 * overhead share and other costs, and keeps totals of them that the Results panel binds to.
 * Column-changed and row-deleted handlers on the tables recompute each row's derived cells and
 * then resum a table through SetSummePersonalaufwand or SetSummeWeitereAufwendungen. Those setters
 * cascade into the overhead amount and the grand total, raising PropertyChanged at each step. The
 * embedded other-costs control also reports its own sum, which makes the window resum from the
 * table. OK keeps the edits in the tables, while Cancel rolls all three back with RejectChanges
 * before closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.LogService;
using System.ComponentModel;
using System.Data;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Interfaces.Services;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan
{
    /// <summary>
    /// Interaction logic for QuickScan.xaml
    /// </summary>
    public partial class QuickScan : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set while DataGrid_CellEditEnding commits the whole row, so the nested CellEditEnding
        /// that CommitEdit raises returns without committing again.
        /// </summary>
        private bool isManualEditCommit = false;

        #region Properties
        /// <summary>
        /// Staff-cost rows as the handlers read them by index: 0 a group key, 1 its listed monthly
        /// salary, 2 the salary used, 3 the quantity and 4 the row cost (salary times quantity).
        /// </summary>
        public DataTable Personalaufwand;
        /// <summary>
        /// Overhead table: column 0 holds a percentage and column 1 the amount derived from it and
        /// the staff-cost total; only row 0 is recomputed when that total changes.
        /// </summary>
        public DataTable Pbbsa;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Backing fields for the totals; the setters below write these, and the SummeAufwendungen
        /// setter reads them directly instead of through the properties.
        /// </summary>
        protected decimal summeAufwendungen = 0;
        protected decimal summePbbsa = 0;
        protected decimal summePersonalaufwand = 0;
        protected decimal summeWeitereAufwendungen = 0;

        #endregion Properties

        /// <summary>
        /// Other-cost rows; only column 0, an amount, is read and summed.
        /// </summary>
        public DataTable WeitereAufwendungen;
      
        public string CancelButtonText { get { return cancelButtonText; } }
        public string OkButtonText { get { return okButtonText; } }

        public decimal SummeAufwendungen
        {
            get { return summeAufwendungen; }
            // The assigned value is not stored: the total is rebuilt from the three backing
            // fields, so any assignment only refreshes it, e.g. 2,640 + 13,200 + 1,500 gives
            // 17,340.
            set
            {
                summeAufwendungen = summePbbsa + summePersonalaufwand + summeWeitereAufwendungen;
                RaisePropertyChanged("SummeAufwendungen");
            }
        }

        public decimal SummePbbsa
        {
            get { return summePbbsa; }
            set
            {
                summePbbsa = value;
                RaisePropertyChanged("SummePbbsa");
                SetSummeAufwendungen();
            }
        }

        public decimal SummePersonalaufwand
        {
            get {
                return summePersonalaufwand;
            }
            set
            {
                summePersonalaufwand = value;
                // The overhead amount depends on this total, so the overhead handler is replayed
                // for row 0's percentage after the field is updated, letting it read the new
                // total; with no overhead rows the null column matches nothing and no amount is
                // set.
                if (Pbbsa.Rows.Count>0)
                Pbbsa_ColumnChanged(null,new DataColumnChangeEventArgs(Pbbsa.Rows[0],Pbbsa.Columns[0],Pbbsa.Rows[0][0]));
                else
                    Pbbsa_ColumnChanged(null, new DataColumnChangeEventArgs(null, null,0));
                RaisePropertyChanged("SummePersonalaufwand");
                SetSummeAufwendungen();
            }
        }
         public decimal SummeWeitereAufwendungen
        {
            get { return summeWeitereAufwendungen; }
            set
            {
                summeWeitereAufwendungen = value;
                RaisePropertyChanged("SummeWeitereAufwendungen");
                SetSummeAufwendungen();
            }
        }

        private string cancelButtonText = Properties.Resources.Button_Cancel;
        private string okButtonText = Properties.Resources.Button_Ok;

        /// <summary>
        /// The tables are kept by reference, so every grid edit changes the caller's tables
        /// directly.
        /// </summary>
        public QuickScan(DataTable personalaufwand, DataTable pbbsa, DataTable weitereAufwendungen)
        {
            InitializeComponent();
            // data
            this.Personalaufwand = personalaufwand;
            this.Personalaufwand.ColumnChanged += Personalaufwand_ColumnChanged;
            this.Personalaufwand.RowDeleted += Personalaufwand_RowDeleted;
            Pbbsa = pbbsa;
            Pbbsa_DataGrid.DataContext = Pbbsa;
            Pbbsa.ColumnChanged += Pbbsa_ColumnChanged;
            WeitereAufwendungen  = weitereAufwendungen;
            WeitereAufwendungen.ColumnChanged += WeitereAufwendungen_ColumnChanged;
            WeitereAufwendungen.RowDeleted += WeitereAufwendungen_RowDeleted;
            QuickScanWeitereAufwendungen.DataContext = WeitereAufwendungen;
            // The control raises PropertyChanged after summing its own grid rows, and the window
            // then resums from the table itself.
            QuickScanWeitereAufwendungen.PropertyChanged += WeitereAufwendungen_PropertyChanged;
            // need to sum up for initial values
            SetSummePersonalaufwand();
            SetSummeWeitereAufwendungen();
            Results.DataContext = this;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // RejectChanges restores each table to its last accepted state, undoing edits and rows
            // marked Deleted since then, so the caller gets the tables back as they were.
            Personalaufwand.RejectChanges();
            Pbbsa.RejectChanges();
            WeitereAufwendungen.RejectChanges();
            DialogResult = false;
            Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The edits already live in the caller's tables and are not accepted here, which
            // leaves AcceptChanges or RejectChanges to the caller.
            DialogResult = true;
            Close();
        }

        private void Pbbsa_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Only a percentage change recomputes; the write to column 1 below raises this event
            // again for column 1, which this test ignores, so there is no loop.
            if (e.Column == Pbbsa.Columns[0])
            {
                decimal decimalPckValue;
                if (e.Row[0].ToString() != "" && decimal.TryParse(e.Row[0].ToString(), out decimalPckValue))
                {
                    // Example: a staff-cost total of 13,200 and 20 in column 0 give 13,200 × 0.20
                    // = 2,640 in column 1, which becomes SummePbbsa and updates the grand total. A
                    // blank or non-numeric percentage leaves the amount as it was.
                    e.Row[1] = SummePersonalaufwand * (decimal.Parse(e.Row[0].ToString()) / 100);
                    SummePbbsa = (decimal) e.Row[1];
                }
            }
        }

        private void Personalaufwand_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            decimal columnRowDecimalValue;


            if (e.Column == Personalaufwand.Columns[0])
            {
                // event handler for updating the following columns in a row
                // update the monthly glehalt column if the verwendungsgruppe is changed
                if (e.Row[0].ToString() != "")
                {
                    // Finds the group's position in VerwendungsgruppeQuickScan and takes the
                    // salary at the same position in VerwendungsgruppeQuickScanGehalt, so the two
                    // lists must stay aligned entry for entry.
                    e.Row[1] =
                        Wertebereichslisten.VerwendungsgruppeQuickScanGehalt[
                            (Wertebereichslisten.VerwendungsgruppeQuickScan.IndexOf(e.Row[0].ToString()))];

                    // update the salary column
                    e.Row[2] = e.Row[1];

                    // The write to column 2 above re-enters this handler through its column 2
                    // branch, which performs the same cost and sum update; this step repeats it
                    // with an equal result.
                    if (Decimal.TryParse(e.Row[3].ToString(), out columnRowDecimalValue))
                    {
                        // update the row aufwand
                        // = quantity * monthly salary
                        e.Row[4] = (decimal) e.Row[2]*(decimal) e.Row[3];
                        SetSummePersonalaufwand();
                    }
                }
            }

            // A direct salary edit: the row cost is recomputed only when both salary and quantity
            // parse as numbers, e.g. 4,500 and 2 give 9,000 in column 4.
            if (e.Column == Personalaufwand.Columns[2])
            {
                if (e.Row[2].ToString() != "")
                {
                    if (Decimal.TryParse(e.Row[2].ToString(), out columnRowDecimalValue))
                    {
                        if (Decimal.TryParse(e.Row[3].ToString(), out columnRowDecimalValue))
                        {
                            // update the row aufwand
                            // = quantity * monthly salary
                            e.Row[4] = (decimal) e.Row[2]*(decimal) e.Row[3];
                            SetSummePersonalaufwand();
                        }
                    }
                }
            }

            // Mirror of the salary branch: both quantity and salary must parse before column 4 and
            // the staff-cost total are updated.
            if (e.Column == Personalaufwand.Columns[3]) // quantity
            {
                if (e.Row[3].ToString() != "")
                {
                    if (Decimal.TryParse(e.Row[3].ToString(), out columnRowDecimalValue))
                    {
                        if (Decimal.TryParse(e.Row[2].ToString(), out columnRowDecimalValue))
                        {
                            // update the row aufwand
                            // = quantity * monthly salary
                            e.Row[4] = (decimal) e.Row[2]*(decimal) e.Row[3];
                            SetSummePersonalaufwand();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A row removed with Delete stays in Rows as Deleted, and reading its fields throws.
        /// SetSummePersonalaufwand skips such rows, so nothing is accepted here and
        /// RejectChanges can still restore the edits of the other rows.
        /// </summary>
        private void Personalaufwand_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            SetSummePersonalaufwand();
        }

        private void WeitereAufwendungen_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Tests column 0 of the changed row whichever column fired, and resums only when it
            // parses; clearing the amount to blank does not resum here, though the control's next
            // commit or a row deletion does.
            if (e.Row[0].ToString() != "")
            {
                decimal columnRowDecimalValue;
                if (decimal.TryParse(e.Row[0].ToString(), out columnRowDecimalValue))
                {
                    SetSummeWeitereAufwendungen();
                }
            }
        }

        private void WeitereAufwendungen_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Fires when the control publishes its own total after a committed edit; the window
            // recomputes from the table rather than copying that value.
            if (e.PropertyName == "SummeWeitereAufwendungen")
            {
                SetSummeWeitereAufwendungen();
            }
        }

        /// <summary>
        /// Same as for staff costs: the sum skips Deleted rows, so no Deleted row is read.
        /// </summary>
        private void WeitereAufwendungen_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            SetSummeWeitereAufwendungen();
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Turns a cell commit into a row commit so the DataRow receives the value at once and
            // the table's column-changed handlers update the totals while the user is still in the
            // grid.
            if (!isManualEditCommit && e.EditAction == DataGridEditAction.Commit)
            {
                isManualEditCommit = true;
                DataGrid dataGrid = (DataGrid)sender;
                dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                isManualEditCommit = false;
            }
        }

        /// <summary>
        /// if the user clicking on the cells of the first row - we want to give focus to the textbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridCell_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Moves keyboard focus into the cell's TextBox, if its template has one, so typing
            // goes straight into the editor instead of the cell.
            if ((sender as DataGridCell) is DataGridCell dataGridCell && !dataGridCell.IsReadOnly)
            {
                var dgItem = UISupport.FindFirstControlInChildren(dataGridCell, "TextBox");
                if (dgItem != null)
                {
                    var dgItemTextBox = (TextBox)dgItem;
                    dgItemTextBox.Focus();
                }
            }
        }

        private void DataGridCell_LostFocus(object sender, RoutedEventArgs e)
        {
            // Refreshes the grand total from the backing fields each time a cell loses focus.
            SetSummeAufwendungen();
        }

        // Unfortunately, a GotKeyboardFocus event doesn’t fire when you click on an element that is already focused.
        // Therefore, we should add LostKeyboardFocus event handler or add the following code to the MouseLeftButtonUp event

        private void DataGridCell_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dataGridCell = sender as DataGridCell;
            // Only an editable cell already in edit mode is handled here; a cell not yet editing
            // is handled on mouse down.
            if (dataGridCell != null && dataGridCell.IsEditing && !dataGridCell.IsReadOnly)
            {
                        var dgItem = UISupport.FindFirstControlInChildren(dataGridCell, "TextBox");
                        if (dgItem != null)
                        {
                            var dgItemTextBox = (TextBox)dgItem;
                            dgItemTextBox.Focus();
                        }
            }
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGridCell = sender as DataGridCell;
            // Runs in the tunnelling phase, before the grid handles the click: an editable cell
            // not yet in edit mode is focused, and either the cell or its whole row is selected,
            // depending on the grid's SelectionUnit.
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

        private void Data_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Only activate this if the table should be editable in the future.
            // Define the New Row with slightly different Row Header,
            // to be able to distinguish the data row and the new row.

            if ((sender as DataGrid).Name == "Pbbsa_DataGrid") return;
            // Rows bound to a DataRowView are data rows and get the remove header; any other item,
            // such as the grid's new-item placeholder, gets the add header. FindResource throws if
            // a key is not found in the resources.
            if (e.Row.Item.GetType() == typeof(DataRowView))
            {
                e.Row.Header = (FrameworkElement)FindResource("RemoveRowContentControl");
                e.Row.HeaderStyle = (Style)FindResource("RemoveRowHandlerStyle");
            }
            else
            {
                e.Row.Header = (FrameworkElement)FindResource("AddRowContentControl");
                e.Row.HeaderStyle = (Style)FindResource("AddRowHandlerStyle");
            }
        }
        private void Pbbsa_DataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clears the overhead grid's selection when it loses focus.
            Pbbsa_DataGrid.UnselectAllCells();
        }


        private void RowHeader_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var contentControl = e.Source as ContentControl;
            if (contentControl != null)
            {
                var rowHeader = contentControl.Parent as DataGridRowHeader;
                if (rowHeader != null)
                {
                    var rowAsDrv = rowHeader.DataContext as DataRowView;
                    if (rowAsDrv != null)
                    {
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
                    }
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
        #region Methods
        /// <summary>
        /// Assigns SummeAufwendungen only to run its setter, which discards the value, rebuilds the
        /// total from the backing fields and raises PropertyChanged.
        /// </summary>
        protected void SetSummeAufwendungen()
        {
            SummeAufwendungen = SummePbbsa + SummePersonalaufwand + SummePersonalaufwand;
        }
        
        /// <summary>
        /// Sums column 4 over all rows not marked Deleted, counting blank or non-numeric costs as 0. Setting the
        /// property also recomputes the overhead. For example, 9,000 and 4,200 give 13,200, and a
        /// 20 percent share then gives 2,640.
        /// </summary>
        protected void SetSummePersonalaufwand()
        {
            decimal value;

            decimal sumValue = 0;
            foreach (DataRow dr in Personalaufwand.Rows)
            {
                if (dr.RowState != DataRowState.Deleted && Decimal.TryParse(dr[4].ToString(), out value))
                    sumValue += value;
            }
            SummePersonalaufwand = sumValue;
        }

        /// <summary>
        /// Sums column 0 over the rows not marked Deleted, treating blank or non-numeric amounts as
        /// 0, e.g. 1,500, blank and 800 give 2,300; the setter then refreshes the grand total.
        /// </summary>
        protected void SetSummeWeitereAufwendungen()
        {
            decimal value;

            decimal sumValue = 0;
            foreach (DataRow dr in WeitereAufwendungen.Rows)
            {
                if (dr.RowState != DataRowState.Deleted && Decimal.TryParse(dr[0].ToString(), out value))
                    sumValue += value;
            }
            SummeWeitereAufwendungen = sumValue;
        }
        #endregion Methods
    }
}
