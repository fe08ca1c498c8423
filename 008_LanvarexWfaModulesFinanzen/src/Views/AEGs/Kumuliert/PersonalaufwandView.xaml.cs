/*
 * Code-behind for a WPF user control whose DataGrid edits the rows of a DataTable taken from a
 * Personalaufwand data context. When the data context changes, it stores the index of the
 * explanation column. Focusing the cell at display index 4 opens a popup: its text box is filled
 * from that column when the popup opens and written back when it closes, and focus then moves in
 * the direction the Tab handler stored. Other handlers send keyboard focus and clicks to the combo
 * boxes and text boxes inside cells, push edits back through the grid's DataContext binding, and
 * add or delete rows, with deletion confirmed through the dialog service.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Views.AEGs.Kumuliert
{
    using System;
    using System.Data;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using Lanvarex.Wfa.Interfaces.Services;
    using Lanvarex.Wfa.LogService;
    using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
    using Lanvarex.Wfa.Modules.Finanzen.Util;
    using Lanvarex.Wfa.WfaModuleBase.Util;
    using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
    using Microsoft.Practices.ServiceLocation;

    /// <summary>
    /// Interaktionslogik für PersonalaufwandView.xaml
    /// </summary>
    public partial class PersonalaufwandView : UserControl
    {
        /// <summary>
        /// Filled on the first read of ClassTypeName and passed as the class label to every log
        /// message here.
        /// </summary>
        private string classTypeName;

        /// <summary>
        /// Stays null until the LogService property first resolves it from the service locator.
        /// </summary>
        private LogService logService;

        /// <summary>
        /// Set in UserControl_DataContextChanged and used by the popup's Opened and Closed handlers
        /// to read and write the explanation column. It stays 0 until a Personalaufwand context
        /// arrives, and becomes -1 if that column is not found.
        /// </summary>
        private int columnIndexErlaeuterungInSourceDataTable;

        /// <summary>
        /// Set only when Tab is pressed inside the popup; closing by Escape or by clicking outside
        /// reuses whatever value was stored last.
        /// </summary>
        private FocusNavigationDirection direction;

        /// <summary>
        /// Guard for DataGrid_CellEditEnding, true only while that handler's own row commit is
        /// running.
        /// </summary>
        private bool isManualEditCommit;

        protected string ClassTypeName
        {
            get
            {
                if (String.IsNullOrEmpty(classTypeName))
                {
                    // GetType returns the runtime type, so a derived control would log its own
                    // name.
                    classTypeName = GetType().Name;
                }

                return classTypeName;
            }
        }

        protected LogService LogService
        {
            get
            {
                if (logService == null)
                {
                    logService = ServiceLocator.Current.GetInstance<LogService>();
                }
                return logService;
            }
        }

        public PersonalaufwandView()
        {
            InitializeComponent();
        }

        private void DataGridCell_GotFocus(object sender, RoutedEventArgs e)
        {
            DataGridCell dataGridCell = sender as DataGridCell;

            // Display index follows the on-screen column order, so reordering columns changes
            // which column opens the popup.
            if (dataGridCell.Column.DisplayIndex == 4)
            {
                PopupCellGotFocus.PlacementTarget = dataGridCell;
                PopupCellGotFocus.VerticalOffset = -24;
                // With StaysOpen false, a click outside closes the popup, which raises Closed and
                // so saves the text.
                PopupCellGotFocus.StaysOpen = false;
                // The popup's Opened and Closed handlers only receive the popup as sender, so the
                // cell travels in Tag.
                PopupCellGotFocus.Tag = dataGridCell;
                // The popup is at least 300 wide: a 180-wide column gives 300, a 420-wide column
                // gives 420.
                PopupCellGotFocus.Width = Math.Max(dataGridCell.Column.ActualWidth, 300);
                PopupCellGotFocus.IsOpen = true;
            }
        }

        private void PopupCellGotFocus_Closed(object sender, EventArgs e)
        {
            var popup = sender as Popup;
            DataGridCell dataGridCell = popup.Tag as DataGridCell;
            // The cell's ContentPresenter holds the row's DataRowView as its Content.
            DataRowView o = (dataGridCell.Content as ContentPresenter).Content as DataRowView;
            var popupTextBox = popup.FindName("PopupTextBox") as TextBox;
            if (popupTextBox != null)
            {
                // Writes straight into the row by column index, bypassing the cell's own binding.
                // Any close, Escape included, stores the text.
                o.Row[columnIndexErlaeuterungInSourceDataTable] = popupTextBox.Text;
                // Pushes the grid's DataContext binding back to its source so the changed table
                // reaches the bound model.
                TheDataGrid.GetBindingExpression(DataContextProperty).UpdateSource();
                // Leaves the edited cell toward its neighbour, as a Tab would have done without
                // the popup.
                dataGridCell.MoveFocus(new TraversalRequest(direction));
            }
        }

        private void PopupCellGotFocus_Opened(object sender, EventArgs e)
        {
            var popup = sender as Popup;
            DataGridCell dataGridCell = popup.Tag as DataGridCell;
            DataRowView o = (dataGridCell.Content as ContentPresenter).Content as DataRowView;
            var popupTextBox = popup.FindName("PopupTextBox") as TextBox;
            if (popupTextBox != null)
            {
                // DBNull.ToString gives an empty string, so a new row shows an empty text box.
                popupTextBox.Text = o.Row[columnIndexErlaeuterungInSourceDataTable].ToString();
                // Moves keyboard focus into the popup so typing goes there instead of into the
                // grid.
                popupTextBox.Focus();
            }
        }

        private void PopupCellGotFocus_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                var popup = sender as Popup;
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    direction = FocusNavigationDirection.Previous;
                }
                else
                {
                    direction = FocusNavigationDirection.Next;
                }

                // Closing raises Closed, which saves and moves focus. Marking the key handled
                // stops the default Tab navigation inside the popup.
                popup.IsOpen = false;
                e.Handled = true;
            }


            // Escape closes without changing the stored direction; the text is still written back
            // by the Closed handler.
            if (e.Key == Key.Escape)
            {
                var popup = sender as Popup;
                popup.IsOpen = false;
                e.Handled = true;
            }
        }

        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            Button button = sender as Button;
            // The button's Tag must hold the DataTable itself.
            DataTable data = button.Tag as DataTable;

            data.Rows.Add(data.NewRow());
            // AcceptChanges marks every row Unchanged, so neither the new row nor earlier edits
            // keep an Added or Modified state.
            data.AcceptChanges();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            Button button = sender as Button;
            // The button's Tag holds the row view of the row to delete; the confirmation happens
            // in DeleteRow.
            DataRowView dataRowView = button.Tag as DataRowView;

            DeleteRow(dataRowView, TheDataGrid);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                // Selecting this special entry acts as a command to create a new group rather than
                // as a value.
                if (e.AddedItems[0].ToString() == Wertebereichslisten.VerwendungsgruppeSpecialString)
                {
                    var dialog = new NeueVerwendungsgruppeDialog();
                    dialog.Owner = Application.Current.MainWindow;
                    var windowSize = dialog.Owner.RenderSize;
                    var windowLocation = new Point(dialog.Owner.Left, dialog.Owner.Top);

                    dialog.ShowInTaskbar = false;

                    dialog.WindowStartupLocation = WindowStartupLocation.Manual;
                    // Centres the dialog horizontally on the main window, 200 below its top edge:
                    // Left 100, width 1200 and dialog width 400 give 100 + 600 - 200 = 500.
                    dialog.Left = windowLocation.X + (windowSize.Width / 2) - (dialog.Width / 2);
                    dialog.Top = windowLocation.Y + 200;

                    bool added = false;
                    // ShowDialog returns a nullable bool, and only true counts as confirmed.
                    if (dialog.ShowDialog() == true)
                    {
                        var bezeichnung = dialog.Bezeichnung;
                        var gehalt = dialog.Gehalt;
                        var leistungsstunden = dialog.Leistungsstunden;
                        // A group is added only with a non-empty name and non-zero salary and
                        // hours; anything else is handled like a cancel.
                        if ((bezeichnung != null)
                            && (bezeichnung != "")
                            && (gehalt != 0)
                            && (leistungsstunden != 0))
                        {
                            Wertebereichslisten.AddVerwendungsgruppe(bezeichnung, gehalt, leistungsstunden);
                            added = true;

                            // Rebinds ItemsSource to VerwendungsgruppeCopy so this combo box lists
                            // the newly added group.
                            Binding binding = new Binding();
                            binding.Source = Wertebereichslisten.VerwendungsgruppeCopy;
                            ComboBox comboBox = e.Source as ComboBox;
                            comboBox.SetBinding(ItemsControl.ItemsSourceProperty, binding);
                            
                            // Feeds a synthetic Up key-down through the input manager, processed
                            // like a real key press on the primary keyboard's active source.
                            KeyEventArgs e2 = new KeyEventArgs(
                                Keyboard.PrimaryDevice,
                                Keyboard.PrimaryDevice.ActiveSource,
                                  0,
                                  Key.Up);
                            e2.RoutedEvent = Keyboard.KeyDownEvent;
                            InputManager.Current.ProcessInput(e2);
                        }
                    }

                    if (!added)
                    {
                        // Without a new group the previous selection is restored.
                        var previous = (e.RemovedItems != null && e.RemovedItems.Count > 0) ? e.RemovedItems[0] : null;
                        var sourceComboBox = e.Source as ComboBox;
                        if (sourceComboBox != null)
                        {
                            // Deferred through the dispatcher so the reset runs after this
                            // selection change has finished rather than inside it. If nothing was
                            // removed, previous is null and the selection is cleared.
                            Dispatcher.BeginInvoke(new Action(() => sourceComboBox.SelectedItem = previous));
                        }
                    }
                } 
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // Any other context type leaves the stored column index unchanged.
                var data = e.NewValue as Personalaufwand;
                if(data!=null)
                {
                    // The column is found by its name from the resources, and IndexOf gives -1 if
                    // no such column exists.
                    columnIndexErlaeuterungInSourceDataTable = data.PersonalaufwandDataTable.Columns.IndexOf(Properties.Resources.Erlaeuterung);
                }
            }
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // A cell commit alone leaves the row in edit mode, so the whole row is committed at
            // once. Committing the row ends the cell edit again and raises this event a second
            // time, which the flag turns into a no-op. Cancel actions pass through untouched.
            if (!this.isManualEditCommit && e.EditAction == DataGridEditAction.Commit)
            {
                this.isManualEditCommit = true;
                DataGrid grid = (DataGrid)sender;
                grid.CommitEdit(DataGridEditingUnit.Row, true);
                this.isManualEditCommit = false;
            }
        }

        private void DataGridCell_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var dataGridCell = sender as DataGridCell;
            if(dataGridCell!=null && !dataGridCell.IsReadOnly )
            {
                // Dispatch uses the exact header text; columns with other headers keep the grid's
                // default focus behaviour.
                switch(dataGridCell.Column.Header.ToString())
                {
                    case "Körperschaft":
                    case "Verwendungsgruppe":
                        {
                            // Searches the cell's children by the control type name and returns
                            // the first match, or null.
                            var comboBox = UISupport.FindFirstControlInChildren(dataGridCell, "ComboBox");
                            if (comboBox != null)
                            {
                                ComboBox cb = (ComboBox)comboBox;
                                cb.Focus();
                            }
                        }
                        break;
                    case "Vollbeschäftigtenäquivalente":
                    case "Prozentsatz":
                        {
                            var textbox = UISupport.FindFirstControlInChildren(dataGridCell, "TextBox");
                            if (textbox != null)
                            {
                                TextBox tb = (TextBox)textbox;
                                tb.Focus();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
       
        private void DataGridCell_LostFocus(object sender, RoutedEventArgs e)
        {
            // Every cell that loses focus pushes the grid's DataContext binding back to its
            // source.
            TheDataGrid.GetBindingExpression(DataContextProperty).UpdateSource();
        }

        /// <summary>
        /// Handles MouseLeftButtonUp event of DataGridCells inside DataGrid.
        /// </summary>
        /// <param name="sender">DataGridCell</param>
        /// <param name="e"></param>
        private void DataGridCell_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DataGridCell dataGridCell = sender as DataGridCell;
            // Is the event source a DataGridCell
            if (dataGridCell != null && dataGridCell.IsEditing&& !dataGridCell.IsReadOnly)  // If the cell is in edit mode,
            {
                //Textboxen sollten gleich den Content markiert bekommen.
                if (dataGridCell.Column.Header.ToString() == "Vollbeschäftigtenäquivalente"
                    || dataGridCell.Column.Header.ToString() == "Prozentsatz")
                {
                    // Only applies to a cell already in edit mode whose header names one of the
                    // two text columns.
                    var textbox = UISupport.FindFirstControlInChildren(dataGridCell, "TextBox");
                    if (textbox != null)
                    {
                        TextBox tb = (TextBox)textbox;
                        tb.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Handles PreviewMouseLeftButtonDown event of DataGridCells inside DataGrid.
        /// </summary>
        /// <param name="sender">DataGridCell</param>
        /// <param name="e"></param>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridCell dataGridCell = sender as DataGridCell;
            if (dataGridCell != null && !dataGridCell.IsEditing&& !dataGridCell.IsReadOnly)
            {
                // Clicks on the column headed "Erläuterung" get no focus or selection here and
                // keep the grid's default handling.
                if(dataGridCell.Column.Header.ToString()=="Erläuterung")
                {
                    return;
                }
                if(!dataGridCell.IsFocused)
                {
                    // Focusing the cell before selecting lets the following selection act on the
                    // clicked cell.
                    dataGridCell.Focus();
                }

                // With FullRow the row is selected; every other SelectionUnit, CellOrRowHeader
                // included, selects just the cell.
                if (UISupport.FindVisualParent<DataGrid>(dataGridCell) is DataGrid dataGrid)
                {
                    // If the selection unit of the grid is set to FullRow
                    if (dataGrid.SelectionUnit == DataGridSelectionUnit.FullRow)
                    {
                        // Select the DataGridRow
                        if (UISupport.FindVisualParent<DataGridRow>(dataGridCell) is DataGridRow dataGridRow)
                        {
                            if (!dataGridRow.IsSelected)
                            {
                                dataGridRow.IsSelected = true;
                            }
                        }
                    }
                    // If the selection unit of the grid is set to Cell
                    else
                    {
                        // Select the DataGridCell
                        if (!dataGridCell.IsSelected) dataGridCell.IsSelected = true;
                    }
                }
            }
        }

        private void TheDataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            // Dafür sorgen, dass der Focus richtig angezeigt wird.
            TheDataGrid.UnselectAllCells();
        }

        private void RowHeader_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

            if (e.Source is ContentControl source)
            {
                if (source is DataGridRowHeader rowHeader)
                {
                    if (rowHeader.DataContext is DataRowView dataRowView)
                    {
                        // Commits any pending row edit before selection jumps to the header's row.
                        TheDataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                        TheDataGrid.UnselectAllCells();
                        TheDataGrid.SelectedItem = dataRowView;
                    }
                }
            }
        }

        private void RowHeader_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Both arguments are checked because the method can also be called directly.
            if (sender == null
                || e == null)
            {
                return;
            }
            if (e.Key == Key.Delete)
            {
                if (sender is DataGridRowHeader rowHeader)
                {
                    if (rowHeader.DataContext is DataRowView dataRowView)
                    {
                        DeleteRow(dataRowView, TheDataGrid);

                        // Handled is set whatever the dialog answer, so the grid's built-in delete
                        // never runs for this key on a row header.
                        e.Handled = true;
                    }
                }
            }
        }

        public void DeleteRow(DataRowView dataRowView, DataGrid grid)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            var dialogService = ServiceLocator.Current.GetInstance<IDialogService>();

            // The row is removed only when the dialog service returns true.
            if (dialogService.ShowYesNoDialog(Properties.Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                var dataRow = dataRowView.Row;
                var dataTable = dataRow.Table;
                int deletedRowIndex = dataTable.Rows.IndexOf(dataRow);
                // RemoveAt takes the row out of the table entirely, so no row in the Deleted state
                // is left behind.
                dataTable.Rows.RemoveAt(deletedRowIndex);

                if (dataTable.Rows.Count > 0)
                {
                    // The table index is reused as the grid item index to land on the row above,
                    // first column. Deleting index 3 lands on index 2, and deleting index 0 lands
                    // on the new first row.
                    grid.CurrentCell = new DataGridCellInfo(grid.Items[Math.Max(deletedRowIndex - 1, 0)], grid.Columns[0]);
                }
                else
                {
                    // With an empty table there is no cell to focus, so the add button receives
                    // focus.
                    ButtonAddRow.Focus();
                }
            }
        }
    }
}
