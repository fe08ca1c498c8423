/*
 * Keeps a table of staff cost rows and derives each row's salary, expense and PBBSA cells from its
 * Verwendungsgruppe, VBAE and Prozentsatz values. The constructor builds a nine-column DataTable
 * and attaches handlers for column changes, new rows, row additions and deletions. The
 * column-change handler fills columns 1, 7 and 8 from list salaries scaled by the year's factor,
 * then refreshes the two grand totals SummePersonalaufwand and SummePbbsa. Per-Koerperschaft sums
 * are computed on demand by scanning the rows. UpdateLaufendesFinanzjahr repeats the salary
 * calculation for filled rows after the year changes. The handlers address cells by ordinal, so
 * the column order set in the constructor must be kept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert
{
	public class Personalaufwand : FinanzenTableParentElement
	{
		#region Constructor

		/// <summary>
		/// The handlers and sum methods index these columns by position (0 Verwendungsgruppe, 1
		/// salary, 3 Koerperschaft, 4 VBAE, 5 Prozentsatz, 7 expense, 8 PBBSA), so adding or
		/// reordering columns means changing those indices too.
		/// </summary>
		public Personalaufwand(int jahr)
		{
			ID = "Personalaufwand";
			Jahr = jahr;

			UserFriendlyName = "Personalaufwand";
            MaxLengthErlaeuterung = 200;
			
            PersonalaufwandDataTable = new DataTable(ID);
            PersonalaufwandDataTable.Columns.Add("Verwendungsgruppe");
            PersonalaufwandDataTable.Columns.Add(Properties.Resources.Gehaelter, typeof(decimal));
            PersonalaufwandDataTable.Columns.Add(Properties.Resources.Leistungsstunden, typeof(int));
            PersonalaufwandDataTable.Columns.Add(Properties.Resources.Koerperschaft);
            PersonalaufwandDataTable.Columns.Add(Properties.Resources.VBAE, typeof(decimal));
            PersonalaufwandDataTable.Columns.Add(Properties.Resources.Prozentsatz, typeof(decimal));
            PersonalaufwandDataTable.Columns.Add(Properties.Resources.Erlaeuterung);
            PersonalaufwandDataTable.Columns.Add(Properties.Resources.AufwendungenImErgebnishaushalt, typeof(decimal));
            PersonalaufwandDataTable.Columns.Add(Properties.Resources.PBBSA, typeof(decimal));
            PersonalaufwandDataTable.ColumnChanged += Personalaufwand_ColumnChanged;
            PersonalaufwandDataTable.RowDeleted += Personalaufwand_RowDeleted;
            PersonalaufwandDataTable.TableNewRow += PersonalaufwandDataTable_TableNewRow;
            PersonalaufwandDataTable.RowChanged += PersonalaufwandDataTable_RowChanged;
			
			Children.Add(new TableQuestion(PersonalaufwandDataTable) { ID = "Personalaufwand", Query = "Personalaufwand"});
		}

        #endregion

        #region Properties

        /// <summary>
        /// Selects the Valorisierungsfaktor that scales the list salaries; in this class it is set
        /// only by the constructor and UpdateLaufendesFinanzjahr.
        /// </summary>
        private int Jahr { get; set; }

        public double MaxLengthErlaeuterung
        {
            get { return maxLengthErlaeuterung; }
            set
            {
                // Assigns only on an actual change and raises no notification, unlike the two sum
                // properties.
                if (maxLengthErlaeuterung != value)
                {
                    maxLengthErlaeuterung = value;
                }
            }
        }

        public decimal SummePbbsa
        {
            get { return summePbbsa; }
            set
            {
                summePbbsa = value;
                // Until the base class reports it is ready, setting the total only stores the
                // value without notifying.
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => SummePbbsa);
                }
            }
        }

        public decimal SummePersonalaufwand
        {
            get { return summePersonalaufwand; }
            set
            {
                summePersonalaufwand = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => SummePersonalaufwand);
                }
            }
        }

        #endregion

        #region Overrides of ModelBase

        /// <summary>
        /// Returns false for SummePersonalaufwand, so changes to that total are not treated as
        /// model property changes; every other name is left to the base rule, which is still
        /// evaluated because &amp; does not short-circuit.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            return propertyName != GetPropertyName(() => SummePersonalaufwand) &
                   base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        #endregion

        #region Overrides of HasNameProperty

        public override String Name
		{
			get { return Properties.Resources.Personalaufwand; }
		}

		#endregion

        #region Helpers

        private void Personalaufwand_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DataRow row = e.Row;
            int columnNumber = e.Column.Ordinal;

            // For rows with a committed version, an edit whose proposed text equals the committed
            // text is a no-op and returns before any recalculation; otherwise TableData is
            // announced first. Rows without a Current version go straight to the recalculation.
            if (row.HasVersion(DataRowVersion.Current))
            {
                if (row[columnNumber, DataRowVersion.Current].ToString() ==
                    row[columnNumber, DataRowVersion.Proposed].ToString())
                {
                    return;
                }
                else
                {
                    RaisePropertyChanged(() => TableData);
                }
            }

            decimal verwendungsgruppenWert;
            decimal vbaes;
            decimal gehalt;

            // With list salary 3000 and factor 1.02, salary is 3060; VBAE 2 gives expense 6120,
            // and Prozentsatz 35 gives PBBSA 6120 * 35 / 100 = 2142. Empty or unknown groups leave
            // every derived cell untouched.
            if (e.Column == PersonalaufwandDataTable.Columns[0]) // Verwendungsgruppe
            {
                if (e.Row[0].ToString() != "")
                {
                    if (Wertebereichslisten.Verwendungsgruppe.Contains(e.Row[0].ToString()))
                    {
                        gehalt = Wertebereichslisten.VerwendungsgruppeGehalt[
                            Wertebereichslisten.Verwendungsgruppe.IndexOf(e.Row[0].ToString())] *
                                 Wertebereichslisten.GetValorisierungsfaktor(Jahr);

                        // Writing columns 1, 7 and 8 raises ColumnChanged again, but those
                        // ordinals match none of the three branches, so the nested events do no
                        // recalculation.
                        e.Row[1] = gehalt;
                        if (decimal.TryParse(e.Row[4].ToString(), out vbaes))
                        {
                            e.Row[7] = gehalt*vbaes;
                            // If Prozentsatz is empty or not numeric, column 8 keeps its old value
                            // although column 7 has already been updated.
                            if (decimal.TryParse(e.Row[5].ToString(), out verwendungsgruppenWert))
                            {
                                e.Row[8] = (gehalt*vbaes*verwendungsgruppenWert)/100;
                            }
                            SetSummePersonalaufwand();
                            SetSummePbbsa();
                        }
                    }
                }
            }

            // Like the grade branch, this only recalculates when the grade is in the list.
            if (e.Column == PersonalaufwandDataTable.Columns[4]) // VBAE
            {
                // The salary is recomputed from the group here as well, so column 1 picks up the
                // current year's factor whenever VBAE is edited.
                if (e.Row[0].ToString() != "" &&
                    Wertebereichslisten.Verwendungsgruppe.Contains(e.Row[0].ToString()))
                {
                    gehalt = Wertebereichslisten.VerwendungsgruppeGehalt[
                            Wertebereichslisten.Verwendungsgruppe.IndexOf(e.Row[0].ToString())] *
                                 Wertebereichslisten.GetValorisierungsfaktor(Jahr);

                    e.Row[1] = gehalt;
                if (decimal.TryParse(e.Row[4].ToString(), out vbaes))
                {
                    e.Row[7] = gehalt*vbaes;
                    if (decimal.TryParse(e.Row[5].ToString(), out verwendungsgruppenWert))
                    {
                        e.Row[8] = (gehalt*vbaes*verwendungsgruppenWert)/100;
                    }
                    SetSummePersonalaufwand();
                    SetSummePbbsa();
                }
            }
            }

            if (e.Column == PersonalaufwandDataTable.Columns[5]) // Prozentsatz
            {
                // Uses the stored expense from column 7 instead of recomputing from salary and
                // VBAE; if that cell is still empty, a Prozentsatz change leaves column 8 unset.
                // Expense 6120 with 35 gives 2142.
                if (e.Row[7].ToString() != "") //Personalaufwand
                {
                    decimal personalaufwand;
                    if (decimal.TryParse(e.Row[5].ToString(), out verwendungsgruppenWert) &&
                        decimal.TryParse(e.Row[7].ToString(), out personalaufwand))
                    {
                        e.Row[8] = (personalaufwand*verwendungsgruppenWert)/100;
                        SetSummePersonalaufwand();
                        SetSummePbbsa();
                    }
                }
            }
        }


        private void Personalaufwand_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // AcceptChanges removes the deleted row from Rows before the sums iterate, since
            // reading a deleted row's values throws; it also commits pending changes on every
            // other row.
            PersonalaufwandDataTable.AcceptChanges();
            SetSummePersonalaufwand();
            SetSummePbbsa();
        }

        private void PersonalaufwandDataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Only additions trigger a re-sum here, because edits to existing rows are re-summed
            // by the column handler.
            if (e.Action == DataRowAction.Add)
            {
                SetSummePersonalaufwand();
                SetSummePbbsa();
            }
        }

        private void PersonalaufwandDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // These defaults are the same values UpdateLaufendesFinanzjahr ignores when deciding
            // whether a row is blank, so an untouched new row counts as empty there.
            e.Row[PersonalaufwandDataTable.Columns[Properties.Resources.Koerperschaft]] = "Bund";
            e.Row[PersonalaufwandDataTable.Columns[Properties.Resources.Prozentsatz]] = 35;
        }

        /// <summary>
        /// Sums column 8 over rows whose Koerperschaft text equals the argument exactly, case
        /// included; rows with an empty Koerperschaft never count, so an empty argument yields 0.
        /// Cells that don't parse as decimal, such as DBNull, add nothing.
        /// </summary>
        public decimal GetSummePbbsa(string koerperschaft)
        {
            decimal wert,summe = 0;
            foreach (DataRow aktRow in PersonalaufwandDataTable.Rows)
            {
                string aktKoerperschaft = aktRow[3].ToString();
                if (aktKoerperschaft != null && aktKoerperschaft != "")
                {
                    if (aktKoerperschaft == koerperschaft)
                    {
                        if (decimal.TryParse(aktRow[8].ToString(), out wert) )
                        {
                            summe = summe + wert;
                        }
                    }
                }
            }
            return summe;
        }

        /// <summary>
        /// Same filter as GetSummePbbsa, summing the expense in column 7.
        /// </summary>
        public decimal GetSummePersonalaufwand(string koerperschaft)
        {
            decimal wert, summe = 0;
            foreach (DataRow aktRow in PersonalaufwandDataTable.Rows)
            {
                string aktKoerperschaft = aktRow[3].ToString();
                if (aktKoerperschaft != null && aktKoerperschaft != "")
                {
                    if (aktKoerperschaft == koerperschaft)
                    {
                        if (decimal.TryParse(aktRow[7].ToString(), out wert))
                        {
                            summe = summe + wert;
                        }
                    }
                }
            }
            return summe;
        }

        /// <summary>
        /// Same filter again, summing the VBAE values in column 4.
        /// </summary>
        public decimal GetSummeVbaes(string koerperschaft)
        {
            decimal wert, summe = 0;
            foreach (DataRow aktRow in PersonalaufwandDataTable.Rows)
            {
                string aktKoerperschaft = aktRow[3].ToString();
                if (aktKoerperschaft != null && aktKoerperschaft != "")
                {
                    if (aktKoerperschaft == koerperschaft)
                    {
                        if (decimal.TryParse(aktRow[4].ToString(), out wert))
                        {
                            summe = summe + wert;
                        }
                    }
                }
            }
            return summe;
        }

        /// <summary>
        /// Totals column 8 over all rows regardless of Koerperschaft and stores the result through
        /// the property, which may raise a change notification.
        /// </summary>
        protected void SetSummePbbsa()
        {
            decimal wert, summe = 0;
            foreach (DataRow aktRow in PersonalaufwandDataTable.Rows)
            {
                if (decimal.TryParse(aktRow[8].ToString(), out wert))
                {
                    summe = summe + wert;
                }
            }
            SummePbbsa = summe;
        }

        /// <summary>
        /// A null row is empty; otherwise the row is empty when every cell's text is "" or equals
        /// the value given for its index. With (3, "Bund") and (5, "35"), a row holding only those
        /// defaults is empty, but any other Koerperschaft text makes it non-empty.
        /// </summary>
        private bool IsEmptyRow(DataRow row, params KeyValuePair<int, String>[] ignoredColumnIndizesAndValues)
        {
            if (row == null)
            {
                return true;
            }
            for (int i = 0; i < row.ItemArray.Count(); i++)
            {
                if (ignoredColumnIndizesAndValues.Any(kvp => kvp.Key == i && row[i].ToString() == kvp.Value))
                {
                    continue;
                }
                if (row[i].ToString() != "")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same as SetSummePbbsa but over column 7; the resulting notification is excluded from
        /// model changes by DoRaiseModelPropertyChangedEvent.
        /// </summary>
        protected void SetSummePersonalaufwand()
        {
            decimal wert, summe = 0;
            foreach (DataRow aktRow in PersonalaufwandDataTable.Rows)
            {
                if (decimal.TryParse(aktRow[7].ToString(), out wert))
                {
                    summe = summe + wert;
                }
            }
            SummePersonalaufwand = summe;
        }

        /// <summary>
        /// Recomputes both grand totals from the current cells without changing any row.
        /// </summary>
        public void UpdateCalculations()
        {
            SetSummePersonalaufwand();
            SetSummePbbsa();
        }

        public void UpdateLaufendesFinanzjahr(int newYear)
        {
            // The year is stored first so every recomputed salary uses the new year's factor.
            Jahr = newYear;
            decimal verwendungsgruppenWert;
            decimal vbaes;
            decimal gehalt;
            foreach (DataRow aktRow in PersonalaufwandDataTable.Rows)
            {
                //bei leeren Zeilen nicht weitermachen  
                if (IsEmptyRow(aktRow,
                    new KeyValuePair<int, String>(3, "Bund"),
                    new KeyValuePair<int, String>(5, "35")) ||
                            aktRow[0].ToString() == String.Empty ||
                            !Wertebereichslisten.Verwendungsgruppe.Contains(aktRow[0].ToString()))
                {
                    // Rows holding only the defaults, rows without a group and rows whose group is
                    // not in the list keep their old values.
                    continue;
                }
               
                // Rows whose grade is not in the list were skipped above, so the index is valid here.
                gehalt = Wertebereichslisten.VerwendungsgruppeGehalt[
                           Wertebereichslisten.Verwendungsgruppe.IndexOf(aktRow[0].ToString())]
                        *
                                Wertebereichslisten.GetValorisierungsfaktor(Jahr);
                aktRow[1] = gehalt;

                // Rows whose VBAE doesn't parse get only the new salary; totals are refreshed
                // after each row that parses, so if none do, the totals stay as they were.
                if (decimal.TryParse(aktRow[4].ToString(), out vbaes))
                {
                    aktRow[7] = gehalt * vbaes;
                    if (decimal.TryParse(aktRow[5].ToString(), out verwendungsgruppenWert))
                    {
                        aktRow[8] = (gehalt * vbaes * verwendungsgruppenWert) / 100;
                    }
                    SetSummePersonalaufwand();
                    SetSummePbbsa();
                }
            }
        }
        #endregion

        #region Member

        protected double maxLengthErlaeuterung;
        public DataTable PersonalaufwandDataTable { get; set; }

        public decimal summePbbsa;
        protected decimal summePersonalaufwand;

        #endregion
    }
}
