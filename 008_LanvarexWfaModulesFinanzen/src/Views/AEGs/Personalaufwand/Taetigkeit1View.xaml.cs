/*
 * Code-behind for a WPF user control that edits the rows of a DataTable in a DataGrid. The cell at
 * display position 8 is edited through a popup text box: focusing the cell opens the popup, Opened
 * copies in the row's value at the column index found in DataContextChanged, and Tab or Escape
 * closes it. Closed then writes the text back, pushes the grid's DataContext binding to its source
 * and moves focus in the direction the key handler stored. Other handlers steer clicks and
 * keyboard focus into the cell's combo box or text box, commit row edits, and add or delete rows
 * after a yes/no confirmation. Picking a special combo entry opens a dialog that adds a new group,
 * or restores the previous selection.
 */
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.AEGs.Personalaufwand
{
    /// <summary>
    /// Interaction logic for Taetigkeit1View.xaml
    /// </summary>
    public partial class Taetigkeit1View : UserControl
    {
        #region fields
        /// <summary>
        /// Filled on first read of ClassTypeName and reused for every log call.
        /// </summary>
        private string classTypeName;
        /// <summary>
        /// Written by the popup's key handler just before it closes the popup, and read in Closed.
        /// Until a Tab press sets it, it holds the enum's default value, Next.
        /// </summary>
        private FocusNavigationDirection direction;
        /// <summary>
        /// Resolved on first use through ServiceLocator.Current, which must be set up before any
        /// handler that logs runs.
        /// </summary>
        private LogService.LogService logService;
        /// <summary>
        /// Re-entrancy guard for DataGrid_CellEditEnding, because committing the row from inside
        /// that handler raises the same event again.
        /// </summary>
        private bool isManualEditCommit = false;
        #endregion

        #region properties

        /// <summary>
        /// Uses the runtime type, so a subclass would log under its own name.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (string.IsNullOrEmpty(classTypeName))
                {
                    classTypeName = this.GetType().Name;
                }
                return classTypeName;
            }
        }

        protected LogService.LogService LogService
        {
            get
            {
                if (this.logService == null)
                {
                    this.logService = ServiceLocator.Current.GetInstance<LogService.LogService>();
                }
                return this.logService;
            }
        }

        /// <summary>
        /// Position of the Erläuterung column in the bound table, used by both popup handlers. It
        /// stays 0 until a Leistung2 data context arrives, and IndexOf yields -1 if the table has
        /// no column of that name.
        /// </summary>
        private int columnIndexErlaeuterungInSourceDataTable = 0;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Taetigkeit1View" /> class.
        /// </summary>
        public Taetigkeit1View()
        {
            InitializeComponent();
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Matches on DisplayIndex, the column's current on-screen position, so reordering columns
        /// changes which cell opens the popup.
        /// </summary>
        private void DataGridCell_GotFocus(object sender, RoutedEventArgs e)
        {
            DataGridCell targetCell = sender as DataGridCell;

            if (targetCell.Column.DisplayIndex == 8)
            {
                // The popup is anchored to the focused cell and shifted 24 units up from its
                // default placement.
                PopupCellGotFocus.PlacementTarget = targetCell;
                PopupCellGotFocus.VerticalOffset = -24d;
                // With StaysOpen false, a click outside also closes the popup, and that path goes
                // through Closed and saves the text too.
                PopupCellGotFocus.StaysOpen = false;
                // Tag carries the cell to the Opened and Closed handlers, which read the row from
                // it.
                PopupCellGotFocus.Tag = targetCell;
                PopupCellGotFocus.IsOpen = true;
            }
        }

        private void PopupCellGotFocus_Closed(object sender, EventArgs e)
        {
            /* Slide 1: The popup whose Tag holds the DataGridCell we are editing*/
            var popup = sender as Popup;

            /* Slide 2: The underlying DataGridCell*/
            var targetCell = popup.Tag as DataGridCell;

            /* Slide 3: Get the DataRowView of the row we are editing*/
            var rowView = ((ContentPresenter)targetCell.Content).Content as DataRowView;

            /* Slide 4: Update the value and the binding source.*/
            TextBox targetTextBox = popup.FindName("PopupTextBox") as TextBox;
            if (targetTextBox != null)
            {
                // Every close, Escape included, writes the text box contents into the row; Escape
                // leaves direction at its last value.
                rowView.Row[columnIndexErlaeuterungInSourceDataTable] = targetTextBox.Text;
                // Pushes the grid's DataContext binding back to its source so the change reaches
                // the bound object.
                TheDataGrid.GetBindingExpression(DataContextProperty).UpdateSource();

                /* Slide 5: Move the Focus to the next Cell*/
                targetCell.MoveFocus(new TraversalRequest(direction));
            }
        }

        private void PopupCellGotFocus_Opened(object sender, EventArgs e)
        {
            var popup = sender as Popup;
            var targetCell = popup.Tag as DataGridCell;
            var rowView = ((ContentPresenter)targetCell.Content).Content as DataRowView;

            TextBox targetTextBox = popup.FindName("PopupTextBox") as TextBox;
            if (targetTextBox != null)
            {
                // Loads the current cell value and gives the text box focus so typing goes
                // straight into the popup.
                targetTextBox.Text = rowView.Row[columnIndexErlaeuterungInSourceDataTable].ToString();
                targetTextBox.Focus();
            }
        }

        private void PopupCellGotFocus_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                var popup = sender as Popup;

                // Shift+Tab sends focus to the previous cell and plain Tab to the next; Closed
                // performs the move.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    direction = FocusNavigationDirection.Previous;
                }
                else
                {
                    direction = FocusNavigationDirection.Next;
                }
                popup.IsOpen = false;
                // Marking the key handled stops the default Tab navigation inside the popup.
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                var popup = sender as Popup;
                popup.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The button's Tag must hold the target DataTable.
        /// </summary>
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);
            var button = sender as Button;
            var sourceDataTable = button.Tag as DataTable;
            
            sourceDataTable.Rows.Add(sourceDataTable.NewRow());
            
            // AcceptChanges marks every row in the table, including the new one, as Unchanged, so
            // none keeps the Added state.
            sourceDataTable.AcceptChanges();
        }

        private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);
            var button = sender as Button;
            // The button's Tag must hold the DataRowView of the row it sits in.
            var zeileDataRow = button.Tag as DataRowView;
            this.DeleteRow(zeileDataRow, TheDataGrid);
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.AddedItems != null) && (e.AddedItems.Count > 0))
            {
                // Only the special entry triggers the dialog; any other selection passes through
                // unchanged.
                if (e.AddedItems[0].ToString() == Wertebereichslisten.VerwendungsgruppeSpecialString)
                {
                    var dlg = new NeueVerwendungsgruppeDialog();
                    // eine neue Verwendungsgruppe aufnehmen ...
                    dlg.Owner = Application.Current.MainWindow;

                    // Worked example: owner at Left 100 and 1200 wide with a 400-wide dialog gives
                    // Left = 100 + 600 - 200 = 500, and Top is always 200 below the owner's top.
                    Size ownerWindowSize = dlg.Owner.RenderSize;
                    Point ownerWindowLocation = new Point(dlg.Owner.Left, dlg.Owner.Top);
                                    
                    dlg.ShowInTaskbar = false;
                    dlg.WindowStartupLocation = WindowStartupLocation.Manual;

                    // Show the dialog horizontally centered over its owner window
                    dlg.Left = ownerWindowLocation.X + ((ownerWindowSize.Width / 2) - (dlg.Width / 2));
                    dlg.Top = ownerWindowLocation.Y + 200;

                    var comboBox = (ComboBox)sender;
                    // The previous item is captured before the modal dialog runs so the selection
                    // can be restored if nothing is added.
                    var previous = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
                    if (dlg.ShowDialog() == true)
                    {
                        string bezeichnung = dlg.Bezeichnung;
                        decimal gehalt = dlg.Gehalt;
                        int leistungsstunden = dlg.Leistungsstunden;

                        // All three values must be filled: a non-empty name, a non-zero salary and
                        // non-zero hours. Otherwise the combo box reverts.
                        if (!((bezeichnung != null) && (bezeichnung != "") && (gehalt != decimal.Zero) && (leistungsstunden != 0)))
                        {
                            // The revert goes through the dispatcher, so it runs after the current
                            // selection change has finished processing.
                            this.Dispatcher.BeginInvoke(new Action(() => comboBox.SelectedItem = previous));
                            return;
                        }

                        Wertebereichslisten.AddVerwendungsgruppe(bezeichnung, gehalt, leistungsstunden);

                        // Sends a synthetic Up key-down through the input manager to the element
                        // that currently has keyboard focus.
                        var downArgs = new KeyEventArgs((KeyboardDevice)Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Up) { RoutedEvent = Keyboard.KeyDownEvent };
                        InputManager.Current.ProcessInput(downArgs);
                    }
                    else
                    {
                        // A cancelled dialog also reverts to the item selected before.
                        this.Dispatcher.BeginInvoke(new Action(() => comboBox.SelectedItem = previous));
                    }
                }
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                Leistung2 leistung = e.NewValue as Leistung2;
                if (leistung != null)
                {
                    // Any other data context type leaves the previous column index in place.
                    this.columnIndexErlaeuterungInSourceDataTable = leistung.Taetigkeiten1.Columns.IndexOf(Properties.Resources.Column_Erlaeuterung_Name);
                }
            }
        }


        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Endlos-Schleife vermeiden
            if (isManualEditCommit || e.EditAction != DataGridEditAction.Commit) return;

            isManualEditCommit = true;
            var grid = (DataGrid)sender;
            // Committing the whole row after each cell commit writes every finished cell edit into
            // the row right away.
            grid.CommitEdit(DataGridEditingUnit.Row, true);
            isManualEditCommit = false;
        }

        private void DataGridCell_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var cell = sender as DataGridCell;

            if ((cell != null) && (!cell.IsReadOnly))
            {
                // A combo box takes precedence; only a cell without one looks for a text box.
                DependencyObject uiObject = UISupport.FindFirstControlInChildren(cell, "ComboBox");

                if (uiObject != null)
                {
                    ComboBox comboBox = (ComboBox)uiObject;
                    comboBox.Focus();
                    return;
                }
                else
                {
                    // gleich mit der Eigabe im Textfeld anfangen
                    uiObject = UISupport.FindFirstControlInChildren(cell, "TextBox");
                    if (uiObject != null)
                    {
                        TextBox textBox = (TextBox)uiObject;
                        
                        textBox.Focus();
                        return;
                    }
                }
            }
        }

        private void DataGridCell_LostFocus(object sender, RoutedEventArgs e)
        {
            //  alles abspeichern
            TheDataGrid.GetBindingExpression(DataContextProperty).UpdateSource();
        }

        private void DataGridCell_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dataGridCell = (sender as DataGridCell);

            if ((dataGridCell != null) && dataGridCell.IsEditing && (!dataGridCell.IsReadOnly))
            {
                // The match is on the displayed header text, so renaming a header in the markup
                // stops its cell from getting text box focus here.
                string header = dataGridCell.Column.Header.ToString();

                if (header == "Tätigkeitsschritt"
                    || header == "Durchführende OE"
                    || header == "Erläuterung")
                {
                    DependencyObject uiObject = UISupport.FindFirstControlInChildren(dataGridCell, "TextBox");
                    if (uiObject != null)
                    {
                        var textBox = (TextBox)uiObject;
                        textBox.Focus();
                    }
                }

            }
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGridCell = (sender as DataGridCell);

            // Lets one click start work on an editable cell: it focuses the cell, then selects the
            // cell or its row, depending on the grid's selection unit.
            if ((dataGridCell != null) && (!dataGridCell.IsEditing) && (!dataGridCell.IsReadOnly))
            {
                if (!dataGridCell.IsFocused)
                {
                    dataGridCell.Focus();
                }

                var grid = UISupport.FindVisualParent<DataGrid>(dataGridCell) as DataGrid;

                if (grid != null)
                {
                    if (grid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!dataGridCell.IsSelected)
                            dataGridCell.IsSelected = true;
                    }
                    else
                    {
                        var dataGridRow = UISupport.FindVisualParent<DataGridRow>(dataGridCell) as DataGridRow;

                        if (dataGridRow != null && !dataGridRow.IsSelected)
                        {
                            dataGridRow.IsSelected = true;
                        }
                    }
                }
            }
        }

        private void TheDataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clears any cell selection when the grid loses focus.
            TheDataGrid.UnselectAllCells();
        }

        private void RowHeader_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var targetCell = e.Source as ContentControl;

            if (targetCell != null)
            {
                DataGridRowHeader targetRowHeader = targetCell as DataGridRowHeader;

                if (targetRowHeader != null)
                {
                    var rowView = targetRowHeader.DataContext as DataRowView;

                    if (rowView != null)
                    {
                        // Pending edits are committed before the selection moves to the whole row
                        // of the focused header.
                        TheDataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                        TheDataGrid.UnselectAllCells();

                        TheDataGrid.SelectedItem = rowView;
                    }
                }
            }
        }


        private void RowHeader_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((sender == null) || (e == null))
                return;

            // Delete pressed on a row header removes that row and marks the key handled, so the
            // grid does no further handling.
            if (e.Key == Key.Delete)
            {
                var targetRowHeader = sender as DataGridRowHeader;

                if (targetRowHeader != null)
                {
                    var rowView = targetRowHeader.DataContext as DataRowView;

                    if (rowView != null)
                    {
                        DeleteRow(rowView, TheDataGrid);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the remove button and the row header Delete key. It logs, asks for
        /// confirmation, and continues only when the dialog service returns true.
        /// </summary>
        public void DeleteRow(DataRowView dataRowView, DataGrid grid)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ZeilenLoeschenBestätigen,
    "Aktion bestätigen",
    "_Nein",
    "_Ja"))
            {
                var row = dataRowView.Row;
                var table = row.Table;

                int ix = table.Rows.IndexOf(row);
                // RemoveAt takes the row out of the table altogether, unlike DataRow.Delete, which
                // would only mark it.
                table.Rows.RemoveAt(ix);

                if (table.Rows.Count > 0)
                {
                    // Focus goes to the first column of the row before the removed one: deleting
                    // index 3 selects item 2, and deleting index 0 selects the new item 0.
                    grid.CurrentCell = new DataGridCellInfo(grid.Items[Math.Max(ix - 1, 0)], grid.Columns[0]);
                }
                else
                {
                    // With the table empty there is no cell to focus, so the add button gets focus
                    // instead.
                    this.ButtonAddRow.Focus();
                }
            }
        }

        #endregion
    }
}
