/*
 * Keeps a per-year table of investments, derives each row's useful life and depreciation amounts
 * from its edits, and answers depreciation and cost queries by year and Koerperschaft. Table
 * events drive the work: ColumnChanging moves acquisition dates into Jahr, and ColumnChanged fills
 * the useful life from the type and then the first-year and yearly amounts. Row additions and
 * deletions refresh the two totals through SetSummen. GetAfa spreads the yearly amount over the
 * useful life for any requested year. UpdateLaufendesFinanzjahr must change Jahr before it
 * rewrites the dates, so that the date clamp uses the new year.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert
{
    using System;
    using System.Data;
    using System.Linq.Expressions;
    using System.Reflection;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Finanzen.Properties;
    using Lanvarex.Wfa.Modules.Finanzen.Util;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    public class Investitionen : FinanzenTableParentElement
    {
        /// <summary>
        /// Handlers and sums address the columns by position: 0 Bezeichnung, 1 Koerperschaft, 2
        /// Anschaffungstyp, 3 ND, 4 Anschaffungsdatum, 5 Anschaffungskosten, 6
        /// AufwendungenImErgebnishaushalt, 7 AfaProJahr.
        /// </summary>
        public DataTable InvestitionenDataTable;
        /// <summary>
        /// Fiscal-year bounds, set to 1 January and 31 December of Jahr by the constructor and by
        /// UpdateLaufendesFinanzjahr.
        /// </summary>
        private DateTime maximumDate;
        private DateTime minimumDate;
        /// <summary>
        /// Cached totals over all rows regardless of Koerperschaft; only SetSummen refreshes them.
        /// </summary>
        protected decimal summeAfaInvestitionen;
        protected decimal summeAnschaffungskosten;

        public override string Name
        {
            get
            {
                return Resources.KumulierteAegsInvestitionen;
            }
        }

        /// <summary>
        /// Reports false for the two computed totals and otherwise defers to the base rule; the
        /// non-short-circuit &amp; evaluates every operand but yields the same result as
        /// &amp;&amp;.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            return propertyName != GetPropertyName(() => this.SummeAfaInvestitionen) & propertyName != GetPropertyName(() => this.SummeAnschaffungskosten) & base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        internal protected int Jahr { get; set; }

        /// <summary>
        /// The setter notifies only on a real change, and only once the base reports readiness.
        /// </summary>
        public DateTime MaximumDate
        {
            get
            {
                return maximumDate;
            }

            set
            {
                if (maximumDate == value) return;
                maximumDate = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => MaximumDate);
                }
            }
        }

        public DateTime MinimumDate
        {
            get
            {
                return minimumDate;
            }

            set
            {
                if (minimumDate == value)
                {
                    return;
                }

                minimumDate = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => MinimumDate);
                }
            }
        }

        /// <summary>
        /// Unlike the date setters, this setter notifies on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public decimal SummeAfaInvestitionen
        {
            get
            {
                return summeAfaInvestitionen;
            }

            set
            {
                summeAfaInvestitionen = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => SummeAfaInvestitionen);
                }
            }
        }

        public decimal SummeAnschaffungskosten
        {
            get
            {
                return summeAnschaffungskosten;
            }

            set
            {
                summeAnschaffungskosten = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => SummeAnschaffungskosten);
                }
            }
        }

        /// <summary>
        /// Columns are added in the fixed order the handlers rely on by ordinal; the table then
        /// reaches the questionnaire as a single TableQuestion child.
        /// </summary>
        public Investitionen(int jahr)
        {
            ID = "Investitionen";
            Jahr = jahr;
            MaximumDate = new DateTime(jahr, 12, 31);
            MinimumDate = new DateTime(jahr, 1, 1);
            UserFriendlyName = "Investitionen";
            InvestitionenDataTable = new DataTable(ID);
            InvestitionenDataTable.Columns.Add(Resources.Bezeichnung);
            InvestitionenDataTable.Columns.Add(Resources.Koerperschaft);
            InvestitionenDataTable.Columns.Add(Resources.Anschaffungstyp);
            InvestitionenDataTable.Columns.Add(Resources.ND, typeof(int));
            InvestitionenDataTable.Columns.Add(Resources.Anschaffungsdatum, typeof(DateTime));
            InvestitionenDataTable.Columns.Add("Anschaffungskosten", typeof(decimal));
            InvestitionenDataTable.Columns.Add(Resources.AufwendungenImErgebnishaushalt, typeof(decimal));
            InvestitionenDataTable.Columns.Add("AfaProJahr", typeof(decimal));
            InvestitionenDataTable.ColumnChanging += InvestitionenDataTable_ColumnChanging;
            InvestitionenDataTable.ColumnChanged += Investitionen_ColumnChanged;
            InvestitionenDataTable.RowDeleted += Investitionen_RowDeleted;
            InvestitionenDataTable.TableNewRow += InvestitionenDataTable_TableNewRow;
            InvestitionenDataTable.RowChanged += InvestitionenDataTable_RowChanged;
            Children.Add(new TableQuestion(InvestitionenDataTable) { ID = "Investitionen", Query = "Investitionen" });
        }

        private void Investitionen_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DataRow row = e.Row;
            int ordinal = e.Column.Ordinal;
            // Rows without a Current version skip both the no-change check and the TableData
            // notification; for other rows, an edit whose text matches the stored value stops
            // here.
            if (row.HasVersion(DataRowVersion.Current))
            {
                if (row[ordinal, DataRowVersion.Current].ToString() == row[ordinal, DataRowVersion.Proposed].ToString())
                {
                    return;
                }

                RaisePropertyChanged(() => this.TableData);
            }

            // Choosing a type sets ND from the entry at the same position in
            // AnschaffungstypNutzungsdauer, floored at zero. The write to column 3 raises this
            // handler again for that column, so the block further down runs as well.
            if (e.Column == InvestitionenDataTable.Columns[2])
            {
                if (e.Row[2].ToString() != string.Empty)
                {
                    e.Row[3] = Math.Max(Wertebereichslisten.AnschaffungstypNutzungsdauer[Wertebereichslisten.Anschaffungstyp.IndexOf(e.Row[2].ToString())], 0);
                    DateTime resultDateTime;
                    decimal resultDecimal;
                    int ndInt;
                    // Amounts are derived only once both date and cost are filled.
                    if (e.Row[4].ToString() != string.Empty && e.Row[5].ToString() != string.Empty)
                    {
                        if (int.TryParse(e.Row[3].ToString(), out ndInt))
                        {
                            if (ndInt > 0)
                            {
                                if (DateTime.TryParse(e.Row[4].ToString(), out resultDateTime) && decimal.TryParse(e.Row[5].ToString(), out resultDecimal))
                                {
                                    // The first-year amount counts the acquisition month as a full
                                    // month: cost 12000 with ND 5 bought in April gives 2400 ×
                                    // 9/12 = 1800, while January gives the full 2400.
                                    e.Row[6] = (resultDecimal / ndInt) * ((13 - resultDateTime.Month) / 12.0m);
                                    e.Row[7] = resultDecimal / ndInt;
                                    SetSummen();
                                }
                            }
                            else
                            {
                                // A useful life of zero yields zero amounts instead of a division
                                // by zero.
                                e.Row[6] = 0.0m;
                                e.Row[7] = 0.0m;
                                SetSummen();
                            }
                        }
                    }
                }
            }

            // The same derivation runs when ND, date or cost is edited directly, which includes
            // the date rewrites from UpdateLaufendesFinanzjahr.
            if ((e.Column == InvestitionenDataTable.Columns[3]) || (e.Column == InvestitionenDataTable.Columns[4]) || (e.Column == InvestitionenDataTable.Columns[5]))
            {
                // If any of the three inputs is empty, columns 6 and 7 keep their previous values.
                if (e.Row[3].ToString() != string.Empty && e.Row[4].ToString() != string.Empty && e.Row[5].ToString() != string.Empty)
                {
                    int ndInt;
                    if (int.TryParse(e.Row[3].ToString(), out ndInt))
                    {
                        if (ndInt > 0)
                        {
                            DateTime resultDateTime;
                            decimal resultDecimal;
                            if (DateTime.TryParse(e.Row[4].ToString(), out resultDateTime) && decimal.TryParse(e.Row[5].ToString(), out resultDecimal))
                            {
                                e.Row[6] = (resultDecimal / ndInt) * ((13 - resultDateTime.Month) / 12.0m);
                                e.Row[7] = resultDecimal / ndInt;
                                SetSummen();
                            }
                        }
                        else
                        {
                            e.Row[6] = 0.0m;
                            e.Row[7] = 0.0m;
                            SetSummen();
                        }
                    }
                }
            }
        }

        private void InvestitionenDataTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // Acquisition dates are forced into the current fiscal year, keeping month and day; a
            // 29 February moved to a non-leap year becomes 28 February.
            if (e.Column.Ordinal == 4)
            {
                DateTime resultDateTime;
                // Values that fail to parse pass through as proposed.
                if (DateTime.TryParse(e.ProposedValue.ToString(), out resultDateTime))
                {
                    if (resultDateTime.Year != Jahr)
                    {
                        e.ProposedValue = new DateTime(Jahr, resultDateTime.Month, Math.Min(resultDateTime.Day, DateTime.DaysInMonth(Jahr, resultDateTime.Month)));
                    }
                }
            }
        }

        private void Investitionen_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // Committing removes the deleted row from Rows, because reading fields of a deleted
            // row throws inside SetSummen; this also commits every other pending change in the
            // table.
            InvestitionenDataTable.AcceptChanges();
            SetSummen();
        }

        private void InvestitionenDataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Only additions recount here; edits are recounted from the column handler.
            if (e.Action == DataRowAction.Add)
            {
                SetSummen();
            }
        }

        private void InvestitionenDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // New rows start with Koerperschaft "Bund", so they count toward that value in the
            // per-Koerperschaft sums.
            e.Row[InvestitionenDataTable.Columns[Resources.Koerperschaft]] = "Bund";
        }

        /// <summary>
        /// Sums depreciation for one year, either over all rows (empty koerperschaft) or over the
        /// rows matching one Koerperschaft. It returns zero while the element is disabled and
        /// ignores rows whose date, ND, column 6 or column 7 does not parse.
        /// </summary>
        public decimal GetAfa(int jahr, string koerperschaft = "")
        {
            decimal summe = new decimal();
            if (!IsEnabled)
            {
                return 0.0m;
            }

            DateTime resultDateTime;
            int anschaffungsjahr, nutzungsdauer;
            decimal anschaffungskosten, afaInAnschaffungsjahr, afaProJahr;
            foreach (DataRow row in InvestitionenDataTable.Rows)
            {
                if (koerperschaft != string.Empty)
                {
                    if (row[Resources.Koerperschaft].ToString() != koerperschaft)
                    {
                        continue;
                    }
                }

                if (DateTime.TryParse(row[Resources.Anschaffungsdatum].ToString(), out resultDateTime) && int.TryParse(row[Resources.ND].ToString(), out nutzungsdauer))
                {
                    anschaffungsjahr = resultDateTime.Year;
                    // Despite its name, anschaffungskosten holds the first-year amount from column
                    // 6.
                    if (decimal.TryParse(row[Resources.AufwendungenImErgebnishaushalt].ToString(), out anschaffungskosten) && decimal.TryParse(row["AfaProJahr"].ToString(), out afaProJahr))
                    {
                        if (jahr < anschaffungsjahr)
                        {
                            continue;
                        }
                        
                        // In the acquisition year the prorated first-year amount applies.
                        if (jahr == anschaffungsjahr)
                        {
                            summe += anschaffungskosten;
                        }
                        else
                        {
                            // Nothing remains after acquisition year plus ND.
                            if ((anschaffungsjahr + nutzungsdauer) < jahr)
                            {
                                continue;
                            }
                            // A January purchase with ND 1 was fully covered in its first year.
                            if (resultDateTime.Month == 1 && nutzungsdauer == 1 && (jahr - 1) >= anschaffungsjahr)
                            {
                                continue;
                            }
                            // January purchases take full years and stop before acquisition year
                            // plus ND: January 2020 with ND 5 gives 2400 in each year from 2021 to
                            // 2024 and nothing in 2025.
                            if (resultDateTime.Month == 1)
                            {
                                if ((anschaffungsjahr + nutzungsdauer) != jahr)
                                {
                                    summe += afaProJahr;
                                }
                            }
                            else
                            {
                                // Other months carry the months not covered in the first year into
                                // acquisition year plus ND. For April 2020, ND 5 and cost 12000
                                // this gives 1800 in 2020, 2400 in each year from 2021 to 2024,
                                // and 2400 × 3/12 = 600 in 2025, which totals 12000.
                                if ((anschaffungsjahr + nutzungsdauer) == jahr)
                                {
                                    decimal monat = resultDateTime.Month - 1m;
                                    summe += afaProJahr * (monat / 12m);
                                }
                                else
                                {
                                    summe += afaProJahr;
                                }
                            }
                        }
                    }
                }
            }

            return summe;
        }

        /// <summary>
        /// Sums column 5 over the rows whose Koerperschaft equals the argument; an empty argument
        /// matches no row, and unlike GetSummeAufwendungen this method does not check IsEnabled.
        /// </summary>
        public decimal GetSummeAnschaffungskosten(string koerperschaft)
        {
            string type;
            decimal value, summe = 0m;
            foreach (DataRow row in InvestitionenDataTable.Rows)
            {
                type = row[1].ToString();
                if (type != null && (type != string.Empty && type == koerperschaft))
                {
                    if (decimal.TryParse(row[5].ToString(), out value))
                    {
                        summe += value;
                    }
                }
            }

            return summe;
        }

        /// <summary>
        /// Sums the stored first-year amounts in column 6 for one Koerperschaft, skipping cells
        /// that do not parse; it returns zero while the element is disabled.
        /// </summary>
        public decimal GetSummeAufwendungen(string koerperschaft)
        {
            decimal value, summe = new decimal();
            if (!IsEnabled)
            {
                return 0.0m;
            }

            string type;
            foreach (DataRow row in InvestitionenDataTable.Rows)
            {
                type = row[1].ToString();
                if (type != null && (type != string.Empty && type == koerperschaft))
                {
                    if (decimal.TryParse(row[6].ToString(), out value))
                    {
                        summe += value;
                    }
                }
            }
            return summe;
        }

        /// <summary>
        /// Recomputes both totals over every row without filtering by Koerperschaft; each
        /// assignment goes through its property setter and may therefore notify.
        /// </summary>
        protected void SetSummen()
        {
            decimal value, summeAk = 0m;
            decimal summeAfa = 0m;
            foreach (DataRow row in InvestitionenDataTable.Rows)
            {
                if (decimal.TryParse(row[5].ToString(), out value))
                {
                    summeAk += value;
                }

                if (decimal.TryParse(row[6].ToString(), out value))
                {
                    summeAfa += value;
                }
            }

            SummeAfaInvestitionen = summeAfa;
            SummeAnschaffungskosten = summeAk;
        }

        /// <summary>
        /// Recomputes the totals on demand, without waiting for a table event.
        /// </summary>
        public void UpdateCalculations()
        {
            SetSummen();
        }

        /// <summary>
        /// Moves the element to a new fiscal year and shifts every parseable acquisition date by
        /// the year difference: going from 2023 to 2025 turns 15 March 2023 into 15 March 2025, and
        /// AddYears turns 29 February into 28 February in a non-leap target year. Jahr is updated
        /// first because each date write passes through ColumnChanging, which would otherwise pull
        /// the date back into the old year; the write then reaches ColumnChanged, which re-derives
        /// columns 6 and 7. The returned message is always empty.
        /// </summary>
        public string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            string errorMessage = string.Empty;
            var yearDiff = newYear - Jahr;
            Jahr = newYear;
            MaximumDate = new DateTime(newYear, 12, 31);
            MinimumDate = new DateTime(newYear, 1, 1);
            DateTime resultDateTime;
            foreach (DataRow row in InvestitionenDataTable.Rows)
            {
                if (DateTime.TryParse(row[4].ToString(), out resultDateTime))
                {
                    resultDateTime = resultDateTime.AddYears(yearDiff);
                    row[4] = resultDateTime;
                }
            }
            return errorMessage;
        }
    }
}
