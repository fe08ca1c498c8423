/*
 * Keeps a table of further income per Koerperschaft, mirrors each row's Gesamtertrag into its
 * ErtraegeImErgebnishaushalt column, and maintains the total of the mirrored column. Column edits,
 * row additions and deletions all lead to SetSummeWeitereErtraege, which updates the notifying
 * SummeWeitereErtraege property. GetSummeErtraege sums Gesamtertrag for a single Koerperschaft on
 * request.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert
{
    using System;
    using System.Data;
    using System.Linq.Expressions;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Finanzen.Properties;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    public class WeitereErtraege : FinanzenTableParentElement
    {
        /// <summary>
        /// Handlers address the columns by position: 0 Bezeichnung, 1 Koerperschaft, 2
        /// Gesamtertrag, 3 ErtraegeImErgebnishaushalt.
        /// </summary>
        public DataTable WeitereErtraegeDataTable;
        protected decimal summeWeitereErtraege;

        public override string Name
        {
            get
            {
                return Resources.KumulierteAegsWeitereErtraege;
            }
        }

        /// <summary>
        /// Reports false for the computed total and otherwise defers to the base rule.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            return propertyName != GetPropertyName(() => this.SummeWeitereErtraege) & base.DoRaiseModelPropertyChangedEvent(propertyName);
        }
        
        private int Jahr { get; set; }

        /// <summary>
        /// Notifies on every assignment once the base is ready, including when the value is
        /// unchanged.
        /// </summary>
        public decimal SummeWeitereErtraege
        {
            get
            {
                return summeWeitereErtraege;
            }

            set
            {
                summeWeitereErtraege = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => SummeWeitereErtraege);
                }
            }
        }

        public WeitereErtraege(int jahr)
        {
            ID = "WeitereErtraege";
            Jahr = jahr;
            UserFriendlyName = "Weitere Erträge";
            WeitereErtraegeDataTable = new DataTable(ID);
            WeitereErtraegeDataTable.Columns.Add(Resources.Bezeichnung);
            WeitereErtraegeDataTable.Columns.Add(Resources.Koerperschaft);
            WeitereErtraegeDataTable.Columns.Add(Resources.Gesamtertrag, typeof(decimal));
            WeitereErtraegeDataTable.Columns.Add(Resources.ErtraegeImErgebnishaushalt, typeof(decimal));
            WeitereErtraegeDataTable.ColumnChanged += WeitereErtraege_ColumnChanged;
            WeitereErtraegeDataTable.RowDeleted += WeitereErtraege_RowDeleted;
            WeitereErtraegeDataTable.RowChanged += WeitereErtraege_RowChanged;
            WeitereErtraegeDataTable.TableNewRow += WeitereErtraegeDataTable_TableNewRow;
            Children.Add(new TableQuestion(WeitereErtraegeDataTable) { ID = "WeitereErtraege", Query = "WeitereErtraege" });
        }

        private void WeitereErtraege_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DataRow row = e.Row;
            int ordinal = e.Column.Ordinal;
            // For rows with a Current version, an edit whose text matches the stored value stops
            // here; other rows skip that check and the TableData notification.
            if (row.HasVersion(DataRowVersion.Current))
            {
                if (row[ordinal, DataRowVersion.Current].ToString() == row[ordinal, DataRowVersion.Proposed].ToString())
                {
                    return;
                }

                RaisePropertyChanged(() => this.TableData);
            }

            if (e.Column == WeitereErtraegeDataTable.Columns[2])
            {
                // Column 2 is typed decimal, so a non-empty value is a boxed decimal and the cast
                // holds; the write to column 3 re-enters this handler, which for that column only
                // notifies TableData.
                if (row[2] != null && row[2].ToString() != string.Empty)
                {
                    decimal resultDecimal;
                    if (decimal.TryParse(row[2].ToString(), out resultDecimal))
                    {
                        // Column 3 mirrors column 2; clearing column 2 clears the copy as well.
                        row[3] = (decimal)row[2];
                        SetSummeWeitereErtraege();
                    }
                }
                else
                {
                    row[3] = DBNull.Value;
                    SetSummeWeitereErtraege();
                }
            }
        }

        private void WeitereErtraege_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Only additions recount here; edits to column 2 recount from the column handler.
            if (e.Action == DataRowAction.Add)
            {
                SetSummeWeitereErtraege();
            }
        }

        private void WeitereErtraege_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // Committing removes the deleted row from Rows before the recount, because reading
            // fields of a deleted row throws; it also commits all other pending changes in the
            // table.
            WeitereErtraegeDataTable.AcceptChanges();
            SetSummeWeitereErtraege();
        }

        private void WeitereErtraegeDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // New rows start with Koerperschaft "Bund" and so count toward that value in
            // GetSummeErtraege.
            e.Row[WeitereErtraegeDataTable.Columns[Resources.Koerperschaft]] = "Bund";
        }

        /// <summary>
        /// Sums Gesamtertrag, not the mirrored column, over the rows whose Koerperschaft equals the
        /// argument; an empty argument matches nothing, and IsEnabled is not consulted.
        /// </summary>
        public decimal GetSummeErtraege(string koerperschaft)
        {
            decimal value, summe = 0.0m;
            string type;
            foreach (DataRow row in WeitereErtraegeDataTable.Rows)
            {
                type = row[1].ToString();
                if (type != null && (type != string.Empty && type == koerperschaft))
                {
                    if (decimal.TryParse(row[2].ToString(), out value))
                    {
                        summe += value;
                    }
                }
            }

            return summe;
        }

        /// <summary>
        /// Totals column 3 over all rows regardless of Koerperschaft, skipping empty or unparsable
        /// cells.
        /// </summary>
        protected void SetSummeWeitereErtraege()
        {
            decimal value, summeVon = 0m;
            foreach (DataRow row in WeitereErtraegeDataTable.Rows)
            {
                if (decimal.TryParse(row[3].ToString(), out value))
                {
                    summeVon += value;
                }
            }

            SummeWeitereErtraege = summeVon;
        }

        /// <summary>
        /// Recomputes the total on demand, without waiting for a table event.
        /// </summary>
        public void UpdateCalculations()
        {
            SetSummeWeitereErtraege();
        }
    }
}
