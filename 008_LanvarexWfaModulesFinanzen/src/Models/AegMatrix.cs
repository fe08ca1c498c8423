/*
 * Keeps the selection of expenditure areas (AEGs) of a Projekt or LaufendeAuswirkungen in four
 * DataTables: a year matrix with one row per financial year, and three single-row tables, which
 * are the year-independent, Gesamt and Repraesentativ tables. Each table's ColumnChanging handler
 * reacts when an Aeg1..Aeg7 cell is ticked or cleared. It updates the owner's AegAuswahlListe,
 * clears the affected AEG data after a Yes/No confirmation and mirrors the tick into partner
 * tables by column ordinal. While mirroring, SuppressCheck is held true so the partner handlers
 * stay silent. The year matrix also has copy, paste and delete cells, and writes to them become
 * row actions, with copied years parked in a static list. UpdateAegMatrixesAvailability and
 * SetYearRowAvailability decide which matrix and which year rows are offered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    /// <summary>
    /// Represents the areas of expenditure of the financing plan in a JahresUnabhaengige and a Jahres-dependent table
    /// </summary>
    public class AegMatrix : ParentElement
    {
        #region Fields

        /// <summary>
        /// Dictionary which maps the standardized AEG IDs to their column names in the ProjektMatrix table
        /// </summary>
        public Dictionary<string, string> AegIDColumnNameMapping;

        /// <summary>
        /// Dictionary which contains the sums of each AEG in ka
        /// </summary>
        private Dictionary<string, decimal> aegTotalSums;

        /// <summary>
        /// Backing fields for the three Is...Enabled properties; UpdateAegMatrixesAvailability sets
        /// them so that exactly one of them is true after each call.
        /// </summary>
        private bool isAegMatrixGesamtEnabled;
        private bool isAegMatrixRepraesentativEnabled;
        private bool isAegYearMatrixEnabled;

        /// <summary>
        /// Base year of the year matrix: row i of AegYearMatrix holds year LaufendesFinanzjahr + i,
        /// so a year becomes a row index by subtracting this value (2023 with a base of 2020 is row
        /// 3).
        /// </summary>
        public int LaufendesFinanzjahr;

        /// <summary>
        /// Owner whose AegAuswahlListe, Aegs, Investitionen and Sonstige are changed when cells are
        /// ticked or cleared; its exact runtime type, Projekt or not, picks the number of year rows
        /// and which matrix is enabled.
        /// </summary>
        public LaufendeAuswirkungen ProjektOrLaufendeAuswirkungen;

        /// <summary>
        /// List of the selected AEGs
        /// </summary>
        public static List<AegJahrBase> AegsJahre;

        /// <summary>
        /// If true, the logic of an event handler will not be processed
        /// </summary>
        private bool SuppressCheck;

        private decimal totalNetResultsSum;
        private decimal totalRemainderSum;

        #endregion

        #region Properties

        /// <summary>
        /// Name of the model that will be displayed in the user interface
        /// </summary>
        public override string Name
        {
            // The display name comes from the resources, unlike the fixed UserFriendlyName set in
            // the constructor.
            get { return Resources.AegMatrix; }
        }


        /// <summary>
        /// Normalized representation of the AEG matrix for Projekt
        /// </summary>
        public DataTable AegMatrixGesamt { get; set; }


        /// <summary>
        /// Normalized, one row representation of the AEG matrix where no data is stored
        /// Purpose: when overall data have to be stored (similar to old PPM)
        /// </summary>
        public DataTable AegMatrixJahresunabhaengig { get; set; }


        /// <summary>
        /// Normalized representation of the AEG matrix for Laufenden Auswirkungen
        /// </summary>
        public DataTable AegMatrixRepraesentativ { get; set; }

        /// <summary>
        /// Dictionary which contains the sums of each AEG in ka. Allocation by using the standardized AEG ID
        /// </summary>
        public Dictionary<string, decimal> AegTotalSums
        {
            get { return aegTotalSums; }
            set
            {
                // Only a different dictionary instance counts as a change; adding or updating
                // entries in the existing dictionary raises no notification.
                if (aegTotalSums == value)
                {
                    return;
                }
                aegTotalSums = value;

                // Assignments made while ReadyToRaiseModelPropertyChangedEvent is off change the
                // value without notifying; the other enabled flags and totals below follow the
                // same pattern.
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => AegTotalSums);
                }
            }
        }


        /// <summary>
        /// Normalized year representation of the AEG matrix
        /// </summary>
        public DataTable AegYearMatrix { get; set; }


        /// <summary>
        /// Tells the view whether AegMatrixGesamt may be edited; within this class it is set only
        /// by UpdateAegMatrixesAvailability.
        /// </summary>
        public bool IsAegMatrixGesamtEnabled
        {
            get { return isAegMatrixGesamtEnabled; }
            set
            {
                if (isAegMatrixGesamtEnabled == value)
                {
                    return;
                }
                isAegMatrixGesamtEnabled = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsAegMatrixGesamtEnabled);
                }
            }
        }


        /// <summary>
        /// Tells the view whether AegMatrixRepraesentativ may be edited; within this class it is
        /// set only by UpdateAegMatrixesAvailability.
        /// </summary>
        public bool IsAegMatrixRepraesentativEnabled
        {
            get { return isAegMatrixRepraesentativEnabled; }
            set
            {
                if (isAegMatrixRepraesentativEnabled == value)
                {
                    return;
                }

                isAegMatrixRepraesentativEnabled = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsAegMatrixRepraesentativEnabled);
                }
            }
        }


        /// <summary>
        /// Tells the view whether AegYearMatrix may be edited; within this class it is set only by
        /// UpdateAegMatrixesAvailability.
        /// </summary>
        public bool IsAegYearMatrixEnabled
        {
            get { return isAegYearMatrixEnabled; }
            set
            {
                if (isAegYearMatrixEnabled == value)
                {
                    return;
                }
                isAegYearMatrixEnabled = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsAegYearMatrixEnabled);
                }
            }
        }

        public decimal TotalNetResultsSum
        {
            get { return totalNetResultsSum; }
            set
            {
                if (totalNetResultsSum != value)
                {
                    totalNetResultsSum = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => TotalNetResultsSum);
                    }
                }
            }
        }

        public decimal TotalRemainderSum
        {
            get { return totalRemainderSum; }
            set
            {
                if (totalRemainderSum != value)
                {
                    totalRemainderSum = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => TotalRemainderSum);
                    }
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the four tables with their starting rows and fills the id mapping and zeroed
        /// sums. Each table's ColumnChanging handler is subscribed only after its rows are added,
        /// so filling the initial rows fires no handler.
        /// </summary>
        public AegMatrix(int laufendesFinanzjahr, LaufendeAuswirkungen projektOrLaufendeAuswirkungen,
            bool isRepresentativeYear)
        {
            #region Create properties

            // The seven standardized AEG ids map to the columns Aeg1..Aeg7; the handlers search
            // this mapping by value to turn a column name back into an id, e.g. "Aeg3" gives
            // "Wkl".
            AegIDColumnNameMapping = new Dictionary<string, string>();
            AegIDColumnNameMapping.Add("Per", "Aeg1");
            AegIDColumnNameMapping.Add("bSA", "Aeg2");
            AegIDColumnNameMapping.Add("Wkl", "Aeg3");
            AegIDColumnNameMapping.Add("Tfa", "Aeg4");
            AegIDColumnNameMapping.Add("Inv", "Aeg5");
            AegIDColumnNameMapping.Add("EoVT", "Aeg6");
            AegIDColumnNameMapping.Add("Son", "Aeg7");

            // Every id starts with a zero sum, keyed the same way as the mapping.
            AegTotalSums = new Dictionary<string, decimal>();
            AegTotalSums.Add("Per", decimal.Zero);
            AegTotalSums.Add("bSA", decimal.Zero);
            AegTotalSums.Add("Wkl", decimal.Zero);
            AegTotalSums.Add("Tfa", decimal.Zero);
            AegTotalSums.Add("Inv", decimal.Zero);
            AegTotalSums.Add("EoVT", decimal.Zero);
            AegTotalSums.Add("Son", decimal.Zero);

            #endregion

            #region Store parameters

            // The ID is the same fixed text for every instance.
            base.ID = "AegMatrix";
            LaufendesFinanzjahr = laufendesFinanzjahr;
            ProjektOrLaufendeAuswirkungen = projektOrLaufendeAuswirkungen;

            UserFriendlyName = "AEG-Matrix";

            #endregion

            #region Jahresabhaengige Matrix

            DataColumn aegMatrixColumn;
            // Exact type comparison: only an instance of Projekt itself gets 30, and any other
            // type, including subclasses, gets 35. The row loop below is inclusive, so this yields
            // 31 or 36 year rows.
            int maxAnzahlAuswirkungsjahreWithoutSAJ =
                projektOrLaufendeAuswirkungen.GetType() == typeof(Projekt)
                    ? 30
                    : 35;

            AegYearMatrix = new DataTable("AegJahresMatrix");

            // The year column is a string, so the year numbers written below are stored as text
            // and later read back with int.Parse.
            aegMatrixColumn = new DataColumn("Jahr", typeof (string));
            AegYearMatrix.Columns.Add(aegMatrixColumn);

            // Aeg1..Aeg7 sit at ordinals 1 to 7 here and in the three single-row tables; the
            // handlers rely on this when they mirror a change by e.Column.Ordinal.
            for (int col = 0; col < 7; col++)
            {
                aegMatrixColumn = new DataColumn("Aeg" + (col + 1), typeof (bool));
                AegYearMatrix.Columns.Add(aegMatrixColumn);
            }
            // Three action cells whose names come from the resources. AegYearMatrix_ColumnChanging
            // catches writes to them by their shared name prefix and turns them into copy, paste
            // or delete of the row, so their values are never kept.
            aegMatrixColumn = new DataColumn(Resources.AegMatrixIndicateUserWantsToCopyRow, typeof (string));
            AegYearMatrix.Columns.Add(aegMatrixColumn);
            aegMatrixColumn = new DataColumn(Resources.AegMatrixIndicateUserWantsToPasteRow, typeof (string));
            AegYearMatrix.Columns.Add(aegMatrixColumn);
            aegMatrixColumn = new DataColumn(Resources.AegMatrixIndicateUserWantsToDeleteRow, typeof (string));
            AegYearMatrix.Columns.Add(aegMatrixColumn);
            // Marks rows outside the current duration; SetYearRowAvailability sets it, and rows
            // marked true are skipped when checking whether an AEG is still ticked in some year.
            aegMatrixColumn = new DataColumn("IsHidden", typeof (bool));
            AegYearMatrix.Columns.Add(aegMatrixColumn);

            for (int col = 0; col < 7; col++)
            {
                aegMatrixColumn = new DataColumn("Aeg" + (col + 1) + "Sum", typeof (decimal));
                AegYearMatrix.Columns.Add(aegMatrixColumn);
            }

            aegMatrixColumn = new DataColumn("Rest", typeof(decimal));
            AegYearMatrix.Columns.Add(aegMatrixColumn);
            aegMatrixColumn = new DataColumn("Nettoergebnis", typeof(decimal));
            AegYearMatrix.Columns.Add(aegMatrixColumn);

            DataRow aegMatrixRow;
            // Example: base year 2020 for a Projekt gives rows labelled 2020 up to 2050.
            for (int row = 0; row <= maxAnzahlAuswirkungsjahreWithoutSAJ; row++)
            {
                aegMatrixRow = AegYearMatrix.NewRow();
                aegMatrixRow[0] = laufendesFinanzjahr + row;

                // The split at Count - 7 writes false into every column from index 1 up to the
                // last seven and 0.00 into the last seven; the Jahr column at index 0 is left out
                // of both loops.
                for (int colFalse = 1; colFalse < AegYearMatrix.Columns.Count - 7; colFalse++)
                {
                    aegMatrixRow[colFalse] = false;
                }

                for (int colZero = AegYearMatrix.Columns.Count - 7; colZero < AegYearMatrix.Columns.Count; colZero++)
                {
                    aegMatrixRow[colZero] = 0.00;
                }

                AegYearMatrix.Rows.Add(aegMatrixRow);
            }
            // Subscribed only after all rows exist, so building the rows fires no handler.
            AegYearMatrix.ColumnChanging += AegYearMatrix_ColumnChanging;

            #endregion

            #region Jahresunabhaengige Matrix

            AegMatrixJahresunabhaengig = new DataTable("AegMatrixJahresunabhaengig");

            aegMatrixColumn = new DataColumn("Art", typeof (string));
            AegMatrixJahresunabhaengig.Columns.Add(aegMatrixColumn);
            for (int col = 0; col < 7; col++)
            {
                aegMatrixColumn = new DataColumn("Aeg" + (col + 1), typeof (bool));
                AegMatrixJahresunabhaengig.Columns.Add(aegMatrixColumn);
            }
            for (int col = 0; col < 7; col++)
            {
                aegMatrixColumn = new DataColumn("Aeg" + (col + 1) + "Sum", typeof (decimal));
                AegMatrixJahresunabhaengig.Columns.Add(aegMatrixColumn);
            }

            // Single row whose Art cell holds the resource text AegMatrixJahresunabhaengig;
            // HandleProposedRowAction compares against that text to refuse copying this row.
            aegMatrixRow = AegMatrixJahresunabhaengig.NewRow();
            aegMatrixRow[0] = Resources.AegMatrixJahresunabhaengig;

            for (int col = 1; col < AegMatrixJahresunabhaengig.Columns.Count - 7; col++)
            {
                aegMatrixRow[col] = false;
            }

            for (int col = AegMatrixJahresunabhaengig.Columns.Count - 7;
                 col < AegMatrixJahresunabhaengig.Columns.Count;
                 col++)
            {
                aegMatrixRow[col] = 0.00;
            }

            AegMatrixJahresunabhaengig.Rows.Add(aegMatrixRow);
            AegMatrixJahresunabhaengig.ColumnChanging += AegMatrixJahresunabhaengig_ColumnChanging;

            #endregion

            #region Gesamt AEG-Matrix

            AegMatrixGesamt = new DataTable("AegMatrixGesamt");

            aegMatrixColumn = new DataColumn("Art", typeof (string));
            AegMatrixGesamt.Columns.Add(aegMatrixColumn);
            for (int col = 0; col < 7; col++)
            {
                aegMatrixColumn = new DataColumn("Aeg" + (col + 1), typeof (bool));
                AegMatrixGesamt.Columns.Add(aegMatrixColumn);
            }
            for (int col = 0; col < 7; col++)
            {
                aegMatrixColumn = new DataColumn("Aeg" + (col + 1) + "Sum", typeof (decimal));
                AegMatrixGesamt.Columns.Add(aegMatrixColumn);
            }

            aegMatrixColumn = new DataColumn("Rest", typeof(decimal));
            AegMatrixGesamt.Columns.Add(aegMatrixColumn);
            aegMatrixColumn = new DataColumn("Nettoergebnis", typeof(decimal));
            AegMatrixGesamt.Columns.Add(aegMatrixColumn);

            aegMatrixRow = AegMatrixGesamt.NewRow();
            // The Art cell of the Gesamt row holds the base year as text.
            aegMatrixRow[0] = laufendesFinanzjahr.ToString();

            for (int col = 1; col < AegMatrixGesamt.Columns.Count - 7; col++)
            {
                aegMatrixRow[col] = false;
            }

            for (int col = AegMatrixGesamt.Columns.Count - 7; col < AegMatrixGesamt.Columns.Count; col++)
            {
                aegMatrixRow[col] = 0.00;
            }

            AegMatrixGesamt.Rows.Add(aegMatrixRow);
            AegMatrixGesamt.ColumnChanging += AegMatrixGesamt_ColumnChanging;

            #endregion

            #region Representativ AEG-Matrix

            AegMatrixRepraesentativ = new DataTable("AegMatrixRepraesentativ");

            aegMatrixColumn = new DataColumn("Art", typeof (string));
            AegMatrixRepraesentativ.Columns.Add(aegMatrixColumn);
            for (int col = 0; col < 7; col++)
            {
                aegMatrixColumn = new DataColumn("Aeg" + (col + 1), typeof (bool));
                AegMatrixRepraesentativ.Columns.Add(aegMatrixColumn);
            }
            for (int col = 0; col < 7; col++)
            {
                aegMatrixColumn = new DataColumn("Aeg" + (col + 1) + "Sum", typeof (decimal));
                AegMatrixRepraesentativ.Columns.Add(aegMatrixColumn);
            }
            aegMatrixColumn = new DataColumn("Rest", typeof(decimal));
            AegMatrixRepraesentativ.Columns.Add(aegMatrixColumn);
            aegMatrixColumn = new DataColumn("Nettoergebnis", typeof(decimal));
            AegMatrixRepraesentativ.Columns.Add(aegMatrixColumn);

            aegMatrixRow = AegMatrixRepraesentativ.NewRow();
            // The Art cell of the Repraesentativ row also holds the base year as text.
            aegMatrixRow[0] = laufendesFinanzjahr.ToString();

            for (int col = 1; col < AegMatrixRepraesentativ.Columns.Count - 7; col++)
            {
                aegMatrixRow[col] = false;
            }

            for (int col = AegMatrixRepraesentativ.Columns.Count - 7;
                 col < AegMatrixRepraesentativ.Columns.Count;
                 col++)
            {
                aegMatrixRow[col] = 0.00;
            }

            AegMatrixRepraesentativ.Rows.Add(aegMatrixRow);
            AegMatrixRepraesentativ.ColumnChanging += AegMatrixRepraesentativ_ColumnChanging;

            #endregion

            base.IsEnabled = true;

            // The user may not add child elements below this model.
            UserMayAddChildIParentElements = false;
        }

        #endregion

        /// <summary>
        /// Tritt ein, wenn sich Werte in AegMatrixGesamt Tabelle ändern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AegMatrixGesamt_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            string columnName;
            string aegId = "";


            // SuppressCheck is set while another handler or method mirrors a value into this
            // table; returning here stops the mirrored write from being confirmed, deleted or
            // mirrored again.
            if (SuppressCheck)
                return;


            if (e.ProposedValue == e.Row[e.Column])
                return;
            // Only Boolean writes, i.e. the Aeg1..Aeg7 check boxes, are handled; writes of sums
            // and other types pass through untouched.
            if (e.ProposedValue.GetType() != typeof (bool))
                return;


            // Clearing a tick: while ReadyToRaiseModelPropertyChangedEvent is off, the change is
            // simply accepted, with no prompt, no data deletion and no mirroring. While it is on,
            // the user must confirm before the AEG's data are removed.
            if (bool.Parse(e.ProposedValue.ToString()) == false)
            {
                //---Sicherheitsabfrage bei Löschen-Klick---

                // Only if real user interaction in view 
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    // ShowYesNoDialog returning false is treated as refusal.
                    if (
                        ServiceLocator.Current.GetInstance<IDialogService>()
                                      .ShowYesNoDialog(Resources.AegMatrixConfirmDelete, "Aktion bestätigen", "_Nein",
                                                       "_Ja") == false)
                    {
                        // ColumnChanging lets the handler replace the value about to be stored, so
                        // putting the current cell value back keeps the tick.
                        e.ProposedValue = e.Row[e.Column];

                        return;
                    }

                    // Reverse lookup in AegIDColumnNameMapping; if the column is not mapped, aegId
                    // stays empty and the deletion below is skipped.
                    columnName = e.Column.ColumnName;

                    // Find id of Aeg which column has been changed
                    foreach (var mapping in AegIDColumnNameMapping)
                    {
                        if (mapping.Value == columnName)
                        {
                            aegId = mapping.Key;
                            break;
                        }
                    }

                    // delete corresponding Year information
                    if (aegId != "")
                    {
                        // Clears the data for the base year only (DeleteAegJahr clears Inv and Son
                        // as a whole), then unselects the AEG in the owner's list.
                        DeleteAegJahr(aegId, LaufendesFinanzjahr);
                        ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, false);
                    }

                    // delete Aeg also in other tables
                    SuppressCheck = true;
                    // Mirrors the cleared tick into the year-independent table and into the first
                    // year row, using the same ordinal because Aeg1..Aeg7 share ordinals 1 to 7 in
                    // all four tables.
                    AegMatrixJahresunabhaengig.Rows[0][e.Column.Ordinal] = false;
                    AegYearMatrix.Rows[0][e.Column.Ordinal] = false;
                    SuppressCheck = false;
                } //end if
            }
            else
            {
                // Setting a tick asks for no confirmation and runs whether or not
                // ReadyToRaiseModelPropertyChangedEvent is set: the AEG is selected in the owner's
                // list and mirrored like the cleared case.
                columnName = e.Column.ColumnName;
                // Find id of Aeg which column has been changed
                foreach (var mapping in AegIDColumnNameMapping)
                {
                    if (mapping.Value == columnName)
                    {
                        aegId = mapping.Key;
                        break;
                    }
                }
                ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, true);

                // set Aeg also in other tables
                SuppressCheck = true;
                AegMatrixJahresunabhaengig.Rows[0][e.Column.Ordinal] = true;
                AegYearMatrix.Rows[0][e.Column.Ordinal] = true;
                SuppressCheck = false;
            } //end else
        } // end AegMatrixGesamt_ColumnChanging


        /// <summary>
        /// Tritt ein, wenn sich Werte in AegMatrixJahresunabhängig Tabelle ändern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AegMatrixJahresunabhaengig_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            string columnName;
            string aegId = "";


            // Same early exits and confirmation as the Gesamt handler; only the year passed to the
            // deletion and the partner tables differ.
            if (SuppressCheck)
                return;


            if (e.ProposedValue == e.Row[e.Column])
                return;
            if (e.ProposedValue.GetType() != typeof (bool))
                return;


            if (bool.Parse(e.ProposedValue.ToString()) == false)
            {
                //---Sicherheitsabfrage bei Löschen-Klick---

                // Only if real user interaction in view 
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    if (
                    ServiceLocator.Current.GetInstance<IDialogService>()
                                  .ShowYesNoDialog(Resources.AegMatrixConfirmDelete, "Aktion bestätigen", "_Nein",
                                                    "_Ja") == false)
                    {
                        e.ProposedValue = e.Row[e.Column];

                        return;
                    }

                        columnName = e.Column.ColumnName;

                        // Find id of Aeg which column has been changed 
                        foreach (var mapping in AegIDColumnNameMapping)
                        {
                            if (mapping.Value == columnName)
                            {
                                aegId = mapping.Key;
                                break;
                            }
                        }

                        // delete corresponding Year information
                        if (aegId != "")
                        {
                            // Passes year 0 instead of the base year; DeleteAegJahr ignores the
                            // year for Inv and Son and clears their whole collection.
                            DeleteAegJahr(aegId, 0);
                            ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, false);
                        }

                        // delete Aeg also in other tables
                        SuppressCheck = true;
                        // Mirrors into Gesamt and Repraesentativ, not into the year matrix.
                        AegMatrixGesamt.Rows[0][e.Column.Ordinal] = false;
                        AegMatrixRepraesentativ.Rows[0][e.Column.Ordinal] = false;
                        SuppressCheck = false;
                    } //end if
            }
            else
            {
                columnName = e.Column.ColumnName;
                // Find id of Aeg which column has been changed 
                foreach (var mapping in AegIDColumnNameMapping)
                {
                    if (mapping.Value == columnName)
                    {
                        aegId = mapping.Key;
                        break;
                    }
                }

                // Ticking in the year-independent table selects the AEG and mirrors the tick into
                // Gesamt and Repraesentativ without a prompt.
                ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, true);

                // set Aeg also in other tables
                SuppressCheck = true;
                AegMatrixGesamt.Rows[0][e.Column.Ordinal] = true;
                AegMatrixRepraesentativ.Rows[0][e.Column.Ordinal] = true;
                SuppressCheck = false;
            } //end else
        } //end AegMatrixJahresunabhaengig_ColumnChanging


        /// <summary>
        /// Tritt ein, wenn sich Werte in AegMatrixRepräsentativ Tabelle ändern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AegMatrixRepraesentativ_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            string columnName;
            string aegId = "";

            // Same flow as the Gesamt handler: clearing deletes the base-year data, and mirroring
            // goes to the year-independent table and the first year row.
            if (SuppressCheck)
                return;

            if (e.ProposedValue == e.Row[e.Column])
                return;
            if (e.ProposedValue.GetType() != typeof (bool))
                return;

            if (bool.Parse(e.ProposedValue.ToString()) == false)
            {
                //---Sicherheitsabfrage bei Löschen-Klick---

                // Only if real user interaction in view 
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    if (
                        ServiceLocator.Current.GetInstance<IDialogService>()
                                      .ShowYesNoDialog(Resources.AegMatrixConfirmDelete, "Aktion bestätigen", "_Nein",
                                                       "_Ja") == false)
                    {
                        e.ProposedValue = e.Row[e.Column];
                        return;
                    }

                    columnName = e.Column.ColumnName;

                    // Find id of Aeg which column has been changed                
                    foreach (var mapping in AegIDColumnNameMapping)
                    {
                        if (mapping.Value == columnName)
                        {
                            aegId = mapping.Key;
                            break;
                        }
                    }

                    // delete corresponding Year information
                    if (aegId != "")
                    {
                        DeleteAegJahr(aegId, LaufendesFinanzjahr);
                        ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, false);
                    }

                    // delete Aeg also in other tables
                    SuppressCheck = true;
                    AegMatrixJahresunabhaengig.Rows[0][e.Column.Ordinal] = false;
                    AegYearMatrix.Rows[0][e.Column.Ordinal] = false;
                    SuppressCheck = false;
                } //end if
            }
            else
            {
                columnName = e.Column.ColumnName;

                // Find id of Aeg which column has been changed                
                foreach (var mapping in AegIDColumnNameMapping)
                {
                    if (mapping.Value == columnName)
                    {
                        aegId = mapping.Key;
                        break;
                    }
                }
                ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, true);

                // set Aeg also in other tables
                SuppressCheck = true;
                AegMatrixJahresunabhaengig.Rows[0][e.Column.Ordinal] = true;
                AegYearMatrix.Rows[0][e.Column.Ordinal] = true;
                SuppressCheck = false;
            } //end else
        } //end AegMatrixRepraesentativ_ColumnChanging


        /// <summary>
        /// Tritt ein, wenn sich Werte in AegJahrResMatrix Tabelle ändern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AegYearMatrix_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            string columnName;
            string aegId = "";

            if (SuppressCheck)
                return;

            // Hidden columns
            if (e.Column.ColumnName == "IsHidden")
            {
                // IsHidden is bookkeeping written by SetYearRowAvailability and must not be taken
                // as an AEG tick, so hiding rows triggers no confirmation.
                return;
            }

            // Handle user action: copy, paste, delete
            if (e.Column.ColumnName.StartsWith(Resources.AegMatrixIndicationStartString))
            {
                // Any write to an action cell triggers the row action, whatever the value; the
                // proposed value is then replaced by the current one so the cell stays unchanged
                // and can be written again.
                HandleProposedRowAction(e.Column.ColumnName, e.Row, ProjektOrLaufendeAuswirkungen);

                e.ProposedValue = e.Row[e.Column];
                return;
            }

            if (e.ProposedValue == e.Row[e.Column])
                return;
            if (e.ProposedValue.GetType() != typeof (bool))
                return;

            if (bool.Parse(e.ProposedValue.ToString()) == false)
            {
                //---Sicherheitsabfrage bei Löschen-Klick---
                // Only if real user interaction in view 
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    // Same confirmation as the single-row handlers; a refusal restores the old
                    // value.
                    if (
                        ServiceLocator.Current.GetInstance<IDialogService>()
                                      .ShowYesNoDialog(Resources.AegMatrixConfirmDelete, "Aktion bestätigen", "_Nein",
                                                       "_Ja") == false)
                    {
                        e.ProposedValue = e.Row[e.Column];
                        return;
                    }

                    columnName = e.Column.ColumnName;

                    // Find id of Aeg which column has been changed                
                    foreach (var mapping in AegIDColumnNameMapping)
                    {
                        if (mapping.Value == columnName)
                        {
                            aegId = mapping.Key;
                            break;
                        }
                    }

                    // delete corresponding Year information
                    if (aegId != "")
                    {
                        // The year comes from the row's Jahr text, so clearing a tick removes only
                        // that year's data of the AEG, e.g. row "2023" clears year 2023.
                        var year = int.Parse(e.Row[0].ToString());
                        DeleteAegJahr(aegId, year);
                    }


                    // Remove in AegListe the entry that whole column ist set to false
                    if (columnName != "")
                    {
                        // The AEG stays selected while any other visible row still has it ticked.
                        // The changed row is skipped because its cell still holds the old value
                        // during ColumnChanging, and unparsable cells count as not ticked.
                        // Example: with ticks in 2021 and 2022, clearing 2022 keeps the AEG
                        // selected, and clearing 2021 afterwards unselects it.
                        bool emtyColumn = true;
                        foreach (DataRow row in AegYearMatrix.Rows)
                        {
                            if (row == e.Row) continue;
                            if (row["IsHidden"].ToString() == true.ToString()) continue;
                            bool value;
                            var converted = bool.TryParse(row[columnName].ToString(), out value);
                            if (!converted || !value) continue;
                            emtyColumn = false;
                            break;
                        }
                        if (emtyColumn)
                        {
                            ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, false);
                        }
                    }


                    // delete Aeg also in other tables
                    SuppressCheck = true;
                    // The single-row Gesamt and Repraesentativ tables are cleared even when other
                    // years still have the AEG ticked.
                    AegMatrixGesamt.Rows[0][e.Column.Ordinal] = false;
                    AegMatrixRepraesentativ.Rows[0][e.Column.Ordinal] = false;
                    SuppressCheck = false;
                }
            }
            else
            {
                // Ticking a year selects the AEG and mirrors the tick into Gesamt and
                // Repraesentativ without a prompt.
                columnName = e.Column.ColumnName;

                // Find id of Aeg which column has been changed                
                foreach (var mapping in AegIDColumnNameMapping)
                {
                    if (mapping.Value == columnName)
                    {
                        aegId = mapping.Key;
                        break;
                    }
                }

                ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, true);

                // set Aeg also in other tables
                SuppressCheck = true;
                AegMatrixGesamt.Rows[0][e.Column.Ordinal] = true;
                AegMatrixRepraesentativ.Rows[0][e.Column.Ordinal] = true;
                SuppressCheck = false;
            }
        }

        #region Public Member

        /// <summary>
        /// Ticks an AEG for a year from code. The five year-based ids go into year row jahr -
        /// LaufendesFinanzjahr, and Inv and Son go into the year-independent row. That write is not
        /// suppressed, so that table's handler selects the AEG and mirrors it. Gesamt and
        /// Repraesentativ are then set again under SuppressCheck. An id missing from the mapping
        /// throws KeyNotFoundException, and a year outside the year rows fails on the row index.
        /// </summary>
        public void ActivateAegYear(string aegId, int jahr)
        {
            if (aegId == "bSA" || aegId == "EoVT" || aegId == "Per" || aegId == "Tfa" || aegId == "Wkl")
            {
                AegYearMatrix.Rows[jahr - LaufendesFinanzjahr][AegIDColumnNameMapping[aegId]] = true;
            }
            else
            {
                AegMatrixJahresunabhaengig.Rows[0][AegIDColumnNameMapping[aegId]] = true;
            }

            SuppressCheck = true;
            AegMatrixGesamt.Rows[0][AegIDColumnNameMapping[aegId]] = true;
            AegMatrixRepraesentativ.Rows[0][AegIDColumnNameMapping[aegId]] = true;
            SuppressCheck = false;
        }


        /// <summary>
        /// Deletes one AEG in a given year
        /// </summary>
        /// <param name="aegId">AEGs ID (e.g. "Per")</param>
        /// <param name="jahr">Year</param>
        private void DeleteAegJahr(string aegId, int jahr)
        {
            // Year-based AEGs: the first entry in the owner's Aegs with this id clears the given
            // year; if there is no such entry, nothing happens.
            if (aegId == "bSA" || aegId == "EoVT" || aegId == "Per" || aegId == "Tfa" || aegId == "Wkl")
            {
                AegBase aeg = ProjektOrLaufendeAuswirkungen.Aegs.FirstOrDefault(item => item.AegId == aegId);
                if (aeg != null) aeg.ClearYear(jahr);
            }
            else
            {
                // Inv and Son are cleared as whole collections and jahr is ignored; any other id,
                // including an empty one, does nothing.
                if (aegId == "Inv") ProjektOrLaufendeAuswirkungen.Investitionen.Clear();
                else
                {
                    if (aegId == "Son") ProjektOrLaufendeAuswirkungen.Sonstige.Clear();
                }
            }
        }

        /// <summary>
        /// Handle user action by copying paste or deleting a row
        /// </summary>
        /// <param name="proposedAction"></param>
        /// <param name="row"></param>
        /// <param name="projektOrLaufendeAuswirkungen"></param>
        private void HandleProposedRowAction(string proposedAction, DataRow row,
                                             LaufendeAuswirkungen projektOrLaufendeAuswirkungen)
        {
            int index;

            // Copy: collects a copy of the selected year of each ticked year-based AEG (Aeg1 to
            // Aeg4 and Aeg6; Inv and Son in Aeg5 and Aeg7 are left out). The copies go into the
            // static AegsJahre, which all AegMatrix instances share, so a row copied in one matrix
            // can be pasted in another.
            if (proposedAction == Resources.AegMatrixIndicateUserWantsToCopyRow)
            {
                // The year-independent row's Art text is not a year and cannot be parsed, so it is
                // refused here.
                if (row[0].ToString() == Resources.AegMatrixJahresunabhaengig)
                {
                    // only valid for jahresabhaengige tables
                    return;
                }
                index = int.Parse(row[0].ToString());
                // A cell counts as ticked when its text equals "True"; CopyYear results that are
                // null are dropped.
                var aegJahre = new List<AegJahrBase>();
                AegJahrBase aegJahr;

                // transfer all selected Aeg from year to list

                if (row["Aeg1"].ToString() == true.ToString())
                {
                    Personalaufwand personalaufwand = projektOrLaufendeAuswirkungen.Personalaufwand;
                    aegJahr = personalaufwand.CopyYear(index);
                    if (aegJahr != null) aegJahre.Add(aegJahr);
                }

                if (row["Aeg2"].ToString() == true.ToString())
                {
                    BetrieblicherSachaufwand aeg = projektOrLaufendeAuswirkungen.BetrieblicherSachaufwand;
                    aegJahr = aeg.CopyYear(index);
                    if (aegJahr != null) aegJahre.Add(aegJahr);
                }

                if (row["Aeg3"].ToString() == true.ToString())
                {
                    Werkleistungen aeg = projektOrLaufendeAuswirkungen.Werkleistungen;
                    aegJahr = aeg.CopyYear(index);
                    if (aegJahr != null) aegJahre.Add(aegJahr);
                }

                if (row["Aeg4"].ToString() == true.ToString())
                {
                    Transferaufwendungen aeg = projektOrLaufendeAuswirkungen.Transferaufwand;
                    aegJahr = aeg.CopyYear(index);
                    if (aegJahr != null) aegJahre.Add(aegJahr);
                }

                if (row["Aeg6"].ToString() == true.ToString())
                {
                    EoVT aeg = projektOrLaufendeAuswirkungen.EoVT;
                    aegJahr = aeg.CopyYear(index);
                    if (aegJahr != null) aegJahre.Add(aegJahr);
                }

                // Replaces the previous copy, with an empty list when nothing is ticked.
                AegsJahre = aegJahre;
            }

            // Delete: here a true answer from the dialog means proceed, the same convention the
            // cell handlers use when they treat false as refusal.
            if (proposedAction == Resources.AegMatrixIndicateUserWantsToDeleteRow)
            {
                //---Sicherheitsabfrage bei Löschen-Klick---

                if (
                    ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(
                        Resources.AegMatrixConfirmDeleteRow, "Aktion bestätigen", "_Nein", "_Ja"))
                {
                    index = int.Parse(row[0].ToString());

                    // Each year-based AEG has that year's data cleared and its cell set to false
                    // under SuppressCheck, so the year handler neither asks again per cell nor
                    // mirrors; on this path the owner's AegAuswahlListe and the other tables are
                    // not touched.
                    SuppressCheck = true;
                    foreach (var mapping in AegIDColumnNameMapping)
                    {
                        if (mapping.Key != "Inv" && mapping.Key != "Son")
                        {
                            DeleteAegJahr(mapping.Key, index);
                            row[mapping.Value] = false;
                        }
                    }
                    SuppressCheck = false;
                }
            }

            if (proposedAction == Resources.AegMatrixIndicateUserWantsToPasteRow)
            {
                // Nothing happens until a copy has been made in any AegMatrix, because AegsJahre
                // is static.
                if (AegsJahre != null)
                {
                    index = int.Parse(row[0].ToString());
                    foreach (AegJahrBase sourceAegJahr in AegsJahre)
                    {
                        // Each copied year is matched to the owner's AEG with the same id and to
                        // its year whose Number equals the target row's year. For example, a copy
                        // from 2022 pasted on row 2025 writes into year 2025. Missing targets are
                        // skipped.
                        AegBase destinationAeg =
                            ProjektOrLaufendeAuswirkungen.Aegs.FirstOrDefault(
                                item => item.AegId == sourceAegJahr.AegId);
                        if (destinationAeg != null)
                        {
                            AegJahrBase destinationAegJahr =
                                destinationAeg.Jahre.FirstOrDefault(item => item.Number == index);
                            if (destinationAegJahr != null)
                            {
                                sourceAegJahr.CopyTo(destinationAegJahr);
                            }
                        }

                        // The tick is written without SuppressCheck, so the year handler runs for
                        // it, selects the AEG and mirrors it into Gesamt and Repraesentativ; it is
                        // set even when no target year was found.
                        string columnName = AegIDColumnNameMapping[sourceAegJahr.AegId];
                        AegYearMatrix.Rows[index - LaufendesFinanzjahr][columnName] = true;
                    }
                }
            }
        } // end HandleProposedRowAction


        /// <summary>
        /// Sets the enabled rows in the AEG year matrix by just marking the first n rows as enabled via the cell "IsHidden"
        /// </summary>
        /// <param name="dauer"></param>
        public void SetYearRowAvailability(int dauer)
        {
            // Example: dauer 5 on 31 rows shows rows 0 to 4 and hides rows 5 to 30, and a dauer
            // beyond the row count shows every row. Writes to IsHidden pass the year handler
            // untouched.
            int hiddenColumn = AegYearMatrix.Columns.IndexOf("IsHidden");
            for (int row = 0; row < Math.Min(dauer, AegYearMatrix.Rows.Count); row++)
            {
                AegYearMatrix.Rows[row][hiddenColumn] = false;
            }
            for (int row = dauer; row < AegYearMatrix.Rows.Count; row++)
            {
                AegYearMatrix.Rows[row][hiddenColumn] = true;
            }
            // Commits every pending change in the table, not only the IsHidden cells, and resets
            // each row's state to Unchanged.
            AegYearMatrix.AcceptChanges();
        }

        public void UpdateAegMatrixesAvailability(bool isRepresentativeYear)
        {
            // Exact type test as in the constructor. A representative year enables Gesamt for a
            // Projekt and Repraesentativ otherwise; a non-representative year enables only the
            // year matrix in both cases.
            if (ProjektOrLaufendeAuswirkungen.GetType() == typeof (Projekt))
            {
                if (isRepresentativeYear)
                {
                    IsAegMatrixGesamtEnabled = true;
                    IsAegMatrixRepraesentativEnabled = false;
                    IsAegYearMatrixEnabled = false;
                }
                else
                {
                    IsAegMatrixGesamtEnabled = false;
                    IsAegMatrixRepraesentativEnabled = false;
                    IsAegYearMatrixEnabled = true;
                }
            }
            else
            {
                if (isRepresentativeYear)
                {
                    IsAegMatrixGesamtEnabled = false;
                    IsAegMatrixRepraesentativEnabled = true;
                    IsAegYearMatrixEnabled = false;
                }
                else
                {
                    IsAegMatrixGesamtEnabled = false;
                    IsAegMatrixRepraesentativEnabled = false;
                    IsAegYearMatrixEnabled = true;
                }
            }
        }

        /// <summary>
        /// Updates in the UI the sum for one aeg
        /// </summary>
        /// <param name="aegId"></param>
        /// <param name="year"></param>
        /// <param name="sum"></param>
        public void UpdateAegSum(string aegId, int year, decimal sum)
        {
        }

        /// <summary>
        /// Updates all sums displayed in the UI by iterating through the tables
        /// </summary>
        public void UpdateAllCalculatedSums()
        {
        }

        /// <summary>
        /// Changes the current financing year and the datatable column names accordingly
        /// </summary>
        /// <param name="newYear">Number of the new year</param>
        /// <returns></returns>
        public string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            return "";
        }

        /// <summary>
        /// Updates the remainder sum to the table value
        /// </summary>
        /// <param name="year"></param>
        public void UpdateRemainderSum(int year)
        {
        }

        /// <summary>
        /// Updates in the UI the sum for one aeg by iterating through one line in the table
        /// </summary>
        /// <param name="aegId"></param>
        /// <param name="year"></param>
        public void UpdateTotalAegSum(string aegId, int year)
        {
        }

        /// <summary>
        /// Updates in the UI the sums for all AEG
        /// </summary>
        public void UpdateTotalSums()
        {
        }
        #endregion
    }
}
