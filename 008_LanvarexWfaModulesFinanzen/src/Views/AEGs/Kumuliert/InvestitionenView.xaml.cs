/*
 * Code-behind for a WPF user control in which rows of a DataTable are edited in TheDataGrid. The
 * buttons carry their target in Tag: the whole table for adding a row, and one row for removing
 * it. Removal goes through DeleteRow, which asks for confirmation and then moves the current cell
 * to a neighbouring row. The cell handlers pick the ComboBox or TextBox inside an editable cell by
 * column header and select cells or rows on click. Committed cell edits are widened to row
 * commits, and the grid's DataContext binding is pushed to its source when a cell loses focus.
 */
using System;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;

using Lanvarex.Wpf.Prism.Controls;
using Lanvarex.Wpf.Controls;

using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;
using System.Data;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.AEGs.Kumuliert
{
	/// <summary>
	/// InvestitionenView
	/// </summary>
	public partial class InvestitionenView : UserControl
	{
		private string classTypeName;


		/// <summary>
		/// Computed once and cached; GetType returns the runtime type, so a derived control logs
		/// under its own name.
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

		private LogService.LogService logService;
		/// <summary>
		/// Resolved from the service locator on first use, then reused.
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

		public InvestitionenView()
		{
			this.InitializeComponent();
		}


		/// <summary>
		/// The button's Tag must hold the DataTable. AcceptChanges marks the new empty row
		/// Unchanged rather than Added.
		/// </summary>
		private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");

			Button btn = sender as Button;
			DataTable dt = btn.Tag as DataTable;

			dt.Rows.Add(dt.NewRow());
			dt.AcceptChanges();
		}


		/// <summary>
		/// Tag holds the row's DataRowView; removal is confirmed inside DeleteRow.
		/// </summary>
		private void ButtonRemoveRow_Click(object sender, RoutedEventArgs e)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");

			Button btn = sender as Button;
			DataRowView drv = btn.Tag as DataRowView;
			DeleteRow(drv, TheDataGrid);
		}


		/// <summary>
		/// Re-entry guard, because the row commit below raises CellEditEnding again.
		/// </summary>
		private bool isManualEditCommit = false;

		/// <summary>
		/// Turns each committed cell edit into a row commit, so the value reaches the DataRowView
		/// at once.
		/// </summary>
		private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			if (isManualEditCommit || e.EditAction != DataGridEditAction.Commit)
				return;

			IEditableCollectionView itemsSource = TheDataGrid.Items;
			// Set before CommitEdit; without it the nested CellEditEnding would commit again and
			// recurse.
			isManualEditCommit = true;
			DataGrid grid = (DataGrid)sender;
			grid.CommitEdit(DataGridEditingUnit.Row, true);
			isManualEditCommit = false;
			// If the items view still reports an item in edit after the row commit, that edit is
			// cancelled.
			if (itemsSource.IsEditingItem)
				itemsSource.CancelEdit();
		}


		/// <summary>
		/// The column header picks the inner control to focus. For example, a Körperschaft cell
		/// focuses its first ComboBox and a Bezeichnung cell its first TextBox; other headers are
		/// ignored.
		/// </summary>
		private void DataGridCell_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			DataGridCell cell = sender as DataGridCell;
			if (cell != null && !cell.IsReadOnly)
			{
				switch (cell.Column.Header.ToString())
				{
					case "Körperschaft":
					case "Anschaffungstyp":
						DependencyObject cb = UISupport.FindFirstControlInChildren(cell, "ComboBox");
						if (cb != null)
						{
							ComboBox control = (ComboBox)cb;
							control.Focus();
						}
						break;
					case "Bezeichnung":
					case "Anschaffungskosten":
						DependencyObject textbox = UISupport.FindFirstControlInChildren(cell, "TextBox");
						if (textbox != null)
						{
							TextBox control = (TextBox)textbox;
							control.Focus();
						}
						break;
				}
			}
		}


		private void DataGridCell_LostFocus(object sender, RoutedEventArgs e)
		{
			// Updates the source of the binding that supplies the grid's DataContext.
			BindingExpression be = TheDataGrid.GetBindingExpression(FrameworkElement.DataContextProperty);
			be.UpdateSource();
		}


		/// <summary>
		/// Acts only when the cell is already editing; a click in a text column then moves focus
		/// into its TextBox.
		/// </summary>
		private void DataGridCell_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			DataGridCell cell = sender as DataGridCell;
			if ((cell != null) && (cell.IsEditing) && (!cell.IsReadOnly))
			{
				if ((cell.Column.Header.ToString() == "Bezeichnung") || (cell.Column.Header.ToString() == "Anschaffungskosten"))
				{
					DependencyObject textbox = UISupport.FindFirstControlInChildren(cell, "TextBox");
					if (textbox != null)
					{
						TextBox control = (TextBox)textbox;
						control.Focus();
					}
				}
			}
		}

		/// <summary>
		/// Focuses and selects the cell before the grid processes the click. With FullRow selection
		/// the containing row is selected instead of the cell.
		/// </summary>
		private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			DataGridCell cell = sender as DataGridCell;
			if ((cell != null) && (!cell.IsEditing) && (!cell.IsReadOnly))
			{
				if (!cell.IsFocused)
				{
					cell.Focus();
				}
				DataGrid dataGrid = UISupport.FindVisualParent<DataGrid>(cell);
				if (dataGrid != null)
				{
					if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
					{
						if (!cell.IsSelected)
							cell.IsSelected = true;
					}
					else
					{
						DataGridRow row = UISupport.FindVisualParent<DataGridRow>(cell);
						if (row != null && !row.IsSelected)
						{
							row.IsSelected = true;
						}
					}
				}
			}
		}


		/// <summary>
		/// Leaving the grid clears any cell selection.
		/// </summary>
		private void TheDataGrid_LostFocus(object sender, RoutedEventArgs e)
		{
			TheDataGrid.UnselectAllCells();
		}


		private void RowHeader_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// When a row header gets focus, pending row edits are committed first, then only that
			// row is selected.
			ContentControl target = (e.Source as ContentControl);
			if (target != null)
			{
				System.Windows.Controls.Primitives.DataGridRowHeader rowHeader = target as System.Windows.Controls.Primitives.DataGridRowHeader;
				if (rowHeader != null)
				{
					DataRowView drv = rowHeader.DataContext as DataRowView;
					if (drv != null)
					{
						this.TheDataGrid.CommitEdit(DataGridEditingUnit.Row, true);
						TheDataGrid.UnselectAllCells();
						TheDataGrid.SelectedItem = drv;
					}
				}
			}
		}

		private void RowHeader_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if ((sender == null) || (e == null))
				return;

			// Delete on a row header removes that row; Handled keeps the grid from acting on the
			// same key.
			if (e.Key == Key.Delete)
			{
				// delete row
				System.Windows.Controls.Primitives.DataGridRowHeader rowHeader = sender as System.Windows.Controls.Primitives.DataGridRowHeader;
				if (rowHeader != null)
				{
					DataRowView drv = rowHeader.DataContext as DataRowView;
					if (drv != null)
					{
						DeleteRow(drv, TheDataGrid);
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Deletes only if the yes/no dialog call returns true.
		/// </summary>
		public void DeleteRow(DataRowView dataRowView, DataGrid grid)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");

			if (ServiceLocator.Current.GetInstance<Interfaces.Services.IDialogService>().ShowYesNoDialog(Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
			{
				DataRow dataRow = dataRowView.Row;
				DataTable dt = dataRow.Table;
				// The index is taken before removal so focus can return above. Deleting index 3
				// makes item 2, column 0 current; deleting index 0 stays at index 0.
				int pos = dt.Rows.IndexOf(dataRow);

				dt.Rows.RemoveAt(pos);

				if (dt.Rows.Count > 0)
				{
					grid.CurrentCell = new DataGridCellInfo(grid.Items[Math.Max(pos - 1, 0)], grid.Columns[0]);
				}
				else
				{
					// Once the table is empty there is no cell to focus, so the add button takes
					// focus.
					ButtonAddRow.Focus();
				}
			}
		}
	}
}
