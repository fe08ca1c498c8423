/*
 * Keeps a table of further expenses per Koerperschaft, copies each row's Gesamtaufwand into its
 * AufwendungenImErgebnishaushalt column, and maintains the total of the copied column. Column
 * edits, row additions and deletions all lead to SetSummeWeitereAufwendungen, which updates the
 * notifying SummeWeitereAufwendungen property. GetSummeAufwendungen sums Gesamtaufwand for a
 * single Koerperschaft on request.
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

    public class WeitereAufwendungen : FinanzenTableParentElement
    {
        /// <summary>
        /// Handlers address the columns by position: 0 Bezeichnung, 1 Koerperschaft, 2
        /// Gesamtaufwand, 3 AufwendungenImErgebnishaushalt.
        /// </summary>
        public DataTable WeitereAufwendungenDataTable;
        protected decimal summeWeitereAufwendungen;

        public override string Name
        {
            get
            {
                return Resources.KumulierteAegsWeitereAufwendungen;
            }
        }

        /// <summary>
        /// Reports false for the computed total and otherwise defers to the base rule.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            return propertyName != GetPropertyName(() => this.SummeWeitereAufwendungen) & base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        private int Jahr { get; set; }

        /// <summary>
        /// Notifies on every assignment once the base is ready, including when the value is
        /// unchanged.
        /// </summary>
        public decimal SummeWeitereAufwendungen
        {
            get
            {
                return summeWeitereAufwendungen;
            }

            set
            {
                summeWeitereAufwendungen = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => SummeWeitereAufwendungen);
                }
            }
        }

        public WeitereAufwendungen(int jahr)
        {
            ID = "WeitereAufwendungen";
            Jahr = jahr;
            UserFriendlyName = "Weitere Aufwendungen";
            WeitereAufwendungenDataTable = new DataTable(ID);
            WeitereAufwendungenDataTable.Columns.Add(Resources.Bezeichnung);
            WeitereAufwendungenDataTable.Columns.Add(Resources.Koerperschaft);
            WeitereAufwendungenDataTable.Columns.Add(Resources.Gesamtaufwand, typeof(decimal));
            WeitereAufwendungenDataTable.Columns.Add(Resources.AufwendungenImErgebnishaushalt, typeof(decimal));
            WeitereAufwendungenDataTable.ColumnChanged += WeitereAufwendungen_ColumnChanged;
            WeitereAufwendungenDataTable.RowDeleted += WeitereAufwendungen_RowDeleted;
            WeitereAufwendungenDataTable.TableNewRow += WeitereAufwendungenDataTable_TableNewRow;
            WeitereAufwendungenDataTable.RowChanged += WeitereAufwendungenDataTable_RowChanged;
            Children.Add(new TableQuestion(WeitereAufwendungenDataTable) { ID = "WeitereAufwendungen", Query = "WeitereAufwendungen" });
        }

        /// <summary>
        /// For rows with a Current version, an edit that leaves the text unchanged stops here;
        /// other rows skip that check and the TableData notification.
        /// </summary>
        private void WeitereAufwendungen_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DataRow row = e.Row;
            int ordinal = e.Column.Ordinal;
            if (row.HasVersion(DataRowVersion.Current))
            {
                if (row[ordinal, DataRowVersion.Current].ToString() == row[ordinal, DataRowVersion.Proposed].ToString())
                {
                    return;
                }

                RaisePropertyChanged(() => this.TableData);
            }

            if (e.Column == WeitereAufwendungenDataTable.Columns[2])
            {
                // Column 2 is typed decimal, so a non-empty value is a boxed decimal and the cast
                // holds. The write to column 3 re-enters this handler, which for that column only
                // notifies TableData.
                if (e.Row[2].ToString() != string.Empty)
                {
                    decimal resultDecimal;
                    if (decimal.TryParse(e.Row[2].ToString(), out resultDecimal))
                    {
                        // Column 3 copies column 2 when a value is entered.
                        e.Row[3] = (decimal)e.Row[2];
                        SetSummeWeitereAufwendungen();
                    }
                }
                else
                {
                    // Clearing column 2 empties column 3, so the total no longer includes the row.
                    e.Row[3] = DBNull.Value;
                    SetSummeWeitereAufwendungen();
                }
            }
        }

        private void WeitereAufwendungenDataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Only additions recount here; edits to column 2 recount from the column handler.
            if (e.Action == DataRowAction.Add)
            {
                SetSummeWeitereAufwendungen();
            }
        }

        private void WeitereAufwendungen_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // Committing removes the deleted row from Rows before the recount, because reading
            // fields of a deleted row throws; it also commits all other pending changes in the
            // table.
            WeitereAufwendungenDataTable.AcceptChanges();
            SetSummeWeitereAufwendungen();
        }

        private void WeitereAufwendungenDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // New rows start with Koerperschaft "Bund" and so count toward that value in
            // GetSummeAufwendungen.
            e.Row[WeitereAufwendungenDataTable.Columns[Resources.Koerperschaft]] = "Bund";
        }

        /// <summary>
        /// Sums Gesamtaufwand, not the copied column, over the rows whose Koerperschaft equals the
        /// argument; an empty argument matches nothing, and IsEnabled is not consulted.
        /// </summary>
        public decimal GetSummeAufwendungen(string koerperschaft)
        {
            decimal value, summe = 0.0m;
            string type;
            foreach (DataRow row in WeitereAufwendungenDataTable.Rows)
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
        /// cells; a row whose column 2 was never filled contributes nothing.
        /// </summary>
        protected void SetSummeWeitereAufwendungen()
        {
            decimal value, summeVon = 0m;
            foreach (DataRow row in WeitereAufwendungenDataTable.Rows)
            {
                if (decimal.TryParse(row[3].ToString(), out value))
                {
                    summeVon += value;
                }
            }

            SummeWeitereAufwendungen = summeVon;
        }

        public void UpdateCalculations()
        {
            SetSummeWeitereAufwendungen();
        }
    }
}
