/*
 * Builds and checks the coverage section of the finance model. It derives yearly amounts to be
 * covered for the federal level and for Länder, Gemeinden and Sozialversicherungsträger from the
 * Projekt, LaufendeAuswirkungen and EUBudget parts of FinanzenModel, then compares the federal
 * amounts with the coverage rows a user enters. UpdateCalculations is the entry point: it fills
 * BundSummenDataTable, then BundKontrollSummenDataTable, then the six tables of the other bodies,
 * and sets the enabled flags from whether any non-zero value was found. Table event handlers keep
 * the control sums and the last column of the other bodies' tables current during editing, and
 * CheckChildrenConsistency turns non-zero control sums and incomplete coverage rows into error
 * text. The year columns of the three Bund tables map to calendar years through the
 * ExtendedProperties keys Jahr1 to Jahr5, which UpdateLaufendesFinanzjahr moves forward or back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using System.Data;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using System.ComponentModel;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    /// <summary>
    /// Starts disabled and adds the BFRG question as its child. It owns nine DataTables built in
    /// the constructor, and the update methods address their cells by ordinal rather than by name.
    /// Inserting or reordering a column therefore shifts every index used in the calculations and
    /// control sums below.
    /// </summary>
    public class Bedeckung : ParentElement
    {
        /// <summary>
        /// Source of Projekt, LaufendeAuswirkungen and EUBudget for every recalculation, so it must
        /// be non-null before UpdateCalculations or CheckChildrenConsistency run.
        /// UpdateBundSummenDataTable takes a model argument but still reads EUBudget and the
        /// Gesamtberechnung flag through this field.
        /// </summary>
        FinanzenModel FinanzenModel;

        public override string Name
        {
            // The display name comes from the resource file, while ID and UserFriendlyName are
            // fixed strings set in the constructor.
            get { return Properties.Resources.Bedeckung; }
        }

        // Observable Properties //

        bool areAndereGebietskoerperschaftenEnabled;
        /// <summary>
        /// UpdateCalculations sets this to true when either the Länder tables or the Gemeinden
        /// tables hold a non-zero value. Sozialversicherungsträger have their own flag and do not
        /// count here.
        /// </summary>
        public bool AreAndereGebietskoerperschaftenEnabled
        {
            get { return areAndereGebietskoerperschaftenEnabled; }
            set
            {
                if (areAndereGebietskoerperschaftenEnabled != value)
                {
                    areAndereGebietskoerperschaftenEnabled = value;
                    // The field changes whenever the value differs, but PropertyChanged is raised
                    // only while ReadyToRaiseModelPropertyChangedEvent is true. Setting the same
                    // value again raises nothing. The other observable properties in this class
                    // follow the same pattern.
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => AreAndereGebietskoerperschaftenEnabled);
                }
            }
        }

        bool areBundDataTablesEnabled;
        /// <summary>
        /// Holds the return value of UpdateBundSummenDataTable, so it is true when any of the five
        /// years had a non-zero federal sum. While it is false, GetBedeckungBund returns zero and
        /// UpdateCalculations leaves the control sums as they were.
        /// </summary>
        public bool AreBundDataTablesEnabled
        {
            get { return areBundDataTablesEnabled; }
            set
            {
                if (areBundDataTablesEnabled != value)
                {
                    areBundDataTablesEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => AreBundDataTablesEnabled);
                }
            }
        }

        bool areLaenderDataTablesEnabled;
        /// <summary>
        /// This is the OR of the Länder Projekt flag and the Länder LaufendeAuswirkungen flag,
        /// recomputed on each UpdateCalculations.
        /// </summary>
        public bool AreLaenderDataTablesEnabled
        {
            get { return areLaenderDataTablesEnabled; }
            set
            {
                if (areLaenderDataTablesEnabled != value)
                {
                    areLaenderDataTablesEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => AreLaenderDataTablesEnabled);
                }
            }
        }

        bool areGemeindenDataTablesEnabled;
        /// <summary>
        /// This is the OR of the two Gemeinden table flags, recomputed on each UpdateCalculations.
        /// </summary>
        public bool AreGemeindenDataTablesEnabled
        {
            get { return areGemeindenDataTablesEnabled; }
            set
            {
                if (areGemeindenDataTablesEnabled != value)
                {
                    areGemeindenDataTablesEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => AreGemeindenDataTablesEnabled);
                }
            }
        }

        bool areSozialversicherungstraegerDataTablesEnabled;
        /// <summary>
        /// This is the OR of the two Sozialversicherungsträger table flags.
        /// CheckChildrenConsistency also runs its checks when only this flag is set.
        /// </summary>
        public bool AreSozialversicherungstraegerDataTablesEnabled
        {
            get { return areSozialversicherungstraegerDataTablesEnabled; }
            set
            {
                if (areSozialversicherungstraegerDataTablesEnabled != value)
                {
                    areSozialversicherungstraegerDataTablesEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => AreSozialversicherungstraegerDataTablesEnabled);
                }
            }
        }

        /// <summary>
        /// These are the choices for column 0 of BundDataTable. Each read builds a new collection,
        /// so edits to a returned instance are lost. The last entry must match, character for
        /// character, the text UpdateBundKontrollSummenDataTable compares against, because only
        /// rows with exactly that text are booked as savings.
        /// </summary>
        public static ObservableCollection<string> Bedeckungsarten
        {
            get
            {
                return new ObservableCollection<string>()
                {
                    "gem. BFG bzw. BFRG", 
                    "durch Umschichtung", 
                    "durch Entnahme von Rücklagen", 
                    "durch Mehreinzahlungen", 
                    "Einsparung / reduzierte Auszahlung"
                };
            }
        }

        /// <summary>
        /// Holds the upper year of the BFRG range as text. It starts at LaufendesFinanzjahr + 3 and
        /// is replaced by the part after the dash when an answer to the question is parsed.
        /// </summary>
        protected internal string Bfrg_Bis { get; set; }

        /// <summary>
        /// Holds the lower year of the BFRG range as text. It starts at LaufendesFinanzjahr and is
        /// replaced by the part before the dash of a parsed answer.
        /// </summary>
        protected internal string Bfrg_Von { get; set; }
        
        int bfrgJahr1;
        /// <summary>
        /// BfrgJahr1 to BfrgJahr5 are always five consecutive years. The constructor and
        /// UpdateLaufendesFinanzjahr start them at the financial year itself. A parsed BFRG answer
        /// starts them one year before its lower year, for example 2013 to 2017 for a range
        /// beginning in 2014.
        /// </summary>
        public int BfrgJahr1
        {
            get { return bfrgJahr1; }
            set
            {
                if (bfrgJahr1 != value)
                {
                    bfrgJahr1 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BfrgJahr1);
                }
            }
        }

        int bfrgJahr2;
        public int BfrgJahr2
        {
            get { return bfrgJahr2; }
            set
            {
                if (bfrgJahr2 != value)
                {
                    bfrgJahr2 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BfrgJahr2);
                }
            }
        }

        int bfrgJahr3;
        public int BfrgJahr3
        {
            get { return bfrgJahr3; }
            set
            {
                if (bfrgJahr3 != value)
                {
                    bfrgJahr3 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BfrgJahr3);
                }
            }
        }

        int bfrgJahr4;
        public int BfrgJahr4
        {
            get { return bfrgJahr4; }
            set
            {
                if (bfrgJahr4 != value)
                {
                    bfrgJahr4 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BfrgJahr4);
                }
            }
        }

        int bfrgJahr5;
        public int BfrgJahr5
        {
            get { return bfrgJahr5; }
            set
            {
                if (bfrgJahr5 != value)
                {
                    bfrgJahr5 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BfrgJahr5);
                }
            }
        }

        /// <summary>
        /// Coverage rows entered by the user. Column 0 holds the kind from Bedeckungsarten and
        /// column 1 the detail budget number. Columns 2 to 6 hold the amounts for Jahr1 to Jahr5,
        /// and columns 7 and 8 hold Anmerkungen and Erlaeuterungen.
        /// </summary>
        public DataTable BundDataTable
        {
            get;
            set;
        }

        /// <summary>
        /// Has the same nine-column layout as BundDataTable and exactly two rows. Its year cells
        /// hold the part of the required amounts not yet matched by coverage rows, and zero means
        /// fully covered.
        /// </summary>
        public DataTable BundKontrollSummenDataTable
        {
            get;
            set;
        }

        decimal bundSumme1Fehlbetrag;
        public decimal BundSumme1Fehlbetrag
        {
            get { return bundSumme1Fehlbetrag; }
            set
            {
                if (bundSumme1Fehlbetrag != value)
                {
                    bundSumme1Fehlbetrag = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme1Fehlbetrag);
                }
            }
        }

        decimal bundSumme2Fehlbetrag;
        public decimal BundSumme2Fehlbetrag
        {
            get { return bundSumme2Fehlbetrag; }
            set
            {
                if (bundSumme2Fehlbetrag != value)
                {
                    bundSumme2Fehlbetrag = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme2Fehlbetrag);
                }
            }
        }

        decimal bundSumme3Fehlbetrag;
        public decimal BundSumme3Fehlbetrag
        {
            get { return bundSumme3Fehlbetrag; }
            set
            {
                if (bundSumme3Fehlbetrag != value)
                {
                    bundSumme3Fehlbetrag = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme3Fehlbetrag);
                }
            }
        }

        decimal bundSumme4Fehlbetrag;
        public decimal BundSumme4Fehlbetrag
        {
            get { return bundSumme4Fehlbetrag; }
            set
            {
                if (bundSumme4Fehlbetrag != value)
                {
                    bundSumme4Fehlbetrag = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme4Fehlbetrag);
                }
            }
        }

        decimal bundSumme5Fehlbetrag;
        public decimal BundSumme5Fehlbetrag
        {
            get { return bundSumme5Fehlbetrag; }
            set
            {
                if (bundSumme5Fehlbetrag != value)
                {
                    bundSumme5Fehlbetrag = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme5Fehlbetrag);
                }
            }
        }

        /// <summary>
        /// BundSumme1NichtKorrekt to BundSumme5NichtKorrekt are numbered like the year columns, and
        /// the constructor sets all five to true.
        /// </summary>
        bool bundSumme1NichtKorrekt;
        public bool BundSumme1NichtKorrekt
        {
            get { return bundSumme1NichtKorrekt; }
            set
            {
                if (bundSumme1NichtKorrekt != value)
                {
                    bundSumme1NichtKorrekt = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme1NichtKorrekt);
                }
            }
        }

        bool bundSumme2NichtKorrekt;
        public bool BundSumme2NichtKorrekt
        {
            get { return bundSumme2NichtKorrekt; }
            set
            {
                if (bundSumme2NichtKorrekt != value)
                {
                    bundSumme2NichtKorrekt = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme2NichtKorrekt);
                }
            }
        }

        bool bundSumme3NichtKorrekt;
        public bool BundSumme3NichtKorrekt
        {
            get { return bundSumme3NichtKorrekt; }
            set
            {
                if (bundSumme3NichtKorrekt != value)
                {
                    bundSumme3NichtKorrekt = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme3NichtKorrekt);
                }
            }
        }

        bool bundSumme4NichtKorrekt;
        public bool BundSumme4NichtKorrekt
        {
            get { return bundSumme4NichtKorrekt; }
            set
            {
                if (bundSumme4NichtKorrekt != value)
                {
                    bundSumme4NichtKorrekt = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme4NichtKorrekt);
                }
            }
        }

        bool bundSumme5NichtKorrekt;
        public bool BundSumme5NichtKorrekt
        {
            get { return bundSumme5NichtKorrekt; }
            set
            {
                if (bundSumme5NichtKorrekt != value)
                {
                    bundSumme5NichtKorrekt = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => BundSumme5NichtKorrekt);
                }
            }
        }

        /// <summary>
        /// Target sums per year. Column 0 is a label and columns 1 to 5 hold Jahr1 to Jahr5, one
        /// column fewer in front than BundDataTable. Row 0 holds positive parts, row 1 negative
        /// parts and row 2 their sum.
        /// </summary>
        public DataTable BundSummenDataTable
        {
            get;
            set;
        }

        bool isGemeindenLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Each Is...DataTableEnabled flag stores what UpdateAndereKoerperschaftenDataTables
        /// returned for its table, that is, whether any year there had a non-zero input. The
        /// Are...Enabled flags combine these pairs.
        /// </summary>
        public bool IsGemeindenLaufendeAuswirkungenDataTableEnabled
        {
            get { return isGemeindenLaufendeAuswirkungenDataTableEnabled; }
            set
            {
                if (isGemeindenLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isGemeindenLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsGemeindenLaufendeAuswirkungenDataTableEnabled);
                }
            }
        }

        bool isGemeindenProjektDataTableEnabled;
        public bool IsGemeindenProjektDataTableEnabled
        {
            get { return isGemeindenProjektDataTableEnabled; }
            set
            {
                if (isGemeindenProjektDataTableEnabled != value)
                {
                    isGemeindenProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsGemeindenProjektDataTableEnabled);
                }
            }
        }

        bool isLaenderLaufendeAuswirkungenDataTableEnabled;
        public bool IsLaenderLaufendeAuswirkungenDataTableEnabled
        {
            get { return isLaenderLaufendeAuswirkungenDataTableEnabled; }
            set
            {
                if (isLaenderLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isLaenderLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsLaenderLaufendeAuswirkungenDataTableEnabled);
                }
            }
        }

        bool isLaenderProjektDataTableEnabled;
        public bool IsLaenderProjektDataTableEnabled
        {
            get { return isLaenderProjektDataTableEnabled; }
            set
            {
                if (isLaenderProjektDataTableEnabled != value)
                {
                    isLaenderProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsLaenderProjektDataTableEnabled);
                }
            }
        }

        bool isSozialversicherungstraegerLaufendeAuswirkungenDataTableEnabled;
        public bool IsSozialversicherungstraegerLaufendeAuswirkungenDataTableEnabled
        {
            get { return isSozialversicherungstraegerLaufendeAuswirkungenDataTableEnabled; }
            set
            {
                if (isSozialversicherungstraegerLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isSozialversicherungstraegerLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsSozialversicherungstraegerLaufendeAuswirkungenDataTableEnabled);
                }
            }
        }

        bool isSozialversicherungstraegerProjektDataTableEnabled;
        public bool IsSozialversicherungstraegerProjektDataTableEnabled
        {
            get { return isSozialversicherungstraegerProjektDataTableEnabled; }
            set
            {
                if (isSozialversicherungstraegerProjektDataTableEnabled != value)
                {
                    isSozialversicherungstraegerProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsSozialversicherungstraegerProjektDataTableEnabled);
                }
            }
        }

        /// <summary>
        /// Layout shared by the six tables of the other bodies. Column 0 is the year as text,
        /// columns 1 to 3 are computed, column 4 is edited by the user, and column 5 is column 2
        /// minus column 4. There is one row per year of the Dauer of the Projekt or
        /// LaufendeAuswirkungen the table is built from.
        /// </summary>
        public DataTable LaenderProjektDataTable
        {
            get;
            set;
        }
        
        public DataTable LaenderLaufendeAuswirkungenDataTable
        {
            get;
            set;
        }
        
        public DataTable GemeindenProjektDataTable
        {
            get;
            set;
        }
        
        public DataTable GemeindenLaufendeAuswirkungenDataTable
        {
            get;
            set;
        }

        protected int laufendesFinanzjahr;
        /// <summary>
        /// Base year of all tables. Jahr1 of each Bund table and the first row of each other-body
        /// table refer to it, and each AEG query asks for LaufendesFinanzjahr plus a year offset.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get { return laufendesFinanzjahr; }
            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        protected double maxLengthErlaeuterung;
        /// <summary>
        /// The constructor sets this to 2000. Unlike the other properties here, the setter raises
        /// no change notification.
        /// </summary>
        public double MaxLengthErlaeuterung
        {
            get { return maxLengthErlaeuterung; }
            set
            {
                if (maxLengthErlaeuterung != value)
                {
                    maxLengthErlaeuterung = value;
                }
            }
        }

        /// <summary>
        /// Holds the Sozialversicherungsträger figures derived from Projekt, using the shared
        /// six-column layout.
        /// </summary>
        public DataTable SozialversicherungstraegerProjektDataTable
        {
            get;
            set;
        }

        public DataTable SozialversicherungstraegerLaufendeAuswirkungenDataTable
        {
            get;
            set;
        }

        /// <summary>
        /// Child question added to Children in the constructor. Any property change on it runs
        /// BfrgFrage_PropertyChanged, which reparses the answer into the BFRG years.
        /// </summary>
        protected internal BfrgFrage bfrgFrage;




        // Construction // 
 
        public Bedeckung(int laufendesFinanzjahr, FinanzenModel finanzenModel)
        {
            this.FinanzenModel = finanzenModel;
            LaufendesFinanzjahr = laufendesFinanzjahr;
            MaxLengthErlaeuterung = 2000;
            // The default BFRG range covers four years while the five BfrgJahr values cover five.
            // For example, 2014 gives Von 2014, Bis 2017 and BfrgJahr1 to BfrgJahr5 of 2014 to
            // 2018.
            Bfrg_Von = laufendesFinanzjahr.ToString();
            Bfrg_Bis = (laufendesFinanzjahr + 3).ToString();

            BfrgJahr1 = laufendesFinanzjahr;
            BfrgJahr2 = laufendesFinanzjahr + 1;
            BfrgJahr3 = laufendesFinanzjahr + 2;
            BfrgJahr4 = laufendesFinanzjahr + 3;
            BfrgJahr5 = laufendesFinanzjahr + 4;

            // UserFriendlyName appears in every message CheckChildrenConsistency builds.
            ID = "Bedeckung";
            UserFriendlyName = "Bedeckung";

            #region Bedeckung Bund

            // The year cells of the three rows stay DBNull until UpdateBundSummenDataTable writes
            // them. Each ExtendedProperties entry maps a column name to its year, for example
            // Jahr3 to LaufendesFinanzjahr + 2.
            BundSummenDataTable = new DataTable();
            DataColumn column;
            column = new DataColumn("FinanzielleAuswirkungen", typeof(string));
            BundSummenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                BundSummenDataTable.Columns.Add(column);
                BundSummenDataTable.ExtendedProperties.Add("Jahr" + (i + 1).ToString(), laufendesFinanzjahr + i);
            }
            for (int i = 0; i < 3; i++)
            {
                BundSummenDataTable.Rows.Add(BundSummenDataTable.NewRow());
            }
            // Row order carries meaning: the update methods write row 0 as positive parts, row 1
            // as negative parts and row 2 as their sum.
            BundSummenDataTable.Rows[0][0] = "Auszahlungen brutto (zu bedecken)";
            BundSummenDataTable.Rows[1][0] = "Einsparungen / reduzierte Auszahlungen (zu bedecken)";
            BundSummenDataTable.Rows[2][0] = "Auszahlungen netto";

            // Starts without rows. Its year columns carry the same ExtendedProperties mapping that
            // GetBundDataTableColumnIndex searches.
            BundDataTable = new DataTable();
            column = new DataColumn("Bedeckung", typeof(string));
            BundDataTable.Columns.Add(column);
            column = new DataColumn("NummerDetailbudget", typeof(string));
            BundDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                BundDataTable.Columns.Add(column);
                BundDataTable.ExtendedProperties.Add("Jahr" + (i + 1).ToString(), laufendesFinanzjahr + i);
            }

            column = new DataColumn("Anmerkungen", typeof(string));
            BundDataTable.Columns.Add(column);
            column = new DataColumn("Erlaeuterungen", typeof(string));
            BundDataTable.Columns.Add(column);

            // Edits and row deletions recompute the control sums immediately, so they stay in step
            // with the coverage rows between full recalculations.
            BundDataTable.ColumnChanged += new DataColumnChangeEventHandler(BundDataTable_ColumnChanged);
            BundDataTable.RowDeleted += new DataRowChangeEventHandler(BundDataTable_RowDeleted);

            #endregion

            #region BFRG

            // The method is handed to the question as a delegate, and GetBundesFinanzrahmen builds
            // a new collection on every call.
            bfrgFrage = new BfrgFrage(GetBundesFinanzrahmen) {
                ID = "BFRG", 
                Query = Properties.Resources.BFRG, 
                HelpText = Properties.Hilfe.Help26 
            };

            Children.Add(bfrgFrage);
            // The subscription runs after the question joins Children. From then on every property
            // change on the question reparses its answer.
            bfrgFrage.PropertyChanged += new PropertyChangedEventHandler(BfrgFrage_PropertyChanged);

            #endregion

            #region Kontrollsummen Bedeckung

            // Mirrors the BundDataTable layout, so year columns share ordinals 2 to 6 with it.
            BundKontrollSummenDataTable = new DataTable();
            column = new DataColumn("Bedeckung", typeof(string));
            BundKontrollSummenDataTable.Columns.Add(column);
            column = new DataColumn("NummerDetailbudget", typeof(string));
            BundKontrollSummenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                BundKontrollSummenDataTable.Columns.Add(column);
                BundKontrollSummenDataTable.ExtendedProperties.Add("Jahr" + (i + 1).ToString(), laufendesFinanzjahr + i);
            }

            column = new DataColumn("Anmerkungen", typeof(string));
            BundKontrollSummenDataTable.Columns.Add(column);
            column = new DataColumn("Erlaeuterungen", typeof(string));
            BundKontrollSummenDataTable.Columns.Add(column);
            // Both rows start with zero in all five year cells, with the nine values matching the
            // nine columns. The integer zeros are stored as decimals because of the column types.
            // CheckChildrenConsistency reads these cells with decimal.Parse, which would fail on
            // empty cells.
            for (int i = 0; i < 2; i++)
            {
                DataRow row = BundKontrollSummenDataTable.NewRow();
                row.ItemArray = new object[] { "", "", 0, 0, 0, 0, 0, "", "" };
                BundKontrollSummenDataTable.Rows.Add(row);
            }
            BundKontrollSummenDataTable.Rows[0][0] = "Kontrollsumme - fehlende Bedeckung Auszahlungen";
            BundKontrollSummenDataTable.Rows[1][0] = "Kontrollsumme - fehlende Bedeckung Einsparungen / reduzierte Auszahlungen";

            #endregion

            #region Länder

            // The six other-body tables start without rows. UpdateAndereKoerperschaftenDataTables
            // adds or removes rows to match the Dauer of their source.
            LaenderProjektDataTable = new DataTable();
            column = new DataColumn("Jahr", typeof(string));
            LaenderProjektDataTable.Columns.Add(column);
            // The names of columns 1 to 3 come from resources, so code reaches them by ordinal
            // only. Umschichtungen and ZusaetzlicheAusgaben have fixed names.
            column = new DataColumn(Properties.Resources.Einnahmen, typeof(decimal));
            LaenderProjektDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Ausgaben, typeof(decimal));
            LaenderProjektDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Netto, typeof(decimal));
            LaenderProjektDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            LaenderProjektDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheAusgaben", typeof(decimal));
            LaenderProjektDataTable.Columns.Add(column);
            // The Länder Projekt handler reacts only to changes in column 4.
            LaenderProjektDataTable.ColumnChanged += new DataColumnChangeEventHandler(LaenderProjektDataTable_ColumnChanged);

            LaenderLaufendeAuswirkungenDataTable = new DataTable();
            column = new DataColumn("Jahr", typeof(string));
            LaenderLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Einnahmen, typeof(decimal));
            LaenderLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Ausgaben, typeof(decimal));
            LaenderLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Netto, typeof(decimal));
            LaenderLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            LaenderLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheAusgaben", typeof(decimal));
            LaenderLaufendeAuswirkungenDataTable.Columns.Add(column);
            // The Länder LaufendeAuswirkungen handler reacts only to changes in column 4.
            LaenderLaufendeAuswirkungenDataTable.ColumnChanged += new DataColumnChangeEventHandler(LaenderLaufendeAuswirkungenDataTable_ColumnChanged);

            #endregion

            #region Gemeinden

            GemeindenProjektDataTable = new DataTable();
            column = new DataColumn("Jahr", typeof(string));
            GemeindenProjektDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Einnahmen, typeof(decimal));
            GemeindenProjektDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Ausgaben, typeof(decimal));
            GemeindenProjektDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Netto, typeof(decimal));
            GemeindenProjektDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            GemeindenProjektDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheAusgaben", typeof(decimal));
            GemeindenProjektDataTable.Columns.Add(column);
            // The Gemeinden Projekt handler reacts only to changes in column 4.
            GemeindenProjektDataTable.ColumnChanged += new DataColumnChangeEventHandler(GemeindenProjektDataTable_ColumnChanged);

            GemeindenLaufendeAuswirkungenDataTable = new DataTable();
            column = new DataColumn("Jahr", typeof(string));
            GemeindenLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Einnahmen, typeof(decimal));
            GemeindenLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Ausgaben, typeof(decimal));
            GemeindenLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Netto, typeof(decimal));
            GemeindenLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            GemeindenLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheAusgaben", typeof(decimal));
            GemeindenLaufendeAuswirkungenDataTable.Columns.Add(column);
            // The Gemeinden LaufendeAuswirkungen handler reacts only to changes in column 4.
            GemeindenLaufendeAuswirkungenDataTable.ColumnChanged += new DataColumnChangeEventHandler(GemeindenLaufendeAuswirkungenDataTable_ColumnChanged);
            
            #endregion

            #region Sozialversicherungsträger

            SozialversicherungstraegerProjektDataTable = new DataTable();
            column = new DataColumn("Jahr", typeof(string));
            SozialversicherungstraegerProjektDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Einnahmen, typeof(decimal));
            SozialversicherungstraegerProjektDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Ausgaben, typeof(decimal));
            SozialversicherungstraegerProjektDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Netto, typeof(decimal));
            SozialversicherungstraegerProjektDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            SozialversicherungstraegerProjektDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheAusgaben", typeof(decimal));
            SozialversicherungstraegerProjektDataTable.Columns.Add(column);
            // The Sozialversicherungsträger Projekt handler reacts only to changes in column 4.
            SozialversicherungstraegerProjektDataTable.ColumnChanged += new DataColumnChangeEventHandler(SozialversicherungstraegerProjektDataTable_ColumnChanged);

            SozialversicherungstraegerLaufendeAuswirkungenDataTable = new DataTable();
            column = new DataColumn("Jahr", typeof(string));
            SozialversicherungstraegerLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Einnahmen, typeof(decimal));
            SozialversicherungstraegerLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Ausgaben, typeof(decimal));
            SozialversicherungstraegerLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn(Properties.Resources.Netto, typeof(decimal));
            SozialversicherungstraegerLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            SozialversicherungstraegerLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheAusgaben", typeof(decimal));
            SozialversicherungstraegerLaufendeAuswirkungenDataTable.Columns.Add(column);
            // The Sozialversicherungsträger LaufendeAuswirkungen handler reacts only to changes in
            // column 4.
            SozialversicherungstraegerLaufendeAuswirkungenDataTable.ColumnChanged += new DataColumnChangeEventHandler(SozialversicherungstraegerLaufendeAuswirkungenDataTable_ColumnChanged);

            #endregion

            // All five flags start as true.
            BundSumme1NichtKorrekt = true;
            BundSumme2NichtKorrekt = true;
            BundSumme3NichtKorrekt = true;
            BundSumme4NichtKorrekt = true;
            BundSumme5NichtKorrekt = true;

            // The section starts disabled, and CheckChildrenConsistency returns an empty string
            // until IsEnabled becomes true.
            IsEnabled = false;
        }




        // Methods //

        public override string CheckChildrenConsistency()
        {
            // Returns error text with one line per problem type, each line prefixed with the
            // breadcrumb and ending in a newline. An empty string means no problem was found or
            // the section does not apply. At most two lines are produced: one for non-zero control
            // sums and one for coverage rows missing their kind or budget number.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            decimal kontrollsumme;
            bool isKontrollsummeFehlerhaft = false;
            bool isBedeckungUnvollstaendig = false;
            string errorMessage = "";

            // Nothing is checked when this section is disabled, or when both Projekt and
            // LaufendeAuswirkungen are disabled.
            if (!IsEnabled || (!((Element)FinanzenModel.Projekt).IsEnabled && !((Element)FinanzenModel.LaufendeAuswirkungen).IsEnabled))
            {
                return "";
            }

            // Recalculating first means the checks below see current sums and enabled flags rather
            // than values from an earlier edit.
            UpdateCalculations();
            // The check stops here if, after the recalculation, neither the Bund, the Länder or
            // Gemeinden, nor the Sozialversicherungsträger tables hold any non-zero value.
            if (!AreBundDataTablesEnabled && !AreAndereGebietskoerperschaftenEnabled && !AreSozialversicherungstraegerDataTablesEnabled)
            {
                return "";
            }

            // Scans both control rows across the five year columns 2 to 6. Values are rounded to
            // two decimals first, so a remainder such as 0.004 still counts as covered while 0.005
            // does not.
            for (int rowIndex = 0; rowIndex < 2; rowIndex++)
            {
                for (int columnIndex = 2; columnIndex < 7; columnIndex++)
                {
                    kontrollsumme = decimal.Parse(BundKontrollSummenDataTable.Rows[rowIndex][columnIndex].ToString());
                    if (Math.Round(kontrollsumme, 2) != 0.0M)
                    {
                        isKontrollsummeFehlerhaft = true;
                        // The break leaves only the column loop. The row loop goes on, but the
                        // flag stays true, so the message is added once.
                        break;
                    }
                }
            }
            if (isKontrollsummeFehlerhaft)
            {
                errorMessage = errorMessage + GetBreadCrumb() + UserFriendlyName + " > Die Summen der Auszahlungen des Bundes stimmen nicht mit den Kontrollsummen überein." + Environment.NewLine;
            }

            // Rows that GetIsRowEmpty treats as blank are skipped. Any other row needs both a kind
            // in column 0 and a detail budget number in column 1.
            foreach (DataRow row in BundDataTable.Rows)
            {
                if (!GetIsRowEmpty(row))
                {
                    if (string.IsNullOrEmpty(row[0].ToString()) || string.IsNullOrEmpty(row[1].ToString()))
                    {
                        isBedeckungUnvollstaendig = true;
                    }
                }
            }
            if (isBedeckungUnvollstaendig)
            {
                errorMessage = errorMessage + GetBreadCrumb() + UserFriendlyName + " > Für eine Bedeckung müssen Art und Nummer des Detailbudgets angegeben werden." + Environment.NewLine;
            }

            // Both messages can be present at once, concatenated in the order the checks ran.
            return errorMessage;
        }

        /// <summary>
        /// Runs on every property change of the question, not only on Answer, and reparses the
        /// answer each time. Repeated calls with the same answer give the same result.
        /// </summary>
        void BfrgFrage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string tmp = bfrgFrage.Answer;
            if (tmp != null)
            {
                // Expects at least five characters, because Substring(5) throws otherwise. For
                // "BFRG 2014-2017" the remainder is "2014-2017", giving Von 2014 and Bis 2017, and
                // the years become 2013, 2014, 2015, 2016 and 2017.
                tmp = tmp.Substring(5).Trim();
                string[] von_bis = tmp.Split('-');
                // An answer with no dash or with several dashes changes nothing here.
                if (von_bis.Length == 2)
                {
                    Bfrg_Bis = von_bis[1].Trim();
                    Bfrg_Von = von_bis[0].Trim();

                    int tmp2;
                    // When the lower part is not a number, Bfrg_Von and Bfrg_Bis still take the
                    // new text, but the five BfrgJahr values keep their old years.
                    if (int.TryParse(Bfrg_Von, out tmp2))
                    {
                        BfrgJahr1 = tmp2 - 1;
                        BfrgJahr2 = tmp2;
                        BfrgJahr3 = tmp2 + 1;
                        BfrgJahr4 = tmp2 + 2;
                        BfrgJahr5 = tmp2 + 3;
                    }
                }
            }
        }

        /// <summary>
        /// Decides which cell edits in BundDataTable require new control sums, by column ordinal.
        /// </summary>
        void BundDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DataTable table = e.Row.Table;
            DataRow row;
            int numberOfRows = table.Rows.Count; // Number of rows
            row = e.Row;
            int rowIndex = table.Rows.IndexOf(e.Row);
            int columnIndex = e.Column.Ordinal;  // Column number (0, 1, 2....)
            int numberOfColumns = table.Columns.Count;
            
            // Column 1, the budget number, and the last two text columns do not affect any sum.
            // Column 0 does recompute because the kind decides whether a row's amounts count as
            // savings or as other coverage. The year columns recompute because they are the
            // amounts themselves.
            if (columnIndex == 1)
            {
            }
            else if (columnIndex >= numberOfColumns - 2)
            {
                // Anmerkungen oder Erläuterungen wurden verändert
            }
            else
            {
                UpdateBundKontrollSummenDataTable();
            }
        }

        /// <summary>
        /// Recomputes the control sums after a coverage row is removed.
        /// </summary>
        void BundDataTable_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // A deleted row stays in Rows with state Deleted until changes are accepted, and
            // reading its values would throw. Accepting first lets the index loop in
            // UpdateBundKontrollSummenDataTable run. This also commits every other pending change
            // in the table.
            BundDataTable.AcceptChanges();
            UpdateBundKontrollSummenDataTable();
        }

        /// <summary>
        /// Keeps column 5 of the Gemeinden LaufendeAuswirkungen table current while the user edits
        /// column 4.
        /// </summary>
        void GemeindenLaufendeAuswirkungenDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Only column 4 passes this check. Writes to column 5 by
            // UpdateAndereKoerperschaftenRow, and writes to columns 0 to 3 by the update methods,
            // re-enter this handler and return here, so the handler does not recurse.
            if (e.Column.Ordinal != 4)
            {
                // Umschichtungen wurden nicht verändert
                return;
            }
            UpdateAndereKoerperschaftenRow(e.Row);
        }

        /// <summary>
        /// Keeps column 5 of the Gemeinden Projekt table current while the user edits column 4.
        /// </summary>
        void GemeindenProjektDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.Ordinal != 4)
            {
                // Umschichtungen wurden nicht verändert
                return;
            }

            UpdateAndereKoerperschaftenRow(e.Row);
        }

        /// <summary>
        /// Keeps column 5 of the Länder LaufendeAuswirkungen table current while the user edits
        /// column 4.
        /// </summary>
        void LaenderLaufendeAuswirkungenDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.Ordinal != 4)
            {
                // Umschichtungen wurden nicht verändert
                return;
            }
            UpdateAndereKoerperschaftenRow(e.Row);
        }

        /// <summary>
        /// Keeps column 5 of the Länder Projekt table current while the user edits column 4.
        /// </summary>
        void LaenderProjektDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.Ordinal != 4)
            {
                // Umschichtungen wurden nicht verändert
                return;
            }

            UpdateAndereKoerperschaftenRow(e.Row);
        }

        /// <summary>
        /// Keeps column 5 of the Sozialversicherungsträger LaufendeAuswirkungen table current while
        /// the user edits column 4.
        /// </summary>
        void SozialversicherungstraegerLaufendeAuswirkungenDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.Ordinal != 4)
            {
                // Umschichtungen wurden nicht verändert
                return;
            }
            UpdateAndereKoerperschaftenRow(e.Row);
        }

       /// <summary>
       /// Keeps column 5 of the Sozialversicherungsträger Projekt table current while the user
       /// edits column 4.
       /// </summary>
       void SozialversicherungstraegerProjektDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.Ordinal != 4)
            {
                // Umschichtungen wurden nicht verändert
                return;
            }

            UpdateAndereKoerperschaftenRow(e.Row);
        }

        /// <summary>
        /// Sums one calendar year's amounts over all coverage rows whose kind matches exactly.
        /// Cells that do not parse, such as DBNull, are skipped. For example, two rows of the kind
        /// "durch Umschichtung" with 100 and 250 in that year return 350.
        /// </summary>
        public decimal GetBedeckungBund(string bedeckungsart, int jahr)
        {
            decimal isDecimal;
            isDecimal = 0.000000M;
            decimal sum;
            sum = 0.000000M;
            // Returns zero for every kind and year while the Bund tables are disabled, whatever
            // the rows contain.
            if (!AreBundDataTablesEnabled)
            {
                return 0.0M;
            }

            foreach (DataRow row in BundDataTable.Rows)
            {
                if (row[0].ToString() == bedeckungsart)
                {
                    // The year must be one of the five years mapped in ExtendedProperties. For any
                    // other year the lookup gives -1, and the row indexer throws.
                    if (decimal.TryParse(row[GetBundDataTableColumnIndex(jahr)].ToString(), out isDecimal))
                    {
                        sum = sum + isDecimal;
                    }
                }
            }

            return sum;
        }

        /// <summary>
        /// Turns a calendar year into a BundDataTable column ordinal through the ExtendedProperties
        /// mapping. With LaufendesFinanzjahr 2014, the year 2016 is stored under Jahr3, which sits
        /// at ordinal 4 after the two text columns and Jahr1 and Jahr2.
        /// </summary>
        int GetBundDataTableColumnIndex(int jahr)
        {
            string columnName = "";
            foreach (var item in BundDataTable.ExtendedProperties.Keys)
            {
                // Values are compared as text because the stored years are boxed integers. Each
                // year appears once, so the order in which keys are visited does not matter.
                if (BundDataTable.ExtendedProperties[item].ToString() == jahr.ToString())
                {
                    columnName = (string)item;
                    break;
                }
            }
            if (columnName != "")
            {
                foreach (DataColumn column in BundDataTable.Columns)
                {
                    if (column.ColumnName == columnName)
                    {
                        return column.Ordinal;
                    }
                }
            }
            // Returns -1 when no key holds the year or no column has that name.
            return -1;
        }

        /// <summary>
        /// Lists the fixed BFRG ranges the question offers, each in the form "BFRG yyyy-yyyy" that
        /// BfrgFrage_PropertyChanged splits after five characters.
        /// </summary>
        protected ObservableCollection<string> GetBundesFinanzrahmen()
        {
            List<string> tmp = new List<string>();
            tmp.AddRange(new string[]{
                        "BFRG 2012-2015",
                        "BFRG 2013-2016",
                        "BFRG 2014-2017",
                        "BFRG 2015-2018"
                    });

            return new ObservableCollection<string>(tmp);
        }
        
        /// <summary>
        /// A row counts as empty when every string cell is null or empty and every decimal cell is
        /// DBNull, unparseable or exactly zero. A row holding only zeros is empty, while a row
        /// holding a kind alone is not. Columns of other types are ignored.
        /// </summary>
        bool GetIsRowEmpty(DataRow row)
        {
            foreach (DataColumn column in row.Table.Columns)
            {
                object item = row[column];
                // Matches on the lowercased type name, which is "String" for text columns and
                // "Decimal" for the year columns of BundDataTable.
                switch (column.DataType.Name.ToLower())
                {
                    case "string":
                        if (!string.IsNullOrEmpty(item.ToString()))
                        {
                            return false;
                        }
                        break;
                    case "decimal":
                        decimal tmp;
                        if ((!(item is DBNull)) && decimal.TryParse(item.ToString(), out tmp))
                        {
                            if (tmp != 0.0M)
                            {
                                return false;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets column 5 to column 2 minus column 4 of the given row. For example, 1000 and 300
        /// give 700, and 1000 with an empty column 4 gives 1000.
        /// UpdateAndereKoerperschaftenDataTables applies the same rule to its own column 2 value
        /// when it recalculates.
        /// </summary>
        public void UpdateAndereKoerperschaftenRow(DataRow row)
        {
            decimal einnahmen;
            if (decimal.TryParse(row[2].ToString(), out einnahmen))
            {
                decimal ausgaben;
                if (decimal.TryParse(row[4].ToString(), out ausgaben))
                {
                    row[5] = einnahmen - ausgaben;
                }
                else
                {
                    row[5] = einnahmen;
                }
            }
            else
            {
                // When column 2 holds no number, such as DBNull on a fresh row, column 5 becomes
                // zero whatever column 4 holds.
                row[5] = 0;
            }
        }

        /// <summary>
        /// Resizes one other-body table to the Dauer of its source and fills columns 1, 2, 3 and 5
        /// for each year from AEG sums or from the Gesamtberechnung table of the matching body.
        /// Column 4 is kept as user input. The return value is true when any year had a non-zero
        /// input, and UpdateCalculations stores it as the table's enabled flag.
        /// </summary>
        public bool UpdateAndereKoerperschaftenDataTables(DataTable table, LaufendeAuswirkungen laufendeAuswirkungOrProjekt, string koerperschaft)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            #region Variablen

            DataTable gesamtberechnungsTable;
            DataRow rowProjektLaufendeAuswirkungen;
            decimal einnahmenProjektLaufendeAuswirkungen = 0.000000M;
            decimal einnahmenSumme = 0.000000M;
            decimal ausgabenProjektLaufendeAuswirkungen = 0.000000M;
            decimal ausgabenKofinanzierung = 0.000000M;
            decimal ausgabenSumme = 0.000000M;
            decimal summeBrutto = 0.000000M;
            decimal summeBruttoJahr0 = 0.000000M;
            decimal summeNetto = 0.000000M;
            decimal summeNettoJahr0 = 0.000000M;
            decimal nettofehlbetrag;
            bool isAnyValueNonZero;
            bool isBundEnabled = false;

            #endregion

            isAnyValueNonZero = false;
            // Missing rows are appended with years continuing from the last row's label. If the
            // table is empty or the last label is not a number, they start at LaufendesFinanzjahr.
            // For example, an empty table with year 2014 and Dauer 3 gets rows 2014, 2015 and
            // 2016, and a table ending at 2016 with Dauer 5 gains 2017 and 2018.
            if (table.Rows.Count < laufendeAuswirkungOrProjekt.Dauer)
            {
                int rowsToAdd = laufendeAuswirkungOrProjekt.Dauer - table.Rows.Count;
                int year;
                if (table.Rows.Count > 0)
                {
                    string tmp = table.Rows[table.Rows.Count - 1][0].ToString();
                    if (!int.TryParse(tmp, out year))
                    {
                        year = LaufendesFinanzjahr - 1;
                    }
                }
                else
                {
                    year = LaufendesFinanzjahr - 1;
                }
                year++;
                for (int i = 0; i < rowsToAdd; i++)
                {
                    rowProjektLaufendeAuswirkungen = table.NewRow();
                    rowProjektLaufendeAuswirkungen[0] = (year + i).ToString();
                    table.Rows.Add(rowProjektLaufendeAuswirkungen);
                }
            }
            else
            {
                // Surplus rows are removed from the end, so the earliest years and their column 4
                // entries are kept.
                if (table.Rows.Count > laufendeAuswirkungOrProjekt.Dauer)
                {
                    int diff = table.Rows.Count - laufendeAuswirkungOrProjekt.Dauer;
                    for (int i = 0; i < diff; i++)
                    {
                        table.Rows.RemoveAt(table.Rows.Count - 1);
                    }
                }
            }

            #region Updates der betroffenen Investitionen

            // Investments are refreshed before any sums are read, first each tätigte Investition
            // and then the collection. Reading before this step would return figures from the
            // previous state.
            foreach (Investition aeg in laufendeAuswirkungOrProjekt.Investitionen.GetaetigteInvestitionen)
            {
                aeg.UpdateCalculations();
            }
            laufendeAuswirkungOrProjekt.Investitionen.UpdateCalculations();

            // The type check is exact, so only an object whose runtime type is Projekt takes the
            // Gesamtberechnung path. Its Gesamtberechnung is refreshed only when the
            // representative year is set, which is the only case that reads from it below.
            if ((laufendeAuswirkungOrProjekt.GetType() == typeof(Projekt)) && (laufendeAuswirkungOrProjekt.RepraesentativesJahr == YesNoUndefined.Yes))
            {
                (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.UpdateCalculations();
            }

            #endregion

            // All per-year sums are reset at the start of each year. summeBruttoJahr0 and
            // summeNettoJahr0 are not reset, because later years of the representative
            // LaufendeAuswirkungen case reuse them.
            for (int jahr = 0; jahr < laufendeAuswirkungOrProjekt.Dauer; jahr++)
            {
                einnahmenProjektLaufendeAuswirkungen = 0.000000M;
                einnahmenSumme = 0.000000M;
                ausgabenProjektLaufendeAuswirkungen = 0.000000M;
                ausgabenSumme = 0.000000M;
                summeBrutto = 0.000000M;
                summeNetto = 0.000000M;
                if (laufendeAuswirkungOrProjekt.RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    if (laufendeAuswirkungOrProjekt.GetType() == typeof(Projekt))
                    {
                        // Chooses the Gesamtberechnung table and its enabled flag for the body.
                        // Unknown names fall back to the Bund table. isBundEnabled holds the flag
                        // of whichever body was chosen.
                        switch (koerperschaft)
                        {
                            case "Bund":
                                gesamtberechnungsTable = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.BundDataTable;
                                isBundEnabled = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.IsBundDataTableEnabled;
                                break;
                            case "Länder":
                                gesamtberechnungsTable = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.LaenderDataTable;
                                isBundEnabled = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.IsLaenderDataTableEnabled;
                                break;
                            case "Gemeinden":
                                gesamtberechnungsTable = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.GemeindenDataTable;
                                isBundEnabled = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.IsGemeindenDataTableEnabled;
                                break;
                            case "Sozialversicherungsträger":
                                gesamtberechnungsTable = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.SozialversicherungstraegerDataTable;
                                isBundEnabled = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.IsSozialversicherungstraegerDataTableEnabled;
                                break;
                            default:
                                gesamtberechnungsTable = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.BundDataTable;
                                isBundEnabled = (laufendeAuswirkungOrProjekt as Projekt).Gesamtberechnung.IsBundDataTableEnabled;
                                break;
                        }

                        #region Projekt

                        decimal negativeEinnahmen;
                        negativeEinnahmen = 0.000000M;
                        decimal positiveEinnahmen;
                        positiveEinnahmen = 0.000000M;
                        decimal positiveAuszahlungen;
                        positiveAuszahlungen = 0.000000M;
                        decimal negativeAuszahlungen;
                        negativeAuszahlungen = 0.000000M;
                        if (isBundEnabled)
                        {
                            // Row jahr + 1 holds year jahr, so year 0 reads row 1. When the chosen
                            // table is disabled, all four values stay zero and the year is written
                            // as zeros.
                            rowProjektLaufendeAuswirkungen = gesamtberechnungsTable.Rows[jahr + 1];
                            if (!decimal.TryParse(rowProjektLaufendeAuswirkungen[4].ToString(), out negativeEinnahmen))
                            {
                                negativeEinnahmen = 0.000000M;
                            }
                            if (!decimal.TryParse(rowProjektLaufendeAuswirkungen[8].ToString(), out negativeAuszahlungen))
                            {
                                negativeAuszahlungen = 0.000000M;
                            }
                            if (!decimal.TryParse(rowProjektLaufendeAuswirkungen[2].ToString(), out positiveEinnahmen))
                            {
                                positiveEinnahmen = 0.000000M;
                            }
                            if (!decimal.TryParse(rowProjektLaufendeAuswirkungen[6].ToString(), out positiveAuszahlungen))
                            {
                                positiveAuszahlungen = 0.000000M;
                            }
                        }
                        // Each sum is split into its positive and negative parts and then added
                        // back together, so column 1 ends up as column 4 plus column 8 of that row
                        // and column 2 as column 2 plus column 6. For example, 300 and -100 give a
                        // positive part of 300, a negative part of -100 and a total of 200.
                        einnahmenProjektLaufendeAuswirkungen = (negativeEinnahmen > 0M ? negativeEinnahmen : 0.000000M) + (negativeAuszahlungen > 0M ? negativeAuszahlungen : 0.000000M);
                        ausgabenProjektLaufendeAuswirkungen = (negativeEinnahmen < 0M ? negativeEinnahmen : 0.000000M) + (negativeAuszahlungen < 0M ? negativeAuszahlungen : 0.000000M);

                        einnahmenSumme = (positiveEinnahmen > 0M ? positiveEinnahmen : 0.000000M) + (positiveAuszahlungen > 0M ? positiveAuszahlungen : 0.000000M);
                        ausgabenSumme = (positiveEinnahmen < 0M ? positiveEinnahmen : 0.000000M) + (positiveAuszahlungen < 0M ? positiveAuszahlungen : 0.000000M);
                        
                        #endregion
                    }
                    else
                    {
                        #region Laufende Auswirkungen

                        // With a representative year, only year 0 is computed from the AEGs at
                        // LaufendesFinanzjahr. The running totals are copied after each enabled
                        // AEG, so after the loop they hold the full year-0 totals, or zero if no
                        // AEG is enabled.
                        if (jahr == 0)
                        {
                            foreach (AegBase aeg in laufendeAuswirkungOrProjekt.Aegs)
                            {
                                if (!aeg.IsEnabled)
                                {
                                    continue;
                                }
                                else
                                {
                                    einnahmenProjektLaufendeAuswirkungen += aeg.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + jahr, koerperschaft);
                                    ausgabenProjektLaufendeAuswirkungen += aeg.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + jahr, koerperschaft);

                                    einnahmenSumme += aeg.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + jahr, koerperschaft);
                                    ausgabenSumme += aeg.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + jahr, koerperschaft);
                                    summeBruttoJahr0 = einnahmenSumme + ausgabenSumme;
                                    summeNettoJahr0 = einnahmenProjektLaufendeAuswirkungen + ausgabenProjektLaufendeAuswirkungen;                                            
                                }
                            }
                        }
                        else
                        {
                            // Every later year repeats year 0. The year-0 Auszahlungen total
                            // becomes column 2 and the Einzahlungen total becomes column 1, the
                            // same columns year 0 itself filled. The four input sums stay zero
                            // here, so only year 0 can make the return value true.
                            summeNetto = summeBruttoJahr0;
                            summeBrutto = summeNettoJahr0;
                        }
                        
                        #endregion
                    }
                }
                else
                {
                    // Without a representative year, every enabled AEG is asked for each year
                    // separately. Einzahlungen feed column 1 and Auszahlungen feed column 2.
                    foreach (AegBase aeg in laufendeAuswirkungOrProjekt.Aegs)
                    {
                        if (!aeg.IsEnabled)
                        {
                            continue;
                        }
                        else
                        {
                            einnahmenProjektLaufendeAuswirkungen += aeg.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + jahr, koerperschaft);
                            ausgabenProjektLaufendeAuswirkungen += aeg.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + jahr, koerperschaft);

                            einnahmenSumme += aeg.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + jahr, koerperschaft);
                            ausgabenSumme += aeg.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + jahr, koerperschaft);
                        }
                    }
                }
                #region EU_Budget - Öffentliche kofinanzierung wird gesondert im Nettobudget von Länder aufgewiesen!

                decimal einnahmenOeffentlicheKofinanzierung;
                einnahmenOeffentlicheKofinanzierung = 0.0M;
                if (koerperschaft == "Länder")
                {
                    if ((laufendeAuswirkungOrProjekt.GetType() != typeof(Projekt)) && FinanzenModel.EUBudget.IsEnabled)
                    {
                    }
                }

                #endregion

                // A year counts as filled when any of these values is non-zero, even if they
                // cancel out to a zero result.
                if ((einnahmenSumme != 0.0M) || (ausgabenSumme != 0.0M) || (einnahmenProjektLaufendeAuswirkungen != 0.0M) || (ausgabenProjektLaufendeAuswirkungen != 0.0M) || (einnahmenOeffentlicheKofinanzierung != 0.0M))
                {
                    isAnyValueNonZero = true;
                }

                // Zero here means no value was carried over from year 0, so the year's own
                // Einzahlungen-based total is used.
                if (summeBrutto == 0.000000M)
                {
                    summeBrutto = einnahmenProjektLaufendeAuswirkungen + ausgabenProjektLaufendeAuswirkungen;
                }

                table.Rows[jahr][1] = summeBrutto;

                if (summeNetto == 0.000000M)
                {
                    summeNetto = einnahmenSumme + ausgabenSumme;
                }

                summeNetto += einnahmenOeffentlicheKofinanzierung;

                table.Rows[jahr][2] = summeNetto;

                // Column 3 is column 1 minus column 2. For example, 500 and 200 give 300.
                nettofehlbetrag = summeBrutto - summeNetto;

                table.Rows[jahr][3] = nettofehlbetrag;

                // A number entered in column 4 is subtracted from the new column 2 value;
                // otherwise column 5 equals column 2. Column 4 itself is never overwritten.
                if (decimal.TryParse(table.Rows[jahr][4].ToString(), out ausgabenKofinanzierung))
                {
                    table.Rows[jahr][5] = summeNetto - ausgabenKofinanzierung;
                }
                else
                {
                    table.Rows[jahr][5] = summeNetto;
                }
            }

            return isAnyValueNonZero;
        }
        
        /// <summary>
        /// For each of the five years, subtracts the entered coverage from the required amounts.
        /// Row 0 is the required positive amount minus all coverage that is not savings. Row 1 is
        /// the negative amount plus all savings coverage. For example, 1000 required against 600 of
        /// coverage leaves 400, and -200 with 200 of savings leaves 0.
        /// </summary>
        public void UpdateBundKontrollSummenDataTable()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            decimal tmp;
            tmp = 0.000000M;
            decimal tmp1;
            tmp1 = 0.000000M;
            decimal tmp2;
            tmp2 = 0.000000M;
            // Ordinals 2 to 6 are the year columns of both BundDataTable and the control table.
            for (int columnIndex = 2; columnIndex < 7; columnIndex++)
            {
                tmp = 0.000000M;
                tmp1 = 0.000000M;
                tmp2 = 0.000000M;
                for (int rowIndex = 0; rowIndex < BundDataTable.Rows.Count; rowIndex++)
                {
                    // Cells that do not parse, such as DBNull in a new row, add nothing.
                    if (decimal.TryParse(BundDataTable.Rows[rowIndex][columnIndex].ToString(), out tmp))
                    {
                        // Only rows whose kind equals this exact text count as savings. Every
                        // other row counts as other coverage, including rows with no kind at all.
                        if (BundDataTable.Rows[rowIndex][0].ToString() == "Einsparung / reduzierte Auszahlung")
                        {
                            tmp1 = tmp1 + tmp;
                        }
                        else
                        {
                            tmp2 = tmp2 + tmp;
                        }
                    }
                }
                // BundSummenDataTable has one text column in front instead of two, so year column
                // 2 here corresponds to column 1 there.
                if (decimal.TryParse(BundSummenDataTable.Rows[0][columnIndex - 1].ToString(), out tmp))
                {
                    BundKontrollSummenDataTable.Rows[0][columnIndex] = tmp - tmp2;
                }
                else
                {
                    // If the sums have not been computed yet, the required amount is taken as
                    // zero, and the entered coverage shows up as a negative remainder.
                    BundKontrollSummenDataTable.Rows[0][columnIndex] = -tmp2;
                }

                if (decimal.TryParse(BundSummenDataTable.Rows[1][columnIndex - 1].ToString(), out tmp))
                {
                    BundKontrollSummenDataTable.Rows[1][columnIndex] = tmp + tmp1;
                }
                else
                {
                    BundKontrollSummenDataTable.Rows[1][columnIndex] = tmp1;
                }
            }
        }

        /// <summary>
        /// Fills the three rows of BundSummenDataTable for five fixed years, whatever the Dauer
        /// values are. It combines federal Projekt figures, LaufendeAuswirkungen figures and the
        /// federal EU co-financing. The return value is true when any year had a non-zero value,
        /// and UpdateCalculations stores it as AreBundDataTablesEnabled.
        /// </summary>
        public bool UpdateBundSummenDataTable(FinanzenModel finanzenModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            Projekt projekt = finanzenModel.Projekt;
            LaufendeAuswirkungen laufendeAuswirkungen = finanzenModel.LaufendeAuswirkungen;

            #region Variablen

            DataTable bundSummenTable;
            DataTable gesamtberechnungsTable;
            DataRow bundTableRow;
            decimal einnahmenProjekt = 0.000000M;
            decimal einnahmenLaufendeAuswirkungen = 0.000000M;
            decimal einnahmenSumme = 0.000000M;
            decimal einnahmenLaufendeAuswirkungenJahr0 = 0.000000M;
            decimal ausgabenProjekt = 0.000000M;
            decimal ausgabenLaufendeAuswirkungen = 0.000000M;
            decimal ausgabenSumme = 0.000000M;
            decimal ausgabenLaufendeAuswirkungenJahr0 = 0.000000M;
            bool isAnyValueNonZero = false;

            #endregion

            #region Updates der betroffenen Investitionen

            // Refreshes the investments of both Projekt and LaufendeAuswirkungen before reading
            // sums. Gesamtberechnung is refreshed only when Projekt uses a representative year.
            bundSummenTable = BundSummenDataTable;
            foreach (Investition aeg in projekt.Investitionen.GetaetigteInvestitionen)
            {
                aeg.UpdateCalculations();
            }
            projekt.Investitionen.UpdateCalculations();
            foreach (Investition aeg in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
            {
                aeg.UpdateCalculations();
            }
            laufendeAuswirkungen.Investitionen.UpdateCalculations();
            if (finanzenModel.Projekt.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                this.FinanzenModel.Projekt.Gesamtberechnung.UpdateCalculations();
            }

            #endregion

            // These variables are reset every year. The two year-0 totals declared above are not
            // reset, because later years copy them.
            for (int jahr = 0; jahr < 5; jahr++)
            {
                einnahmenProjekt = 0.000000M;
                einnahmenLaufendeAuswirkungen = 0.0000M;
                einnahmenSumme = 0.000000M;
                ausgabenProjekt = 0.000000M;
                ausgabenLaufendeAuswirkungen = 0.0000M;
                ausgabenSumme = 0.000000M;

                #region Summe Projekt (Gesamtberechnung)

                // A disabled Projekt contributes nothing. Years beyond its Dauer contribute zero
                // in both branches.
                if (((Element)finanzenModel.Projekt).IsEnabled)
                {
                    if (finanzenModel.Projekt.RepraesentativesJahr == YesNoUndefined.Yes)
                    {
                        if (finanzenModel.Projekt.Dauer > jahr)
                        {
                            decimal negativeEinnahmenProjekt;
                            negativeEinnahmenProjekt = 0.000000M;
                            decimal negativeAusgabenProjekt;
                            negativeAusgabenProjekt = 0.000000M;
                            if (this.FinanzenModel.Projekt.Gesamtberechnung.IsBundDataTableEnabled)
                            {
                                gesamtberechnungsTable = finanzenModel.Projekt.Gesamtberechnung.BundDataTable;

                                // Year jahr lives in row jahr + 1. Columns 2 and 6 are split by
                                // sign, so positive parts go to row 0 and negative parts to row 1.
                                // For example, 400 and -150 give 400 and -150.
                                bundTableRow = gesamtberechnungsTable.Rows[jahr + 1];
                                if (!decimal.TryParse(bundTableRow[2].ToString(), out negativeEinnahmenProjekt))
                                {
                                    negativeEinnahmenProjekt = 0.000000M;
                                }
                                if (!decimal.TryParse(bundTableRow[6].ToString(), out negativeAusgabenProjekt))
                                {
                                    negativeAusgabenProjekt = 0.000000M;
                                }                                
                            }

                            einnahmenProjekt = (negativeEinnahmenProjekt > 0M ? negativeEinnahmenProjekt : 0.000000M) + (negativeAusgabenProjekt > 0M ? negativeAusgabenProjekt : 0.000000M);
                            ausgabenProjekt = (negativeEinnahmenProjekt < 0M ? negativeEinnahmenProjekt : 0.000000M) + (negativeAusgabenProjekt < 0M ? negativeAusgabenProjekt : 0.000000M);
                        }
                        else
                        {
                            einnahmenProjekt = 0.000000M;
                            ausgabenProjekt = 0.000000M;
                        }
                    }
                    else
                    {
                        // Without a representative year, only the positive and negative
                        // Auszahlungen of enabled AEGs for the Bund and for that calendar year
                        // count.
                        if (finanzenModel.Projekt.Dauer > jahr)
                        {
                            foreach (AegBase aeg in finanzenModel.Projekt.Aegs)
                            {
                                if (!aeg.IsEnabled)
                                {
                                    continue;
                                }
                                else
                                {
                                    einnahmenProjekt += aeg.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + jahr, "Bund");
                                    ausgabenProjekt += aeg.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + jahr, "Bund");
                                }
                            }
                        }
                        else
                        {
                            einnahmenProjekt = 0.000000M;
                            ausgabenProjekt = 0.000000M;
                        }
                    }
                }
                #endregion

                #region Summe Laufende Auswirkungen

                // A disabled LaufendeAuswirkungen contributes nothing.
                if (((Element)finanzenModel.LaufendeAuswirkungen).IsEnabled)
                {
                    if (finanzenModel.LaufendeAuswirkungen.RepraesentativesJahr == YesNoUndefined.Yes)
                    {
                        // Year 0 is computed from the AEGs whatever the Dauer is. The totals are
                        // copied after each AEG, so they end as the full year-0 sums.
                        if (jahr == 0)
                        {
                            foreach (AegBase aeg in finanzenModel.LaufendeAuswirkungen.Aegs)
                            {
                                if (!aeg.IsEnabled)
                                {
                                    continue;
                                }
                                else
                                {
                                    einnahmenLaufendeAuswirkungen += aeg.GetSummePositiveAuszahlungen(LaufendesFinanzjahr, "Bund");
                                    ausgabenLaufendeAuswirkungen += aeg.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr, "Bund");
                                    einnahmenLaufendeAuswirkungenJahr0 = einnahmenLaufendeAuswirkungen;
                                    ausgabenLaufendeAuswirkungenJahr0 = ausgabenLaufendeAuswirkungen;
                                }
                            }
                        }
                        else
                        {
                            // Later years repeat year 0 while they lie within Dauer. For example,
                            // with Dauer 3, years 0 to 2 carry the same values and years 3 and 4
                            // stay zero.
                            if (jahr < finanzenModel.LaufendeAuswirkungen.Dauer)
                            {
                                einnahmenLaufendeAuswirkungen += einnahmenLaufendeAuswirkungenJahr0;
                                ausgabenLaufendeAuswirkungen += ausgabenLaufendeAuswirkungenJahr0;
                            }
                        }
                    }
                    else
                    {
                        // Without a representative year, enabled AEGs are asked for each year
                        // within Dauer separately.
                        if (finanzenModel.LaufendeAuswirkungen.Dauer > jahr)
                        {
                            foreach (AegBase aeg in finanzenModel.LaufendeAuswirkungen.Aegs)
                            {
                                if (!aeg.IsEnabled)
                                {
                                    continue;
                                }
                                else
                                {
                                    einnahmenLaufendeAuswirkungen += aeg.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + jahr, "Bund");
                                    ausgabenLaufendeAuswirkungen += aeg.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + jahr, "Bund");
                                }
                            }
                        }
                    }
                }
                #endregion

                einnahmenSumme = einnahmenLaufendeAuswirkungen + einnahmenProjekt;
                ausgabenSumme = ausgabenLaufendeAuswirkungen + ausgabenProjekt;

                #region EU_Budget - Kofinanzierung des Bundes

                decimal einnahmenOeffentlicheKofinanzierung;
                einnahmenOeffentlicheKofinanzierung = 0.0M;
                // Adds the federal co-financing for the same calendar year when the EU budget
                // element is enabled.
                if (((Element)FinanzenModel.EUBudget).IsEnabled)
                {
                    einnahmenOeffentlicheKofinanzierung = FinanzenModel.EUBudget.HaushaltOesterreich.GetKofinanzierungBund(LaufendesFinanzjahr + jahr);
                }
                
                #endregion

                if ((einnahmenSumme != 0.0M) || (ausgabenSumme != 0.0M) || (einnahmenOeffentlicheKofinanzierung != 0.0M))
                {
                    isAnyValueNonZero = true;
                }

                // The co-financing goes to row 0 if positive and to row 1 if negative. For
                // example, sums of 1000 and -200 with 50 give rows of 1050, -200 and 850, while
                // -30 gives 1000, -230 and 770.
                bundSummenTable.Rows[0][jahr + 1] = einnahmenSumme + (einnahmenOeffentlicheKofinanzierung > 0.0M ? einnahmenOeffentlicheKofinanzierung : 0.0M);
                bundSummenTable.Rows[1][jahr + 1] = ausgabenSumme + (einnahmenOeffentlicheKofinanzierung < 0.0M ? einnahmenOeffentlicheKofinanzierung : 0.0M);
                // The casts read back the decimals written just before, so row 2 is always the sum
                // of rows 0 and 1 for that year.
                bundSummenTable.Rows[2][jahr + 1] = (decimal)(bundSummenTable.Rows[0][jahr + 1]) + (decimal)(bundSummenTable.Rows[1][jahr + 1]);
            }

            return isAnyValueNonZero;
        }

        /// <summary>
        /// Recalculates all tables in a fixed order and derives every enabled flag from the
        /// results. Bund comes first, then Länder, Gemeinden and Sozialversicherungsträger, each
        /// for both LaufendeAuswirkungen and Projekt. Every table is resized and refilled on each
        /// call, whether or not it ends up enabled.
        /// </summary>
        public void UpdateCalculations()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
            
            AreBundDataTablesEnabled = UpdateBundSummenDataTable(FinanzenModel);
            // The control sums depend on fresh federal sums, so they are refreshed right after
            // them, and only when there is something to cover.
            if (AreBundDataTablesEnabled)
            {
                UpdateBundKontrollSummenDataTable();
            }

            IsLaenderLaufendeAuswirkungenDataTableEnabled = UpdateAndereKoerperschaftenDataTables(LaenderLaufendeAuswirkungenDataTable, FinanzenModel.LaufendeAuswirkungen, "Länder");
            IsLaenderProjektDataTableEnabled = UpdateAndereKoerperschaftenDataTables(LaenderProjektDataTable, FinanzenModel.Projekt, "Länder");
            AreLaenderDataTablesEnabled = IsLaenderLaufendeAuswirkungenDataTableEnabled || IsLaenderProjektDataTableEnabled;

            IsGemeindenProjektDataTableEnabled = UpdateAndereKoerperschaftenDataTables(GemeindenProjektDataTable, FinanzenModel.Projekt, "Gemeinden");
            IsGemeindenLaufendeAuswirkungenDataTableEnabled = UpdateAndereKoerperschaftenDataTables(GemeindenLaufendeAuswirkungenDataTable, FinanzenModel.LaufendeAuswirkungen, "Gemeinden");
            AreGemeindenDataTablesEnabled = IsGemeindenProjektDataTableEnabled || IsGemeindenLaufendeAuswirkungenDataTableEnabled;

            // Sozialversicherungsträger are kept out of this combined flag and checked through
            // their own flag.
            AreAndereGebietskoerperschaftenEnabled = AreLaenderDataTablesEnabled || AreGemeindenDataTablesEnabled;

            IsSozialversicherungstraegerProjektDataTableEnabled = UpdateAndereKoerperschaftenDataTables(SozialversicherungstraegerProjektDataTable, FinanzenModel.Projekt, "Sozialversicherungsträger");
            IsSozialversicherungstraegerLaufendeAuswirkungenDataTableEnabled = UpdateAndereKoerperschaftenDataTables(SozialversicherungstraegerLaufendeAuswirkungenDataTable, FinanzenModel.LaufendeAuswirkungen, "Sozialversicherungsträger");
            AreSozialversicherungstraegerDataTablesEnabled = IsSozialversicherungstraegerProjektDataTableEnabled || IsSozialversicherungstraegerLaufendeAuswirkungenDataTableEnabled;
        }

        /// <summary>
        /// Moves the section to a new base year. It resets the BfrgJahr values, remaps Jahr1 to
        /// Jahr5 in the three Bund tables and relabels the rows of the six other tables. Amounts
        /// stay in their columns and rows, so each value now belongs to the shifted year. The
        /// method always returns an empty string.
        /// </summary>
        public virtual string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            string errorMessage = "";
            int difference = newYear - LaufendesFinanzjahr;
            LaufendesFinanzjahr = newYear;

            BfrgJahr1 = newYear;
            BfrgJahr2 = newYear + 1;
            BfrgJahr3 = newYear + 2;
            BfrgJahr4 = newYear + 3;
            BfrgJahr5 = newYear + 4;

            for (int i = 0; i < 5; i++)
            {
                // After remapping, GetBundDataTableColumnIndex finds each year under its new
                // column, for example 2016 under Jahr2 when the new base year is 2015.
                BundSummenDataTable.ExtendedProperties["Jahr" + (i + 1).ToString()] = newYear + i;
            }

            for (int i = 0; i < 5; i++)
            {
                BundDataTable.ExtendedProperties["Jahr" + (i + 1).ToString()] = newYear + i;
            }

            for (int i = 0; i < 5; i++)
            {
                BundKontrollSummenDataTable.ExtendedProperties["Jahr" + (i + 1).ToString()] = newYear + i;
            }

            for (int i = 0; i < LaenderProjektDataTable.Rows.Count; i++)
            {
                // Labels restart at the new year whatever the old labels were. The integer is
                // stored as text in the string column. These writes touch column 0 only, so the
                // column 4 handlers return without recomputing.
                LaenderProjektDataTable.Rows[i][0] = newYear + i;
            }

            for (int i = 0; i < LaenderLaufendeAuswirkungenDataTable.Rows.Count; i++)
            {
                LaenderLaufendeAuswirkungenDataTable.Rows[i][0] = newYear + i;
            }
            
            for (int i = 0; i < GemeindenProjektDataTable.Rows.Count; i++)
            {
                GemeindenProjektDataTable.Rows[i][0] = newYear + i;
            }

            for (int i = 0; i < GemeindenLaufendeAuswirkungenDataTable.Rows.Count; i++)
            {
                GemeindenLaufendeAuswirkungenDataTable.Rows[i][0] = newYear + i;
            }
            
            for (int i = 0; i < SozialversicherungstraegerProjektDataTable.Rows.Count; i++)
            {
                SozialversicherungstraegerProjektDataTable.Rows[i][0] = newYear + i;
            }

            for (int i = 0; i < SozialversicherungstraegerLaufendeAuswirkungenDataTable.Rows.Count; i++)
            {
                SozialversicherungstraegerLaufendeAuswirkungenDataTable.Rows[i][0] = newYear + i;
            }

            return errorMessage;
        }
    }
}
