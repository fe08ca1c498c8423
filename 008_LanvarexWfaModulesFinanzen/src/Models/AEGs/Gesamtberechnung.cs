/*
 * Keeps four parallel tables (Bund, Länder, Gemeinden, Sozialversicherungsträger) that split a
 * project's totals across the financial years of its duration, and checks that each split adds up.
 * Every table has the same layout: column 0 holds a year or a label, and columns 1 to 8 hold
 * decimals for expense, payout, revenue and deposit, first without and then from investments. Row
 * 0 holds the totals to be split, then come one row per year, an "other years" row and a
 * control-sum row. UpdateCalculations resizes the tables to the project duration and fills them
 * from the project's AEGs and investments. The ColumnChanged handler recomputes the control sum
 * and the shortfall flags on every edit, CheckChildrenConsistency turns those flags into messages,
 * and GetGroupedResult builds a summary table with one column per year.
 */
using System;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
    /// <summary>
    /// Questionnaire element for the overall split; it is created disabled and owns the four
    /// GesamtberechnungDataTable instances for its whole lifetime.
    /// </summary>
    public class Gesamtberechnung : ParentElement
    {
        /// <summary>
        /// Number of year rows that GetGroupedResult uses; UpdateCalculations copies it from
        /// Projekt.Dauer.
        /// </summary>
        protected int dauer;

        /// <summary>
        /// Set from the result of UpdateDataTable, so a table counts as enabled only if the project
        /// has non-zero amounts for that body.
        /// </summary>
        private bool isBundDataTableEnabled;

        private bool isLaenderDataTableEnabled;

        private bool isGemeindenDataTableEnabled;

        private bool isSozialversicherungstraegerDataTableEnabled;

        protected int laufendesFinanzjahr;

        /// <summary>
        /// Source of the duration, the AEG lists and the investments; every recalculation reads
        /// through it.
        /// </summary>
        private Projekt Projekt;

        /// <summary>
        /// Reentrancy guard: set while DataTable_ColumnChanged writes the control-sum cell, so that
        /// write does not start another recalculation.
        /// </summary>
        private bool suppressCheck;

        /// <summary>
        /// Backs IsGruppierungActive; nothing else in this class reads it.
        /// </summary>
        private bool isGruppierungActive;

        /// <summary>
        /// Returns one line per body whose split does not match its row-0 totals, built only from
        /// the Has_Fehlbetrag flags that DataTable_ColumnChanged keeps current; an empty string
        /// means consistent or not checked.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            string message = "";

            // A disabled element is never reported as inconsistent, whatever its tables contain.
            if (!IsEnabled)
            {
                LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Die Gesamtberechnung ist nicht aktiviert, daher wird die Konsistenz nicht geprüft.");
                return "";
            }

            // If UpdateCalculations found no amounts for any body, there is nothing to check.
            if (!IsBundDataTableEnabled && !IsLaenderDataTableEnabled && !IsGemeindenDataTableEnabled && !IsSozialversicherungstraegerDataTableEnabled)
            {
                LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) +
                    "Keine der Tabellen der Gesamtberechnung ist aktiviert, daher wird die Konsistenz nicht geprüft.");
                return "";
            }

            // Each body's six shortfall flags (columns 1, 2, 3, 4, 6 and 8) are ORed together, so
            // one bad column is enough to report that body once.
            Models.AEGs.GesamtberechnungDataTable table = BundDataTable;

            if (table.Aufwand_o_Invest_Has_Fehlbetrag || table.Auszahlung_Invest_Has_Fehlbetrag ||
                table.Auszahlung_o_Invest_Has_Fehlbetrag || table.Einzahlung_Invest_Has_Fehlbetrag || table.Einzahlung_o_Invest_Has_Fehlbetrag || table.Ertrag_o_Invest_Has_Fehlbetrag)
            {
                // The breadcrumb and UserFriendlyName prefix places the message in the
                // questionnaire path, and each message ends with a newline so the reports can be
                // concatenated.
                message += GetBreadCrumb() + UserFriendlyName + " > " + "Die Aufteilung der Aufwendungen und Erträge für den Bund ist fehlerhaft." + Environment.NewLine;
            }

            table = LaenderDataTable;

            if (table.Aufwand_o_Invest_Has_Fehlbetrag || table.Auszahlung_Invest_Has_Fehlbetrag ||
                table.Auszahlung_o_Invest_Has_Fehlbetrag || table.Einzahlung_Invest_Has_Fehlbetrag || table.Einzahlung_o_Invest_Has_Fehlbetrag || table.Ertrag_o_Invest_Has_Fehlbetrag)
            {
                message += GetBreadCrumb() + UserFriendlyName + " > " + "Die Aufteilung der Aufwendungen und Erträge für die Länder ist fehlerhaft." + Environment.NewLine;
            }

            table = GemeindenDataTable;

            if (table.Aufwand_o_Invest_Has_Fehlbetrag || table.Auszahlung_Invest_Has_Fehlbetrag ||
                table.Auszahlung_o_Invest_Has_Fehlbetrag || table.Einzahlung_Invest_Has_Fehlbetrag || table.Einzahlung_o_Invest_Has_Fehlbetrag || table.Ertrag_o_Invest_Has_Fehlbetrag)
            {
                message += GetBreadCrumb() + UserFriendlyName + " > " + "Die Aufteilung der Aufwendungen und Erträge für die Gemeinden ist fehlerhaft." + Environment.NewLine;
            }

            table = SozialversicherungstraegerDataTable;

            if (table.Aufwand_o_Invest_Has_Fehlbetrag || table.Auszahlung_Invest_Has_Fehlbetrag ||
                table.Auszahlung_o_Invest_Has_Fehlbetrag || table.Einzahlung_Invest_Has_Fehlbetrag || table.Einzahlung_o_Invest_Has_Fehlbetrag || table.Ertrag_o_Invest_Has_Fehlbetrag)
            {
                message += GetBreadCrumb() + UserFriendlyName + " > " + "Die Aufteilung der Aufwendungen und Erträge für die Sozialversicherungsträger ist fehlerhaft." + Environment.NewLine;
            }

            return message;
        }

        /// <summary>
        /// The display name comes from the resource file, not from the ID set in the constructor.
        /// </summary>
        public override string Name { get { return Properties.Resources.AufteilungGesamtberechnung; } }

        /// <summary>
        /// Layout is fixed by the constructor: column 0 is "Jahr", then eight decimal columns; rows
        /// are totals, years, other years and control sum.
        /// </summary>
        public Models.AEGs.GesamtberechnungDataTable BundDataTable { set; get; }

        /// <summary>
        /// Number of financial years shown; GetInitializedDataTable and the Populate methods loop
        /// over it.
        /// </summary>
        public int Dauer
        {
            get
            {
                return dauer;
            }
            set
            {
                // Setting the same value again returns early and raises no PropertyChanged event.
                if (dauer == value)
                {
                    return;
                }

                dauer = value;

                // Change notification is sent only once the base class reports it is ready, so
                // values set during construction stay silent.
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => Dauer);
                }
            }
        }

        public Models.AEGs.GesamtberechnungDataTable LaenderDataTable { set; get; }

        public Models.AEGs.GesamtberechnungDataTable GemeindenDataTable { set; get; }

        /// <summary>
        /// Enables or disables the Bund table; UpdateCalculations sets it, and the Check and
        /// Populate methods return early or skip the table when it is false.
        /// </summary>
        public bool IsBundDataTableEnabled
        {
            get
            {
                return isBundDataTableEnabled;
            }
            set
            {
                if (isBundDataTableEnabled == value)
                {
                    return;
                }

                isBundDataTableEnabled = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsBundDataTableEnabled);
                }
            }
        }

        public bool IsLaenderDataTableEnabled
        {
            get
            {
                return isLaenderDataTableEnabled;
            }
            set
            {
                if (isLaenderDataTableEnabled == value)
                {
                    return;
                }

                isLaenderDataTableEnabled = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsLaenderDataTableEnabled);
                }
            }
        }

        public bool IsGemeindenDataTableEnabled
        {
            get
            {
                return isGemeindenDataTableEnabled;
            }
            set
            {
                if (isGemeindenDataTableEnabled == value)
                {
                    return;
                }

                isGemeindenDataTableEnabled = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsGemeindenDataTableEnabled);
                }
            }
        }

        public bool IsSozialversicherungstraegerDataTableEnabled
        {
            get
            {
                return isSozialversicherungstraegerDataTableEnabled;
            }
            set
            {
                if (isSozialversicherungstraegerDataTableEnabled == value)
                {
                    return;
                }

                isSozialversicherungstraegerDataTableEnabled = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsSozialversicherungstraegerDataTableEnabled);
                }
            }
        }

        /// <summary>
        /// First financial year; year rows and summary columns are numbered from it upward.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }
            set
            {
                if (laufendesFinanzjahr == value)
                {
                    return;
                }

                laufendesFinanzjahr = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        public Models.AEGs.GesamtberechnungDataTable SozialversicherungstraegerDataTable { set; get; }

        /// <summary>
        /// Builds the four tables with identical columns and three initial rows, attaches the
        /// shared ColumnChanged handler and leaves the element disabled; the projekt must be
        /// non-null before UpdateCalculations is called.
        /// </summary>
        public Gesamtberechnung(int laufendesFinanzjahr, Projekt projekt)
        {
            // set fixed models
            LaufendesFinanzjahr = laufendesFinanzjahr;
            Projekt = projekt;

            ID = "Gesamtberechnung";
            UserFriendlyName = "Gesamtberechnung";

            #region BUND

            // Each table is named after its body, and UpdateCalculations passes the same string as
            // the filter key for that body.
            BundDataTable = new GesamtberechnungDataTable("Bund");

            // Column order is relied on by index everywhere else: 1 Aufwand, 2 Auszahlungen, 3
            // Erträge, 4 Einzahlungen without investments, then 5 to 8 the same four from
            // investments.
            DataColumn column = new DataColumn("Jahr", typeof(string));
            BundDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtaufwandOhneInvestitionen, typeof(decimal));
            BundDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtauszahlungenOhneInvestitionen, typeof(decimal));
            BundDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtertraegeOhneInvestitionen, typeof(decimal));
            BundDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamteinzahlungenOhneInvestitionen, typeof(decimal));
            BundDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtaufwandAusInvestitionen, typeof(decimal));
            BundDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtauszahlungenAusInvestitionen, typeof(decimal));
            BundDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtertraegeAusInvestitionen, typeof(decimal));
            BundDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamteinzahlungenAusInvestitionen, typeof(decimal));
            BundDataTable.Columns.Add(column);

            // Three rows before any update: row 0 for totals, row 1 which becomes the "other
            // years" row, and row 2 for the control sum; year rows are later inserted between row
            // 0 and the "other years" row.
            for (int i = 0; i < 3; i++)
            {
                DataRow row = BundDataTable.NewRow();
                BundDataTable.Rows.Add(row);
            }

            // The handler is attached only after the initial rows exist and is shared by all four
            // tables; it finds its table from the changed row.
            BundDataTable.ColumnChanged += DataTable_ColumnChanged;

            #endregion

            #region Länder

            LaenderDataTable = new GesamtberechnungDataTable("Länder");

            column = new DataColumn("Jahr", typeof(string));
            LaenderDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtaufwandOhneInvestitionen, typeof(decimal));
            LaenderDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtauszahlungenOhneInvestitionen, typeof(decimal));
            LaenderDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtertraegeOhneInvestitionen, typeof(decimal));
            LaenderDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamteinzahlungenOhneInvestitionen, typeof(decimal));
            LaenderDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtaufwandAusInvestitionen, typeof(decimal));
            LaenderDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtauszahlungenAusInvestitionen, typeof(decimal));
            LaenderDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtertraegeAusInvestitionen, typeof(decimal));
            LaenderDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamteinzahlungenAusInvestitionen, typeof(decimal));
            LaenderDataTable.Columns.Add(column);

            for (int i = 0; i < 3; i++)
            {
                DataRow row = LaenderDataTable.NewRow();
                LaenderDataTable.Rows.Add(row);
            }

            LaenderDataTable.ColumnChanged += DataTable_ColumnChanged;

            #endregion

            #region Gemeinden

            GemeindenDataTable = new GesamtberechnungDataTable("Gemeinden");

            column = new DataColumn("Jahr", typeof(string));
            GemeindenDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtaufwandOhneInvestitionen, typeof(decimal));
            GemeindenDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtauszahlungenOhneInvestitionen, typeof(decimal));
            GemeindenDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtertraegeOhneInvestitionen, typeof(decimal));
            GemeindenDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamteinzahlungenOhneInvestitionen, typeof(decimal));
            GemeindenDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtaufwandAusInvestitionen, typeof(decimal));
            GemeindenDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtauszahlungenAusInvestitionen, typeof(decimal));
            GemeindenDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtertraegeAusInvestitionen, typeof(decimal));
            GemeindenDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamteinzahlungenAusInvestitionen, typeof(decimal));
            GemeindenDataTable.Columns.Add(column);

            for (int i = 0; i < 3; i++)
            {
                DataRow row = GemeindenDataTable.NewRow();
                GemeindenDataTable.Rows.Add(row);
            }

            GemeindenDataTable.ColumnChanged += DataTable_ColumnChanged;

            #endregion

            #region Sozialversicherungsträger

            SozialversicherungstraegerDataTable = new GesamtberechnungDataTable("Sozialversicherungsträger");

            column = new DataColumn("Jahr", typeof(string));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtaufwandOhneInvestitionen, typeof(decimal));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtauszahlungenOhneInvestitionen, typeof(decimal));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtertraegeOhneInvestitionen, typeof(decimal));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamteinzahlungenOhneInvestitionen, typeof(decimal));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtaufwandAusInvestitionen, typeof(decimal));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtauszahlungenAusInvestitionen, typeof(decimal));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamtertraegeAusInvestitionen, typeof(decimal));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            column = new DataColumn(Properties.Resources.GesamteinzahlungenAusInvestitionen, typeof(decimal));
            SozialversicherungstraegerDataTable.Columns.Add(column);

            for (int i = 0; i < 3; i++)
            {
                DataRow row = SozialversicherungstraegerDataTable.NewRow();
                SozialversicherungstraegerDataTable.Rows.Add(row);
            }

            SozialversicherungstraegerDataTable.ColumnChanged += DataTable_ColumnChanged;

            #endregion

            // The element starts disabled, so CheckChildrenConsistency reports nothing until
            // something enables it.
            IsEnabled = false;
        }

        /// <summary>
        /// After any cell edit, re-sums that column over the year rows and the "other years" row,
        /// writes the sum to the control-sum row, and records how far it falls short of the row-0
        /// total. Example: row 0 column 2 = 1000, year rows 400 and 500, other years empty → sum
        /// 900, control cell 900, Auszahlung_o_Invest_Fehlbetrag = 100 and its flag true.
        /// </summary>
        private void DataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            Models.AEGs.GesamtberechnungDataTable table = e.Row.Table as Models.AEGs.GesamtberechnungDataTable;

            int rowNumberMax = table.Rows.Count;

            DataRow currentRow = e.Row;

            // Rows 0 and the year rows are handled alike, so changing a total in row 0 also
            // refreshes that column's shortfall.
            int rowNumberCurrent = table.Rows.IndexOf(e.Row);

            int columnNumber = e.Column.Ordinal;

            // Set while this handler writes the control-sum cell; that write raises ColumnChanged
            // again and must not recurse.
            if (suppressCheck)
            {
                return;
            }

            // Column 0 holds labels and years, and the last row is the computed control sum, so
            // edits there trigger nothing.
            if (columnNumber == 0 || rowNumberCurrent == rowNumberMax - 1)
            {
                return;
            }

            decimal total;

            // An empty row-0 cell (DBNull turns into an empty string) does not parse and counts as
            // a total of zero.
            if (!decimal.TryParse(table.Rows[0][columnNumber].ToString(), out total))
            {
                total = decimal.Zero;
            }

            decimal sum = decimal.Zero;
            string input;
            decimal parsed;

            // Durchlaufe alle jeweiligen Jahres Rows. Die letzte Row wird als Gesamtsummen Row genutzt. Diese wird bei jedem Change neu berechnet.
            for (int i = 1; i < rowNumberMax - 1; i++)
            {
                // The loop stops before the control-sum row but includes the "other years" row at
                // Count - 2. Empty cells fail to parse and are skipped, not treated as errors.
                input = table.Rows[i][columnNumber].ToString();

                if (decimal.TryParse(input, out parsed))
                {
                    sum = sum + parsed;
                }
            }

            // The guard is raised only around the write into the control-sum row, because that
            // assignment raises ColumnChanged itself.
            suppressCheck = true;

            // Columns 5 and 7 get no control sum here; their year values and the "other years"
            // remainder are computed by UpdateDataTable instead.
            if (columnNumber != 5 && columnNumber != 7)
            {
                table.Rows[rowNumberMax - 1][columnNumber] = sum;
            }

            suppressCheck = false;

            // Both sides are rounded to cents before comparing, so differences below one cent do
            // not count. Math.Round rounds half to even, so 0.125 becomes 0.12.
            decimal diff = Math.Round(total, 2) - Math.Round(sum, 2);

            // Columns 5 and 7 have no case, so they never set a shortfall flag. The other six
            // columns each store the difference and set the matching flag to diff != 0.
            switch (columnNumber)
            {
                case 1:

                    table.Aufwand_o_Invest_Fehlbetrag = diff;

                    if (diff != decimal.Zero)
                    {
                        table.Aufwand_o_Invest_Has_Fehlbetrag = true;
                    }
                    else
                    {
                        table.Aufwand_o_Invest_Has_Fehlbetrag = false;
                    }

                    break;
                case 2:

                    table.Auszahlung_o_Invest_Fehlbetrag = diff;

                    if (diff != decimal.Zero)
                    {
                        table.Auszahlung_o_Invest_Has_Fehlbetrag = true;
                    }
                    else
                    {
                        table.Auszahlung_o_Invest_Has_Fehlbetrag = false;
                    }

                    break;
                case 3:

                    table.Ertrag_o_Invest_Fehlbetrag = diff;

                    if (diff != decimal.Zero)
                    {
                        table.Ertrag_o_Invest_Has_Fehlbetrag = true;
                    }
                    else
                    {
                        table.Ertrag_o_Invest_Has_Fehlbetrag = false;
                    }

                    break;
                case 4:

                    table.Einzahlung_o_Invest_Fehlbetrag = diff;

                    if (diff != decimal.Zero)
                    {
                        table.Einzahlung_o_Invest_Has_Fehlbetrag = true;
                    }
                    else
                    {
                        table.Einzahlung_o_Invest_Has_Fehlbetrag = false;
                    }

                    break;
                case 6:

                    table.Auszahlung_Invest_Fehlbetrag = diff;

                    if (diff != decimal.Zero)
                    {
                        table.Auszahlung_Invest_Has_Fehlbetrag = true;
                    }
                    else
                    {
                        table.Auszahlung_Invest_Has_Fehlbetrag = false;
                    }

                    break;
                case 8:

                    table.Einzahlung_Invest_Fehlbetrag = diff;

                    if (diff != decimal.Zero)
                    {
                        table.Einzahlung_Invest_Has_Fehlbetrag = true;
                    }
                    else
                    {
                        table.Einzahlung_Invest_Has_Fehlbetrag = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Full recalculation: copies the project duration, then rebuilds each body's table and
        /// enables it only if the project has amounts for that body. It must run before
        /// GetGroupedResult so the table rows match Dauer.
        /// </summary>
        public void UpdateCalculations()
        {
            // Dauer is copied first, because GetGroupedResult later relies on it matching the row
            // counts that UpdateDataTable sets up from the same Projekt.Dauer.
            Dauer = Projekt.Dauer;

            DataTable table = BundDataTable;
            // The string passed here is the body filter for the investment and AEG sums; it
            // matches the name given to the table in the constructor.
            IsBundDataTableEnabled = UpdateDataTable(table, "Bund");

            table = LaenderDataTable;
            IsLaenderDataTableEnabled = UpdateDataTable(table, "Länder");

            table = GemeindenDataTable;
            IsGemeindenDataTableEnabled = UpdateDataTable(table, "Gemeinden");

            table = SozialversicherungstraegerDataTable;
            IsSozialversicherungstraegerDataTableEnabled = UpdateDataTable(table, "Sozialversicherungsträger");
        }

        /// <summary>
        /// Rebuilds one body's table and returns true when the body has any non-zero amount:
        /// per-year investment expense or revenue, a non-zero AEG sum, or positive acquisition
        /// costs or sale prices. Each cell it writes raises ColumnChanged, so the control sums and
        /// flags update as it goes.
        /// </summary>
        private bool UpdateDataTable(DataTable table, string koerperschaft)
        {
            DataRow      row;
            decimal      summeAnnuitaet              = decimal.Zero;
            decimal      summeAbschreibungen         = decimal.Zero;
            decimal      summeAnschaffungkostenDB;
            decimal      summeAbschreibungenDB;
            decimal      summeErtrag                 = decimal.Zero;
            decimal      summeErtragDB;
            decimal      summeVerkaufspreise;

            int          jahr            = Projekt.Dauer;

            bool         retval          = false;

            // Table.Rows.Count - 3 is the current number of year rows, because row 0, the "other
            // years" row and the control-sum row are always present. Example: 3 rows and Dauer 2 →
            // add 2; 6 rows and Dauer 1 → remove 2.
            if (table.Rows.Count - 3 < Projekt.Dauer)
            {
                int toAdd = Projekt.Dauer - (table.Rows.Count - 3);

                for (int i = 0; i < toAdd; i++)
                {
                    row = table.NewRow();
                    // Inserting at Count - 2 puts each new row just before the "other years" row,
                    // so the last two rows keep their roles.
                    table.Rows.InsertAt(row, table.Rows.Count - 2);
                }
            }
            else if (table.Rows.Count - 3 > Projekt.Dauer)
            {
                int toDel = table.Rows.Count - 3 - Projekt.Dauer;

                for (int i = 0; i < toDel; i++)
                {
                    // Count - 3 is always the last year row, so removing there shortens the year
                    // range from its end and leaves the trailing two rows in place.
                    table.Rows.RemoveAt(table.Rows.Count - 3);
                }
            }

            // recalc the depreciations &
            // Update the AfA

            foreach (Models.AEGs.Investitionen.Investition item in Projekt.Investitionen.GetaetigteInvestitionen)
            {
                // Each investment recalculates first and the collection second, all before any of
                // the sums below are read. This runs again for each of the four bodies.
                item.UpdateCalculations();
            }

            Projekt.Investitionen.UpdateCalculations();

            // Year rows run from 1 to Count - 3. Row i gets year LaufendesFinanzjahr + i - 1 taken
            // from the project's BetrieblicherSachaufwand, so with a start year Y and Dauer 3 the
            // years are Y, Y+1, Y+2.
            for (int i = 1; i < table.Rows.Count - 2; i++)
            {
                summeAnnuitaet = 0m;
                jahr = Projekt.BetrieblicherSachaufwand.LaufendesFinanzjahr + i - 1;
                row = table.Rows[i];
                row[0] = jahr;
                
                // Column 5 gets that year's rounded investment expense and column 7 that year's
                // rounded investment revenue for this body. The running sums are kept to work out
                // the "other years" remainder later.
                summeAnnuitaet = BedeckungErlaeuterungen.GetRoundedValue(Projekt.Investitionen.GetSummeAufwendungen(jahr, koerperschaft));
                row[5] = summeAnnuitaet;
                summeAbschreibungen += summeAnnuitaet;

                summeAnnuitaet = BedeckungErlaeuterungen.GetRoundedValue(Projekt.Investitionen.GetSummeErtraege(jahr, koerperschaft));
                row[7] = summeAnnuitaet;
                summeErtrag += summeAnnuitaet;
            }

            // Only a positive per-year expense or revenue enables the table here; the later checks
            // can still enable it.
            if (summeAbschreibungen > Decimal.Zero || summeErtrag > Decimal.Zero)
            {
                retval = true;
            }

            #region BundDaten

            // Row 0 holds the totals to be split. Both expense columns (1 and 2) get the same
            // filtered AEG expense sum, and both revenue columns (3 and 4) the same AEG revenue
            // sum.
            row = table.Rows[0];

            summeAnnuitaet = decimal.Zero;

            // Each AEG contributes its sum filtered by this body; the true argument is passed as
            // it stands.
            foreach (AegBase item in Projekt.AegsMitAufwendungen)
            {
                summeAnnuitaet += item.GetFilteredSum(koerperschaft, true);
            }

            // Any non-zero total enables the table, negative ones included, unlike the investment
            // checks further down, which test for greater than zero.
            if (summeAnnuitaet != Decimal.Zero)
            {
                retval = true;
            }

            row[0] = Properties.Resources.GesamtberechnungAufzuteilendeSummen;
            row[1] = BedeckungErlaeuterungen.GetRoundedValue(Math.Round(summeAnnuitaet, 2));
            row[2] = BedeckungErlaeuterungen.GetRoundedValue(Math.Round(summeAnnuitaet, 2));
            
            summeAnnuitaet = decimal.Zero;

            foreach (AegBase aeg in Projekt.AegsMitErtraegen)
            {
                summeAnnuitaet += aeg.GetFilteredSum(koerperschaft, true);
            }

            if (summeAnnuitaet != Decimal.Zero)
            {
                retval = true;
            }

            row[3] = BedeckungErlaeuterungen.GetRoundedValue(Math.Round(summeAnnuitaet, 2));
            row[4] = BedeckungErlaeuterungen.GetRoundedValue(Math.Round(summeAnnuitaet, 2));

            #endregion // BundDaten

            // Investment totals for row 0: column 5 total depreciation, 6 acquisition costs, 7
            // total profits, 8 sale prices. Only acquisition costs and sale prices affect the
            // return value here.
            summeAbschreibungenDB = Projekt.Investitionen.GetTotalDepreciation(koerperschaft);
            row[5] = BedeckungErlaeuterungen.GetRoundedValue(Math.Round(summeAbschreibungenDB, 2));

            summeAnschaffungkostenDB = Projekt.Investitionen.GetSummeAnschaffungskosten(koerperschaft);
            row[6] = BedeckungErlaeuterungen.GetRoundedValue(Math.Round(summeAnschaffungkostenDB, 2));

            if (summeAnschaffungkostenDB > Decimal.Zero)
            {
                retval = true;
            }

            summeErtragDB = Projekt.Investitionen.GetTotalProfits(koerperschaft);

            row[7] = BedeckungErlaeuterungen.GetRoundedValue(Math.Round(summeErtragDB, 2));

            summeVerkaufspreise = Projekt.Investitionen.GetSummeVerkaufspreise(koerperschaft);
            row[8] = BedeckungErlaeuterungen.GetRoundedValue(Math.Round(summeVerkaufspreise, 2));

            if (summeVerkaufspreise > Decimal.Zero)
            {
                retval = true;
            }

            // The "other years" row gets whatever part of the depreciation and profit totals falls
            // outside the listed years. Example: total 1200, years 400 + 400 → 400 in column 5.
            row = table.Rows[table.Rows.Count - 2];

            row[0] = Properties.Resources.AndereJahre;

            // Here the unrounded total minus the sum of rounded yearly values is rounded, so the
            // year rows plus this row match the row-0 total up to that rounding.
            row[5] = BedeckungErlaeuterungen.GetRoundedValue(summeAbschreibungenDB - summeAbschreibungen);

            row[7] = BedeckungErlaeuterungen.GetRoundedValue(summeErtragDB - summeErtrag);

            // Only the label is set; the control-sum values come from DataTable_ColumnChanged.
            table.Rows[table.Rows.Count - 1][0] = Properties.Resources.GesamtberechnungKontrollsumme;

            if (retval)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Renumbers the year rows of all four tables from newYear upward without recalculating any
        /// amounts. It always returns an empty string.
        /// </summary>
        public virtual string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            string message = "";

            LaufendesFinanzjahr = newYear;

            DataRow row;
            
            // Same range as UpdateDataTable: rows 1 to Count - 3, so row 0 and the last two rows
            // keep their labels.
            for (int i = 1; i < BundDataTable.Rows.Count - 2; i++)
            {
                row = BundDataTable.Rows[i];
                row[0] = newYear + i - 1;
            }

            for (int i = 1; i < LaenderDataTable.Rows.Count - 2; i++)
            {
                row = LaenderDataTable.Rows[i];
                row[0] = newYear + i - 1;
            }

            for (int i = 1; i < GemeindenDataTable.Rows.Count - 2; i++)
            {
                row = GemeindenDataTable.Rows[i];
                row[0] = newYear + i - 1;
            }

            for (int i = 1; i < SozialversicherungstraegerDataTable.Rows.Count - 2; i++)
            {
                row = SozialversicherungstraegerDataTable.Rows[i];
                row[0] = newYear + i - 1;
            }

            return message;
        }

        /// <summary>
        /// Unlike the other properties, it raises PropertyChanged on every real change without
        /// checking ReadyToRaiseModelPropertyChangedEvent.
        /// </summary>
        public bool IsGruppierungActive
        {
            get
            {
                return isGruppierungActive;
            }
            set
            {
                if (isGruppierungActive == value)
                {
                    return;
                }

                isGruppierungActive = value;

                RaisePropertyChanged(() => IsGruppierungActive);
            }
        }
        

        /// <summary>
        /// True if any row from 1 to Count - 2 has a non-zero, parseable value in column 6 (payouts
        /// from investments) of the Bund table. The "other years" row is included, the control-sum
        /// row is not. A disabled table always gives false.
        /// </summary>
        public bool CheckBundHasAuszahlungen()
        {
            if (!IsBundDataTableEnabled)
            {
                return false;
            }

            decimal value;

            for (int i = 1; i < BundDataTable.Rows.Count - 1; i++)
            {
                // Cells that do not parse, such as empty ones, are skipped rather than ending the
                // scan.
                if (decimal.TryParse(BundDataTable.Rows[i][6].ToString(), out value))
                {
                    if (value != decimal.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same scan as CheckBundHasAuszahlungen, but over column 8 (deposits from investments).
        /// </summary>
        public bool CheckBundHasEinzahlungen()
        {
            if (!IsBundDataTableEnabled)
            {
                return false;
            }

            decimal value;

            for (int i = 1; i < BundDataTable.Rows.Count - 1; i++)
            {
                if (decimal.TryParse(BundDataTable.Rows[i][8].ToString(), out value))
                {
                    if (value != decimal.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gemeinden version of the column-6 scan over rows 1 to Count - 2; false when the table is
        /// disabled.
        /// </summary>
        public bool CheckGemeindenHasAuszahlungen()
        {
            if (!IsGemeindenDataTableEnabled)
            {
                return false;
            }

            decimal value;

            for (int i = 1; i < GemeindenDataTable.Rows.Count - 1; i++)
            {
                if (decimal.TryParse(GemeindenDataTable.Rows[i][6].ToString(), out value))
                {
                    if (value != decimal.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gemeinden version of the column-8 scan; false when the table is disabled.
        /// </summary>
        public bool CheckGemeindenHasEinzahlungen()
        {
            if (!IsGemeindenDataTableEnabled)
            {
                return false;
            }

            decimal value;

            for (int i = 1; i < GemeindenDataTable.Rows.Count - 1; i++)
            {
                if (decimal.TryParse(GemeindenDataTable.Rows[i][8].ToString(), out value))
                {
                    if (value != decimal.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Länder version of the column-6 scan; false when the table is disabled.
        /// </summary>
        public bool CheckLaenderHasAuszahlungen()
        {
            if (!IsLaenderDataTableEnabled)
            {
                return false;
            }

            decimal value;

            for (int i = 1; i < LaenderDataTable.Rows.Count - 1; i++)
            {
                if (decimal.TryParse(LaenderDataTable.Rows[i][6].ToString(), out value))
                {
                    if (value != decimal.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Länder version of the column-8 scan; false when the table is disabled.
        /// </summary>
        public bool CheckLaenderHasEinzahlungen()
        {
            if (!IsLaenderDataTableEnabled)
            {
                return false;
            }

            decimal value;

            for (int i = 1; i < LaenderDataTable.Rows.Count - 1; i++)
            {
                if (decimal.TryParse(LaenderDataTable.Rows[i][8].ToString(), out value))
                {
                    if (value != decimal.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sozialversicherungsträger version of the column-6 scan; false when the table is
        /// disabled.
        /// </summary>
        public bool CheckSozialversicherungstraegerHasAuszahlungen()
        {
            if (!IsSozialversicherungstraegerDataTableEnabled)
            {
                return false;
            }

            decimal value;

            for (int i = 1; i < SozialversicherungstraegerDataTable.Rows.Count - 1; i++)
            {
                if (decimal.TryParse(SozialversicherungstraegerDataTable.Rows[i][6].ToString(), out value))
                {
                    if (value != decimal.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sozialversicherungsträger version of the column-8 scan; false when the table is
        /// disabled.
        /// </summary>
        public bool CheckSozialversicherungstraegerHasEinzahlungen()
        {
            if (!IsSozialversicherungstraegerDataTableEnabled)
            {
                return false;
            }

            decimal value;

            for (int i = 1; i < SozialversicherungstraegerDataTable.Rows.Count - 1; i++)
            {
                if (decimal.TryParse(SozialversicherungstraegerDataTable.Rows[i][8].ToString(), out value))
                {
                    if (value != decimal.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Builds a new summary table: one overall net row, then optional payout and deposit rows
        /// per body in the order Bund, Länder, Gemeinden, Sozialversicherungsträger. It assumes
        /// UpdateCalculations has run, so Dauer year rows exist in every enabled table.
        /// </summary>
        public DataTable GetGroupedResult()
        {
            DataTable table = GetInitializedDataTable();

            PopulateDataTableGesamt(table);
            PopulateDataTableForBund(table);
            PopulateDataTableForLaender(table);
            PopulateDataTableForGemeinden(table);
            PopulateDataTableForSozialversicherungstraeger(table);

            return table;
        }

        /// <summary>
        /// Two text columns, then one decimal column per year, named after the year. With Dauer 2
        /// and LaufendesFinanzjahr Y, columns 2 and 3 are named Y and Y+1.
        /// </summary>
        private DataTable GetInitializedDataTable()
        {
            DataTable table = new DataTable("Gesamtsumme Investitionen");

            // Column 0 carries the overall row's label and column 1 the per-body row labels; the
            // names are used as they stand.
            DataColumn column = new DataColumn("Gesamtsume", typeof(string));
            table.Columns.Add(column);

            column = new DataColumn("Anteil", typeof(string));
            table.Columns.Add(column);

            for (int year = 0; year < Dauer; year++)
            {
                column = new DataColumn((LaufendesFinanzjahr + year).ToString(), typeof(decimal));
                table.Columns.Add(column);
            }

            return table;
        }

        /// <summary>
        /// For each year, adds column 8 and subtracts column 6 across all enabled bodies and writes
        /// the net into the single overall row. Example: Bund 300 deposits and 500 payouts, Länder
        /// 100 and 0 → −100.
        /// </summary>
        private void PopulateDataTableGesamt(DataTable table)
        {
            decimal summe;
            
            decimal gesamtsummeAnschaffungkosten = decimal.Zero;
            decimal gesamtsummeAbschreibungen = decimal.Zero;

            DataRow row = table.NewRow();

            table.Rows.Add(row);

            row[0] = "Nettofinanzierung aus Investitionen GESAMT";

            // Result column i maps to source row i - 1, so result column 2 reads year row 1. This
            // holds only while the sources have at least Dauer year rows.
            for (int i = 2; i < Dauer + 2; i++)
            {
                // Both accumulators restart for each year, so each cell is the net of that year
                // only.
                summe = decimal.Zero;
                gesamtsummeAbschreibungen = decimal.Zero;
                gesamtsummeAnschaffungkosten = decimal.Zero;

                if (IsBundDataTableEnabled)
                {
                    // On a failed parse TryParse sets summe to zero, so empty cells add nothing.
                    // The first accumulator takes column 8 and the second column 6.
                    decimal.TryParse(BundDataTable.Rows[i - 1][8].ToString(), out summe);
                    gesamtsummeAbschreibungen = gesamtsummeAbschreibungen + summe;
                    decimal.TryParse(BundDataTable.Rows[i - 1][6].ToString(), out summe);
                    gesamtsummeAnschaffungkosten = gesamtsummeAnschaffungkosten + summe;
                }

                if (IsLaenderDataTableEnabled)
                {
                    decimal.TryParse(LaenderDataTable.Rows[i - 1][8].ToString(), out summe);
                    gesamtsummeAbschreibungen = gesamtsummeAbschreibungen + summe;
                    decimal.TryParse(LaenderDataTable.Rows[i - 1][6].ToString(), out summe);
                    gesamtsummeAnschaffungkosten = gesamtsummeAnschaffungkosten + summe;
                }

                if (IsGemeindenDataTableEnabled)
                {
                    decimal.TryParse(GemeindenDataTable.Rows[i - 1][8].ToString(), out summe);
                    gesamtsummeAbschreibungen = gesamtsummeAbschreibungen + summe;
                    decimal.TryParse(GemeindenDataTable.Rows[i - 1][6].ToString(), out summe);
                    gesamtsummeAnschaffungkosten = gesamtsummeAnschaffungkosten + summe;

                }

                if (IsSozialversicherungstraegerDataTableEnabled)
                {
                    decimal.TryParse(SozialversicherungstraegerDataTable.Rows[i - 1][8].ToString(), out summe);
                    gesamtsummeAbschreibungen = gesamtsummeAbschreibungen + summe;
                    decimal.TryParse(SozialversicherungstraegerDataTable.Rows[i - 1][6].ToString(), out summe);
                    gesamtsummeAnschaffungkosten = gesamtsummeAnschaffungkosten + summe;
                }

                row[i] = gesamtsummeAbschreibungen - gesamtsummeAnschaffungkosten;
            }
        }

        /// <summary>
        /// Adds a Bund payout row (column 6) and a deposit row (column 8), each only when the
        /// matching Check method finds a non-zero value. Year cells copy year rows 1 to Dauer.
        /// </summary>
        private void PopulateDataTableForBund(DataTable table)
        {
            if (IsBundDataTableEnabled)
            {
                DataRow row;
                decimal value;

                // The check also counts the "other years" row, while the copy loop below reads
                // only the year rows.
                if (CheckBundHasAuszahlungen())
                {
                    row = table.NewRow();
                    table.Rows.Add(row);

                    row[1] = "Davon Auszahlungen Bund";

                    for (int i = 2; i < Dauer + 2; i++)
                    {
                        value = decimal.Zero;
                        // The prior zero assignment is not needed for the result: TryParse sets
                        // value to zero itself when the cell does not parse.
                        decimal.TryParse(BundDataTable.Rows[i - 1][6].ToString(), out value);
                        row[i] = value;
                    }
                }

                if (CheckBundHasEinzahlungen())
                {
                    row = table.NewRow();
                    table.Rows.Add(row);

                    row[1] = "Davon Einzahlungen Bund";

                    for (int i = 2; i < Dauer + 2; i++)
                    {
                        value = decimal.Zero;
                        decimal.TryParse(BundDataTable.Rows[i - 1][8].ToString(), out value);
                        row[i] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the Bund version for the Gemeinden table: column 6 as payouts, column 8 as
        /// deposits, each row added only when the check finds non-zero values.
        /// </summary>
        private void PopulateDataTableForGemeinden(DataTable table)
        {
            if (IsGemeindenDataTableEnabled)
            {
                DataRow row;
                decimal value;

                if (CheckGemeindenHasAuszahlungen())
                {
                    row = table.NewRow();
                    table.Rows.Add(row);

                    row[1] = "Davon Auszahlungen Gemeinden";

                    for (int i = 2; i < Dauer + 2; i++)
                    {
                        value = decimal.Zero;
                        decimal.TryParse(GemeindenDataTable.Rows[i - 1][6].ToString(), out value);
                        row[i] = value;
                    }
                }

                if (CheckGemeindenHasEinzahlungen())
                {
                    row = table.NewRow();
                    table.Rows.Add(row);

                    row[1] = "Davon Einzahlungen Gemeinden";

                    for (int i = 2; i < Dauer + 2; i++)
                    {
                        value = decimal.Zero;
                        decimal.TryParse(GemeindenDataTable.Rows[i - 1][8].ToString(), out value);
                        row[i] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the Bund version for the Länder table; its rows are added after the Bund rows
        /// and before the Gemeinden rows.
        /// </summary>
        private void PopulateDataTableForLaender(DataTable table)
        {
            if (IsLaenderDataTableEnabled)
            {
                DataRow row;
                decimal value;

                if (CheckLaenderHasAuszahlungen())
                {
                    row = table.NewRow();
                    table.Rows.Add(row);

                    row[1] = "Davon Auszahlungen Länder";

                    for (int i = 2; i < Dauer + 2; i++)
                    {
                        value = decimal.Zero;
                        decimal.TryParse(LaenderDataTable.Rows[i - 1][6].ToString(), out value);
                        row[i] = value;
                    }
                }

                if (CheckLaenderHasEinzahlungen())
                {
                    row = table.NewRow();
                    table.Rows.Add(row);

                    row[1] = "Davon Einzahlungen Länder";

                    for (int i = 2; i < Dauer + 2; i++)
                    {
                        value = decimal.Zero;
                        decimal.TryParse(LaenderDataTable.Rows[i - 1][8].ToString(), out value);
                        row[i] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the Bund version for the Sozialversicherungsträger table; its rows, if any, come
        /// last in the summary.
        /// </summary>
        private void PopulateDataTableForSozialversicherungstraeger(DataTable table)
        {
            if (IsSozialversicherungstraegerDataTableEnabled)
            {
                DataRow row;
                decimal value;

                if (CheckSozialversicherungstraegerHasAuszahlungen())
                {
                    row = table.NewRow();
                    table.Rows.Add(row);

                    row[1] = "Davon Auszahlungen Sozialversicherungsträger";

                    for (int i = 2; i < Dauer + 2; i++)
                    {
                        value = decimal.Zero;
                        decimal.TryParse(SozialversicherungstraegerDataTable.Rows[i - 1][6].ToString(), out value);
                        row[i] = value;
                    }
                }

                if (CheckSozialversicherungstraegerHasEinzahlungen())
                {
                    row = table.NewRow();
                    table.Rows.Add(row);

                    row[1] = "Davon Einzahlungen Sozialversicherungsträger";

                    for (int i = 2; i < Dauer + 2; i++)
                    {
                        value = decimal.Zero;
                        decimal.TryParse(SozialversicherungstraegerDataTable.Rows[i - 1][8].ToString(), out value);
                        row[i] = value;
                    }
                }
            }
        }
    }
}
