/*
 * Builds and refreshes the summary tables of financial effects for the four Körperschaften, keyed
 * by the strings "Bund", "Länder", "Gemeinden" and "Sozialversicherungsträger", and for their
 * total. The constructor creates every DataTable with fixed columns and, where needed, prefilled
 * labelled rows, and adds the free-text TextQuestion children. UpdateCalculations recomputes the
 * tables from the LaufendeAuswirkungen, Projekt and AegsKumuliert parts of FinanzenModel. It sets
 * Is...Enabled flags from whether any non-zero amount turned up, and the flags roll up from table
 * to section to Körperschaft. The total tables re-read the already filled per-Körperschaft tables,
 * so they must be updated after them. Year columns follow LaufendesFinanzjahr, which
 * UpdateLaufendesFinanzjahr can move later.
 */
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Data;
using System.Linq;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    /// <summary>
    /// A questionnaire parent element. Its Children are the explanation TextQuestions added in the
    /// constructor, and its DataTable properties hold the figures those explanations refer to; the
    /// Is...Enabled flags tell the view which of those tables and sections carry data.
    /// </summary>
    public class ErlaeuterungFinanzielleAuswirkungen : ParentElement
    {
        /// <summary>
        /// The display name is read from the Resources class rather than written as a literal, so
        /// it follows whatever text that resource holds.
        /// </summary>
        public override string Name
        {
            get
            {
                return Resources.ErlaeuterungFinanzielleAuswirkungen;
            }
        }
        /// <summary>
        /// The source of all computed figures. The update methods read LaufendeAuswirkungen,
        /// Projekt and AegsKumuliert from it on every call, so it must be non-null before
        /// UpdateCalculations runs, or the first dereference throws a NullReferenceException. The
        /// constructor sets it from its argument.
        /// </summary>
        internal FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Five prefilled rows over the Jahr1–Jahr5 columns: row 0 is labelled "Auszahlungen netto"
        /// and rows 1–4 take their labels from Bedeckung.Bedeckungsarten, in that order.
        /// </summary>
        public DataTable FinABundBedeckungDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows (Erträge, Aufwendungen, Nettoergebnis) over Jahr1–Jahr5.
        /// UpdateFinAEHLaufendeAuswirkungenDataTable overwrites them on each UpdateCalculations
        /// run.
        /// </summary>
        public DataTable FinABundEHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Starts with columns but no rows. UpdateFinAEHLaufendeAuswirkungenVbaesDataTable clears
        /// it and adds one row per Verwendungsgruppe each time it runs.
        /// </summary>
        public DataTable FinABundEHLaufendeAuswirkungenVbaesDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows holding a single Gesamtlaufzeit amount each: row 0 collects
        /// increases, row 1 decreases and row 2 their difference over the whole project.
        /// </summary>
        public DataTable FinABundEHProjektDataTable { get; set; }
        /// <summary>
        /// Starts empty. UpdateFinAEHProjektVbaesDataTable rebuilds it with one row per
        /// Verwendungsgruppe and that group's Vbaes sum over all project years.
        /// </summary>
        public DataTable FinABundEHProjektVbaesDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows (Einzahlungen, Auszahlungen, Nettofinanzierungsbedarf) over
        /// Jahr1–Jahr5, rewritten by UpdateFinAFHLaufendeAuswirkungenDataTable.
        /// </summary>
        public DataTable FinABundFHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Starts empty. UpdateFinAFHProjektDataTable grows or shrinks it to one row per project
        /// year (Projekt.Dauer) and writes the year label into column 0.
        /// </summary>
        public DataTable FinABundFHProjektDataTable { get; set; }
        /// <summary>
        /// Backing field. Like every flag below, it is written only by the property setter, so that
        /// change notification stays in one place.
        /// </summary>
        private bool isFinABundBedeckungDataTableEnabled;
        /// <summary>
        /// UpdateCalculations reads this flag as one input to IsFinABundEnabled. Every bool and int
        /// property in this class uses the same setter: an equal value is ignored, and a changed
        /// value is stored and announced through RaisePropertyChanged only while
        /// ReadyToRaiseModelPropertyChangedEvent is true. Assigning the same value again never
        /// raises an event, so repeated recalculation causes no notification noise.
        /// </summary>
        public bool IsFinABundBedeckungDataTableEnabled
        {
            get
            {
                return isFinABundBedeckungDataTableEnabled;
            }
            set
            {
                // The equality check keeps listeners from reacting when a recalculation produces
                // the same flag as before.
                if (isFinABundBedeckungDataTableEnabled != value)
                {
                    isFinABundBedeckungDataTableEnabled = value;
                    // Stores the value even when notification is suppressed, so a later read sees
                    // the new state although no event went out.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundBedeckungDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinABundEnabled;
        /// <summary>
        /// UpdateCalculations sets this to the OR of IsFinABundProjektEnabled,
        /// IsFinABundLaufendeAuswirkungenEnabled and IsFinABundBedeckungDataTableEnabled. When it
        /// is true, the Bund section counts once toward the counter that gates IsFinATotalEnabled.
        /// </summary>
        public bool IsFinABundEnabled
        {
            get
            {
                return isFinABundEnabled;
            }
            set
            {
                if (isFinABundEnabled != value)
                {
                    isFinABundEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundEnabled);
                    }
                }
            }
        }
        private bool isFinABundLaufendeAuswirkungenEnabled;
        /// <summary>
        /// The OR of the three Bund ongoing-effect table flags: EH, EH Vbaes and FH. Any one table
        /// with a non-zero amount makes the whole section true.
        /// </summary>
        public bool IsFinABundLaufendeAuswirkungenEnabled
        {
            get
            {
                return isFinABundLaufendeAuswirkungenEnabled;
            }
            set
            {
                if (isFinABundLaufendeAuswirkungenEnabled != value)
                {
                    isFinABundLaufendeAuswirkungenEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundLaufendeAuswirkungenEnabled);
                    }
                }
            }
        }
        private bool isFinABundProjektEnabled;
        /// <summary>
        /// The OR of the three Bund project table flags: EH, EH Vbaes and FH. The FH project flag
        /// is false whenever Projekt is disabled.
        /// </summary>
        public bool IsFinABundProjektEnabled
        {
            get
            {
                return isFinABundProjektEnabled;
            }
            set
            {
                if (isFinABundProjektEnabled != value)
                {
                    isFinABundProjektEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundProjektEnabled);
                    }
                }
            }
        }
        private bool isFinABundEHLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Holds the return value of UpdateFinAEHLaufendeAuswirkungenDataTable for Bund. It is true
        /// when any of the five year columns received a non-zero increase or decrease.
        /// </summary>
        public bool IsFinABundEHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinABundEHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinABundEHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinABundEHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundEHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinABundEHLaufendeAuswirkungenVbaesDataTableEnabled;
        /// <summary>
        /// Holds the return value of UpdateFinAEHLaufendeAuswirkungenVbaesDataTable for Bund. It is
        /// true when at least one PersonalaufwandFallzahl item gave a non-zero Vbaes amount.
        /// </summary>
        public bool IsFinABundEHLaufendeAuswirkungenVbaesDataTableEnabled
        {
            get
            {
                return isFinABundEHLaufendeAuswirkungenVbaesDataTableEnabled;
            }
            set
            {
                if (isFinABundEHLaufendeAuswirkungenVbaesDataTableEnabled != value)
                {
                    isFinABundEHLaufendeAuswirkungenVbaesDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundEHLaufendeAuswirkungenVbaesDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinABundEHProjektDataTableEnabled;
        /// <summary>
        /// Holds the return value of UpdateFinAEHProjektDataTable for Bund. A project whose
        /// increases and decreases are both zero leaves it false, even if items exist.
        /// </summary>
        public bool IsFinABundEHProjektDataTableEnabled
        {
            get
            {
                return isFinABundEHProjektDataTableEnabled;
            }
            set
            {
                if (isFinABundEHProjektDataTableEnabled != value)
                {
                    isFinABundEHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundEHProjektDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinABundEHProjektVbaesDataTableEnabled;
        /// <summary>
        /// Holds the return value of UpdateFinAEHProjektVbaesDataTable for Bund. Items with a null
        /// Verwendungsgruppe are skipped there and cannot make it true.
        /// </summary>
        public bool IsFinABundEHProjektVbaesDataTableEnabled
        {
            get
            {
                return isFinABundEHProjektVbaesDataTableEnabled;
            }
            set
            {
                if (isFinABundEHProjektVbaesDataTableEnabled != value)
                {
                    isFinABundEHProjektVbaesDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundEHProjektVbaesDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinABundFHLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Holds the return value of UpdateFinAFHLaufendeAuswirkungenDataTable for Bund, so for
        /// Bund the FH ongoing table feeds the section flag directly.
        /// </summary>
        public bool IsFinABundFHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinABundFHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinABundFHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinABundFHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundFHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinABundFHProjektDataTableEnabled;
        /// <summary>
        /// Holds the return value of UpdateFinAFHProjektDataTable for Bund. That method returns
        /// false at once when Projekt.IsEnabled is false.
        /// </summary>
        public bool IsFinABundFHProjektDataTableEnabled
        {
            get
            {
                return isFinABundFHProjektDataTableEnabled;
            }
            set
            {
                if (isFinABundFHProjektDataTableEnabled != value)
                {
                    isFinABundFHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinABundFHProjektDataTableEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Created with an ordinary column set: a string column followed by Einnahmen, Ausgaben,
        /// Umschichtungen and ZusaetzlicheFinanzielleAusgaben. It has no rows;
        /// UpdateFinAAndereBedeckungDataTable sizes it to match a source table and writes a year
        /// number into column 0.
        /// </summary>
        public DataTable FinAGemeindenBedeckungLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Same five-column layout as the ongoing Bedeckung table for Gemeinden, used for the
        /// project side. Its rows also come from UpdateFinAAndereBedeckungDataTable.
        /// </summary>
        public DataTable FinAGemeindenBedeckungProjektDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows labelled Erlöse, Kosten and Netto over Jahr1–Jahr5. The wording
        /// differs from Bund, but UpdateFinAEHLaufendeAuswirkungenDataTable fills the rows in the
        /// same order.
        /// </summary>
        public DataTable FinAGemeindenEHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Empty until UpdateFinAEHLaufendeAuswirkungenVbaesDataTable adds one row per
        /// Verwendungsgruppe for "Gemeinden".
        /// </summary>
        public DataTable FinAGemeindenEHLaufendeAuswirkungenVbaesDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows with a single Gesamtlaufzeit amount, filled from the whole project
        /// by UpdateFinAEHProjektDataTable.
        /// </summary>
        public DataTable FinAGemeindenEHProjektDataTable { get; set; }
        /// <summary>
        /// Rebuilt with one row per Verwendungsgruppe by UpdateFinAEHProjektVbaesDataTable.
        /// </summary>
        public DataTable FinAGemeindenEHProjektVbaesDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows over five year columns, rewritten by
        /// UpdateFinAFHLaufendeAuswirkungenDataTable and later summed into the total FH ongoing
        /// table.
        /// </summary>
        public DataTable FinAGemeindenFHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// One row per project year after UpdateFinAFHProjektDataTable has resized it.
        /// UpdateFinATotalFHProjektDataTable reads columns 1 and 2 of each of those rows.
        /// </summary>
        public DataTable FinAGemeindenFHProjektDataTable { get; set; }
        private bool isFinAGemeindenBedeckungLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// UpdateCalculations reads this flag inside IsFinAGemeindenLaufendeAuswirkungenEnabled but
        /// does not compute it, so its value comes from whoever sets it.
        /// </summary>
        public bool IsFinAGemeindenBedeckungLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinAGemeindenBedeckungLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinAGemeindenBedeckungLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinAGemeindenBedeckungLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenBedeckungLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenBedeckungProjektDataTableEnabled;
        /// <summary>
        /// Read by UpdateCalculations as the third input of IsFinAGemeindenProjektEnabled, in the
        /// place that the FH project flag takes for Bund.
        /// </summary>
        public bool IsFinAGemeindenBedeckungProjektDataTableEnabled
        {
            get
            {
                return isFinAGemeindenBedeckungProjektDataTableEnabled;
            }
            set
            {
                if (isFinAGemeindenBedeckungProjektDataTableEnabled != value)
                {
                    isFinAGemeindenBedeckungProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenBedeckungProjektDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenEnabled;
        /// <summary>
        /// The OR of the Gemeinden project and ongoing section flags. When true it adds one to the
        /// counter that decides IsFinATotalEnabled.
        /// </summary>
        public bool IsFinAGemeindenEnabled
        {
            get
            {
                return isFinAGemeindenEnabled;
            }
            set
            {
                if (isFinAGemeindenEnabled != value)
                {
                    isFinAGemeindenEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenLaufendeAuswirkungenEnabled;
        /// <summary>
        /// The OR of the Gemeinden EH ongoing, EH ongoing Vbaes and Bedeckung ongoing flags. The FH
        /// ongoing table is not one of its inputs.
        /// </summary>
        public bool IsFinAGemeindenLaufendeAuswirkungenEnabled
        {
            get
            {
                return isFinAGemeindenLaufendeAuswirkungenEnabled;
            }
            set
            {
                if (isFinAGemeindenLaufendeAuswirkungenEnabled != value)
                {
                    isFinAGemeindenLaufendeAuswirkungenEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenLaufendeAuswirkungenEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenEHLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHLaufendeAuswirkungenDataTable for "Gemeinden".
        /// </summary>
        public bool IsFinAGemeindenEHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinAGemeindenEHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinAGemeindenEHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinAGemeindenEHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenEHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenEHLaufendeAuswirkungenVbaesDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHLaufendeAuswirkungenVbaesDataTable for "Gemeinden".
        /// </summary>
        public bool IsFinAGemeindenEHLaufendeAuswirkungenVbaesDataTableEnabled
        {
            get
            {
                return isFinAGemeindenEHLaufendeAuswirkungenVbaesDataTableEnabled;
            }
            set
            {
                if (isFinAGemeindenEHLaufendeAuswirkungenVbaesDataTableEnabled != value)
                {
                    isFinAGemeindenEHLaufendeAuswirkungenVbaesDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenEHLaufendeAuswirkungenVbaesDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenProjektEnabled;
        /// <summary>
        /// The OR of the Gemeinden EH project, EH project Vbaes and Bedeckung project flags.
        /// </summary>
        public bool IsFinAGemeindenProjektEnabled
        {
            get
            {
                return isFinAGemeindenProjektEnabled;
            }
            set
            {
                if (isFinAGemeindenProjektEnabled != value)
                {
                    isFinAGemeindenProjektEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenProjektEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenEHProjektDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHProjektDataTable for "Gemeinden": true when the project-wide
        /// increase or decrease is non-zero.
        /// </summary>
        public bool IsFinAGemeindenEHProjektDataTableEnabled
        {
            get
            {
                return isFinAGemeindenEHProjektDataTableEnabled;
            }
            set
            {
                if (isFinAGemeindenEHProjektDataTableEnabled != value)
                {
                    isFinAGemeindenEHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenEHProjektDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenEHProjektVbaesDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHProjektVbaesDataTable for "Gemeinden".
        /// </summary>
        public bool IsFinAGemeindenEHProjektVbaesDataTableEnabled
        {
            get
            {
                return isFinAGemeindenEHProjektVbaesDataTableEnabled;
            }
            set
            {
                if (isFinAGemeindenEHProjektVbaesDataTableEnabled != value)
                {
                    isFinAGemeindenEHProjektVbaesDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenEHProjektVbaesDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenFHLaufendeAuswirkungenDataTableEnabled;
        public bool IsFinAGemeindenFHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinAGemeindenFHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinAGemeindenFHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinAGemeindenFHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenFHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinAGemeindenFHProjektDataTableEnabled;
        public bool IsFinAGemeindenFHProjektDataTableEnabled
        {
            get
            {
                return isFinAGemeindenFHProjektDataTableEnabled;
            }
            set
            {
                if (isFinAGemeindenFHProjektDataTableEnabled != value)
                {
                    isFinAGemeindenFHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinAGemeindenFHProjektDataTableEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Länder ongoing Bedeckung table with the same five-column layout as Gemeinden. It starts
        /// without rows, and UpdateLaufendesFinanzjahr renumbers column 0 of any rows it has.
        /// </summary>
        public DataTable FinALaenderBedeckungLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Länder project Bedeckung table, filled row by row through
        /// UpdateFinAAndereBedeckungDataTable.
        /// </summary>
        public DataTable FinALaenderBedeckungProjektDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows over Jahr1–Jahr5, labelled Erlöse, Kosten and Netto.
        /// </summary>
        public DataTable FinALaenderEHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Rebuilt per Verwendungsgruppe by UpdateFinAEHLaufendeAuswirkungenVbaesDataTable for
        /// "Länder".
        /// </summary>
        public DataTable FinALaenderEHLaufendeAuswirkungenVbaesDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows with one Gesamtlaufzeit amount each;
        /// UpdateFinATotalEHProjektDataTable reads rows 0 and 1 of it.
        /// </summary>
        public DataTable FinALaenderEHProjektDataTable { get; set; }
        /// <summary>
        /// Rebuilt per Verwendungsgruppe from all project years for "Länder".
        /// </summary>
        public DataTable FinALaenderEHProjektVbaesDataTable { get; set; }
        /// <summary>
        /// Rewritten every UpdateCalculations run, and read by
        /// UpdateFinATotalFHLaufendeAuswirkungenDataTable for the total.
        /// </summary>
        public DataTable FinALaenderFHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Resized to Projekt.Dauer rows by UpdateFinAFHProjektDataTable and read row by row for
        /// the total FH project figure.
        /// </summary>
        public DataTable FinALaenderFHProjektDataTable { get; set; }
        private bool isFinALaenderBedeckungLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// UpdateCalculations only reads this flag, as one input of
        /// IsFinALaenderLaufendeAuswirkungenEnabled.
        /// </summary>
        public bool IsFinALaenderBedeckungLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinALaenderBedeckungLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinALaenderBedeckungLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinALaenderBedeckungLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderBedeckungLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderBedeckungProjektDataTableEnabled;
        /// <summary>
        /// UpdateCalculations only reads this flag, as one input of IsFinALaenderProjektEnabled.
        /// </summary>
        public bool IsFinALaenderBedeckungProjektDataTableEnabled
        {
            get
            {
                return isFinALaenderBedeckungProjektDataTableEnabled;
            }
            set
            {
                if (isFinALaenderBedeckungProjektDataTableEnabled != value)
                {
                    isFinALaenderBedeckungProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderBedeckungProjektDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderEnabled;
        /// <summary>
        /// The OR of the Länder project and ongoing section flags. It is computed before the Länder
        /// FH tables are refreshed, which do not affect it.
        /// </summary>
        public bool IsFinALaenderEnabled
        {
            get
            {
                return isFinALaenderEnabled;
            }
            set
            {
                if (isFinALaenderEnabled != value)
                {
                    isFinALaenderEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderLaufendeAuswirkungenEnabled;
        /// <summary>
        /// The OR of the Länder EH ongoing, EH ongoing Vbaes and Bedeckung ongoing flags.
        /// </summary>
        public bool IsFinALaenderLaufendeAuswirkungenEnabled
        {
            get
            {
                return isFinALaenderLaufendeAuswirkungenEnabled;
            }
            set
            {
                if (isFinALaenderLaufendeAuswirkungenEnabled != value)
                {
                    isFinALaenderLaufendeAuswirkungenEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderLaufendeAuswirkungenEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderEHLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHLaufendeAuswirkungenDataTable for "Länder".
        /// </summary>
        public bool IsFinALaenderEHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinALaenderEHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinALaenderEHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinALaenderEHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderEHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderEHLaufendeAuswirkungenVbaesDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHLaufendeAuswirkungenVbaesDataTable for "Länder".
        /// </summary>
        public bool IsFinALaenderEHLaufendeAuswirkungenVbaesDataTableEnabled
        {
            get
            {
                return isFinALaenderEHLaufendeAuswirkungenVbaesDataTableEnabled;
            }
            set
            {
                if (isFinALaenderEHLaufendeAuswirkungenVbaesDataTableEnabled != value)
                {
                    isFinALaenderEHLaufendeAuswirkungenVbaesDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderEHLaufendeAuswirkungenVbaesDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderProjektEnabled;
        /// <summary>
        /// The OR of the Länder EH project, EH project Vbaes and Bedeckung project flags.
        /// </summary>
        public bool IsFinALaenderProjektEnabled
        {
            get
            {
                return isFinALaenderProjektEnabled;
            }
            set
            {
                if (isFinALaenderProjektEnabled != value)
                {
                    isFinALaenderProjektEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderProjektEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderEHProjektDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHProjektDataTable for "Länder".
        /// </summary>
        public bool IsFinALaenderEHProjektDataTableEnabled
        {
            get
            {
                return isFinALaenderEHProjektDataTableEnabled;
            }
            set
            {
                if (isFinALaenderEHProjektDataTableEnabled != value)
                {
                    isFinALaenderEHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderEHProjektDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderEHProjektVbaesDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHProjektVbaesDataTable for "Länder".
        /// </summary>
        public bool IsFinALaenderEHProjektVbaesDataTableEnabled
        {
            get
            {
                return isFinALaenderEHProjektVbaesDataTableEnabled;
            }
            set
            {
                if (isFinALaenderEHProjektVbaesDataTableEnabled != value)
                {
                    isFinALaenderEHProjektVbaesDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderEHProjektVbaesDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderFHLaufendeAuswirkungenDataTableEnabled;
        public bool IsFinALaenderFHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinALaenderFHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinALaenderFHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinALaenderFHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderFHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinALaenderFHProjektDataTableEnabled;
        public bool IsFinALaenderFHProjektDataTableEnabled
        {
            get
            {
                return isFinALaenderFHProjektDataTableEnabled;
            }
            set
            {
                if (isFinALaenderFHProjektDataTableEnabled != value)
                {
                    isFinALaenderFHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinALaenderFHProjektDataTableEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Sozialversicherungsträger ongoing Bedeckung table with the
        /// Einnahmen/Ausgaben/Umschichtungen/ZusaetzlicheFinanzielleAusgaben layout and no initial
        /// rows.
        /// </summary>
        public DataTable FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Sozialversicherungsträger project Bedeckung table, same layout, rows supplied by
        /// UpdateFinAAndereBedeckungDataTable.
        /// </summary>
        public DataTable FinASozialversicherungstraegerBedeckungProjektDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows (Erträge, Aufwendungen, Nettoergebnis) over five year columns.
        /// </summary>
        public DataTable FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Rebuilt per Verwendungsgruppe for "Sozialversicherungsträger".
        /// </summary>
        public DataTable FinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows with a single project-wide Gesamtlaufzeit amount.
        /// </summary>
        public DataTable FinASozialversicherungstraegerEHProjektDataTable { get; set; }
        /// <summary>
        /// Rebuilt per Verwendungsgruppe from all enabled project years.
        /// </summary>
        public DataTable FinASozialversicherungstraegerEHProjektVbaesDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows over five year columns, feeding the total FH ongoing table.
        /// </summary>
        public DataTable FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// One row per project year once UpdateFinAFHProjektDataTable has run with Projekt enabled.
        /// </summary>
        public DataTable FinASozialversicherungstraegerFHProjektDataTable { get; set; }
        private bool isFinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Read, not computed, by UpdateCalculations inside
        /// IsFinASozialversicherungstraegerLaufendeAuswirkungenEnabled.
        /// </summary>
        public bool IsFinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerBedeckungProjektDataTableEnabled;
        /// <summary>
        /// Read, not computed, by UpdateCalculations inside
        /// IsFinASozialversicherungstraegerProjektEnabled.
        /// </summary>
        public bool IsFinASozialversicherungstraegerBedeckungProjektDataTableEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerBedeckungProjektDataTableEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerBedeckungProjektDataTableEnabled != value)
                {
                    isFinASozialversicherungstraegerBedeckungProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerBedeckungProjektDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerEnabled;
        /// <summary>
        /// The OR of the Sozialversicherungsträger project and ongoing flags. When true it is the
        /// fourth possible increment of the counter in UpdateCalculations.
        /// </summary>
        public bool IsFinASozialversicherungstraegerEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerEnabled != value)
                {
                    isFinASozialversicherungstraegerEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerLaufendeAuswirkungenEnabled;
        /// <summary>
        /// The OR of the EH ongoing, EH ongoing Vbaes and Bedeckung ongoing flags for
        /// Sozialversicherungsträger.
        /// </summary>
        public bool IsFinASozialversicherungstraegerLaufendeAuswirkungenEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerLaufendeAuswirkungenEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerLaufendeAuswirkungenEnabled != value)
                {
                    isFinASozialversicherungstraegerLaufendeAuswirkungenEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerLaufendeAuswirkungenEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerEHLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHLaufendeAuswirkungenDataTable for
        /// "Sozialversicherungsträger".
        /// </summary>
        public bool IsFinASozialversicherungstraegerEHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerEHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerEHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinASozialversicherungstraegerEHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerEHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHLaufendeAuswirkungenVbaesDataTable for
        /// "Sozialversicherungsträger".
        /// </summary>
        public bool IsFinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTableEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTableEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTableEnabled != value)
                {
                    isFinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerProjektEnabled;
        /// <summary>
        /// The OR of the EH project, EH project Vbaes and Bedeckung project flags for
        /// Sozialversicherungsträger.
        /// </summary>
        public bool IsFinASozialversicherungstraegerProjektEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerProjektEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerProjektEnabled != value)
                {
                    isFinASozialversicherungstraegerProjektEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerProjektEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerEHProjektDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHProjektDataTable for "Sozialversicherungsträger".
        /// </summary>
        public bool IsFinASozialversicherungstraegerEHProjektDataTableEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerEHProjektDataTableEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerEHProjektDataTableEnabled != value)
                {
                    isFinASozialversicherungstraegerEHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerEHProjektDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerEHProjektVbaesDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinAEHProjektVbaesDataTable for "Sozialversicherungsträger".
        /// </summary>
        public bool IsFinASozialversicherungstraegerEHProjektVbaesDataTableEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerEHProjektVbaesDataTableEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerEHProjektVbaesDataTableEnabled != value)
                {
                    isFinASozialversicherungstraegerEHProjektVbaesDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerEHProjektVbaesDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerFHLaufendeAuswirkungenDataTableEnabled;
        public bool IsFinASozialversicherungstraegerFHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerFHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerFHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinASozialversicherungstraegerFHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerFHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinASozialversicherungstraegerFHProjektDataTableEnabled;
        public bool IsFinASozialversicherungstraegerFHProjektDataTableEnabled
        {
            get
            {
                return isFinASozialversicherungstraegerFHProjektDataTableEnabled;
            }
            set
            {
                if (isFinASozialversicherungstraegerFHProjektDataTableEnabled != value)
                {
                    isFinASozialversicherungstraegerFHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinASozialversicherungstraegerFHProjektDataTableEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Three prefilled rows over five years holding, per year, the sums of the four
        /// per-Körperschaft EH ongoing tables and their net value.
        /// </summary>
        public DataTable FinATotalEHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows with one Gesamtlaufzeit amount: the sums of rows 0 and 1 of the
        /// four EH project tables, and their difference.
        /// </summary>
        public DataTable FinATotalEHProjektDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows over five years summing the four FH ongoing tables per year.
        /// </summary>
        public DataTable FinATotalFHLaufendeAuswirkungenDataTable { get; set; }
        /// <summary>
        /// Three prefilled rows with one Gesamtlaufzeit amount. All project years of the four FH
        /// project tables are collapsed into this single column.
        /// </summary>
        public DataTable FinATotalFHProjektDataTable { get; set; }
        private bool isFinATotalEnabled;
        /// <summary>
        /// True only when the total tables hold data and more than one Körperschaft section is
        /// enabled. A total over a single Körperschaft would just repeat that section.
        /// </summary>
        public bool IsFinATotalEnabled
        {
            get
            {
                return isFinATotalEnabled;
            }
            set
            {
                if (isFinATotalEnabled != value)
                {
                    isFinATotalEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinATotalEnabled);
                    }
                }
            }
        }
        private bool isFinATotalLaufendeAuswirkungenEnabled;
        /// <summary>
        /// The OR of the total EH ongoing and total FH ongoing table flags.
        /// </summary>
        public bool IsFinATotalLaufendeAuswirkungenEnabled
        {
            get
            {
                return isFinATotalLaufendeAuswirkungenEnabled;
            }
            set
            {
                if (isFinATotalLaufendeAuswirkungenEnabled != value)
                {
                    isFinATotalLaufendeAuswirkungenEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinATotalLaufendeAuswirkungenEnabled);
                    }
                }
            }
        }
        private bool isFinATotalProjektEnabled;
        /// <summary>
        /// The OR of the total EH project and total FH project table flags.
        /// </summary>
        public bool IsFinATotalProjektEnabled
        {
            get
            {
                return isFinATotalProjektEnabled;
            }
            set
            {
                if (isFinATotalProjektEnabled != value)
                {
                    isFinATotalProjektEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinATotalProjektEnabled);
                    }
                }
            }
        }
        private bool isFinATotalEHLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinATotalEHLaufendeAuswirkungenDataTable: true when any year's
        /// summed increase or decrease is non-zero.
        /// </summary>
        public bool IsFinATotalEHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinATotalEHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinATotalEHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinATotalEHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinATotalEHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinATotalEHProjektDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinATotalEHProjektDataTable.
        /// </summary>
        public bool IsFinATotalEHProjektDataTableEnabled
        {
            get
            {
                return isFinATotalEHProjektDataTableEnabled;
            }
            set
            {
                if (isFinATotalEHProjektDataTableEnabled != value)
                {
                    isFinATotalEHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinATotalEHProjektDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinATotalFHLaufendeAuswirkungenDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinATotalFHLaufendeAuswirkungenDataTable.
        /// </summary>
        public bool IsFinATotalFHLaufendeAuswirkungenDataTableEnabled
        {
            get
            {
                return isFinATotalFHLaufendeAuswirkungenDataTableEnabled;
            }
            set
            {
                if (isFinATotalFHLaufendeAuswirkungenDataTableEnabled != value)
                {
                    isFinATotalFHLaufendeAuswirkungenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinATotalFHLaufendeAuswirkungenDataTableEnabled);
                    }
                }
            }
        }
        private bool isFinATotalFHProjektDataTableEnabled;
        /// <summary>
        /// Return value of UpdateFinATotalFHProjektDataTable. It is false when Projekt is disabled,
        /// whatever the per-Körperschaft tables hold.
        /// </summary>
        public bool IsFinATotalFHProjektDataTableEnabled
        {
            get
            {
                return isFinATotalFHProjektDataTableEnabled;
            }
            set
            {
                if (isFinATotalFHProjektDataTableEnabled != value)
                {
                    isFinATotalFHProjektDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsFinATotalFHProjektDataTableEnabled);
                    }
                }
            }
        }

        private bool isKumFinABundDataTableEnabled;
        /// <summary>
        /// Return value of UpdateKumFinADataTable for "Bund": true when the cumulative data for
        /// Bund gave a non-zero revenue or expense in any considered year.
        /// </summary>
        public bool IsKumFinABundDataTableEnabled
        {
            get
            {
                return isKumFinABundDataTableEnabled;
            }
            set
            {
                if (isKumFinABundDataTableEnabled != value)
                {
                    isKumFinABundDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsKumFinABundDataTableEnabled);
                    }
                }
            }
        }
        private bool isKumFinAGemeindenDataTableEnabled;
        /// <summary>
        /// Return value of UpdateKumFinADataTable for "Gemeinden".
        /// </summary>
        public bool IsKumFinAGemeindenDataTableEnabled
        {
            get
            {
                return isKumFinAGemeindenDataTableEnabled;
            }
            set
            {
                if (isKumFinAGemeindenDataTableEnabled != value)
                {
                    isKumFinAGemeindenDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsKumFinAGemeindenDataTableEnabled);
                    }
                }
            }
        }
        private bool isKumFinALaenderDataTableEnabled;
        /// <summary>
        /// Return value of UpdateKumFinADataTable for "Länder".
        /// </summary>
        public bool IsKumFinALaenderDataTableEnabled
        {
            get
            {
                return isKumFinALaenderDataTableEnabled;
            }
            set
            {
                if (isKumFinALaenderDataTableEnabled != value)
                {
                    isKumFinALaenderDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsKumFinALaenderDataTableEnabled);
                    }
                }
            }
        }
        private bool isKumFinASozialversicherungstraegerDataTableEnabled;
        /// <summary>
        /// Return value of UpdateKumFinADataTable for "Sozialversicherungsträger".
        /// </summary>
        public bool IsKumFinASozialversicherungstraegerDataTableEnabled
        {
            get
            {
                return isKumFinASozialversicherungstraegerDataTableEnabled;
            }
            set
            {
                if (isKumFinASozialversicherungstraegerDataTableEnabled != value)
                {
                    isKumFinASozialversicherungstraegerDataTableEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsKumFinASozialversicherungstraegerDataTableEnabled);
                    }
                }
            }
        }

        private int jahr1;
        /// <summary>
        /// Jahr1 to Jahr5 hold the calendar years that the Jahr1–Jahr5 table columns stand for.
        /// Jahr1 equals LaufendesFinanzjahr and each following one adds one year, matching the
        /// LaufendesFinanzjahr + i keys that the update methods use for column i + 1.
        /// </summary>
        public int Jahr1
        {
            get
            {
                return jahr1;
            }
            set
            {
                if (jahr1 != value)
                {
                    jahr1 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr1);
                    }
                }
            }
        }
        private int jahr2;
        /// <summary>
        /// Always LaufendesFinanzjahr + 1 after the constructor or UpdateLaufendesFinanzjahr runs.
        /// </summary>
        public int Jahr2
        {
            get
            {
                return jahr2;
            }
            set
            {
                if (jahr2 != value)
                {
                    jahr2 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr2);
                    }
                }
            }
        }
        private int jahr3;
        /// <summary>
        /// LaufendesFinanzjahr + 2.
        /// </summary>
        public int Jahr3
        {
            get
            {
                return jahr3;
            }
            set
            {
                if (jahr3 != value)
                {
                    jahr3 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr3);
                    }
                }
            }
        }
        private int jahr4;
        /// <summary>
        /// LaufendesFinanzjahr + 3.
        /// </summary>
        public int Jahr4
        {
            get
            {
                return jahr4;
            }
            set
            {
                if (jahr4 != value)
                {
                    jahr4 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr4);
                    }
                }
            }
        }
        private int jahr5;
        /// <summary>
        /// LaufendesFinanzjahr + 4, the last of the five columns. The loops in this class never go
        /// past i = 4.
        /// </summary>
        public int Jahr5
        {
            get
            {
                return jahr5;
            }
            set
            {
                if (jahr5 != value)
                {
                    jahr5 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr5);
                    }
                }
            }
        }

        /// <summary>
        /// Four cumulative tables with four prefilled rows each (increase, decrease, net and Vbaes)
        /// over Jahr1–Jahr5, rewritten by UpdateKumFinADataTable.
        /// </summary>
        public DataTable KumFinABundDataTable { get; set; }
        public DataTable KumFinAGemeindenDataTable { get; set; }
        public DataTable KumFinALaenderDataTable { get; set; }
        public DataTable KumFinASozialversicherungstraegerDataTable { get; set; }
        /// <summary>
        /// Protected, so subclasses can assign it directly without raising a notification or moving
        /// Jahr1–Jahr5. The update methods read the field and the property interchangeably and get
        /// the same value.
        /// </summary>
        protected int laufendesFinanzjahr;
        /// <summary>
        /// The base year of all year-keyed lookups: amounts for column i + 1 are fetched for
        /// LaufendesFinanzjahr + i, and the cumulative lookups compare it with Jahr.Number.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }
            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => LaufendesFinanzjahr);
                    }
                }
            }
        }

        /// <summary>
        /// Both arguments are stored before any table is built. The tables themselves need no model
        /// data yet; they are only shaped and prefilled with zeros until UpdateCalculations runs.
        /// </summary>
        public ErlaeuterungFinanzielleAuswirkungen(int laufendesFinanzjahr, FinanzenModel finanzenModel)
        {
            // A fixed identifier for this questionnaire element, separate from the localized Name.
            ID = "ErlaeuterungFinanzielleAuswirkungen";
            FinanzenModel = finanzenModel;
            // Must come before the Jahr1–Jahr5 assignments, which are derived from it.
            LaufendesFinanzjahr = laufendesFinanzjahr;
            Jahr1 = LaufendesFinanzjahr;
            Jahr2 = LaufendesFinanzjahr + 1;
            Jahr3 = LaufendesFinanzjahr + 2;
            Jahr4 = LaufendesFinanzjahr + 3;
            Jahr5 = LaufendesFinanzjahr + 4;

            // The four cumulative tables share one layout: column 0 is a string label and columns
            // 1–5 are decimal years, so cell [row][i + 1] holds year LaufendesFinanzjahr + i.
            KumFinABundDataTable = new TaggedDataTable(this);
            DataColumn column = new DataColumn("FinanzielleAuswirkungen", typeof(string));
            KumFinABundDataTable.Columns.Add(column);
            // Creates columns "Jahr1" to "Jahr5". With i from 0 to 4 the name uses i + 1, so no
            // "Jahr0" exists.
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                KumFinABundDataTable.Columns.Add(column);
            }
            DataRow dataRow;
            // Four rows are added up front, with an empty label and zero in every year, because
            // UpdateKumFinADataTable writes to Rows[0] to Rows[3] by index and never adds rows
            // itself.
            for (int i = 0; i < 4; i++)
            {
                dataRow = KumFinABundDataTable.NewRow();
                // The ItemArray supplies one value per column: an empty label plus five zeros for
                // the five year columns.
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                KumFinABundDataTable.Rows.Add(dataRow);
            }
            // Row order is fixed: 0 increases, 1 decreases, 2 net, 3 Vbaes. The update method
            // relies on these indexes, not on the labels.
            KumFinABundDataTable.Rows[0][0] = "Erträge";
            KumFinABundDataTable.Rows[1][0] = "Aufwendungen";
            KumFinABundDataTable.Rows[2][0] = "Nettoergebnis";
            // Only the Bund table takes its row 3 label from Resources; the three other cumulative
            // tables use a literal text for the same row.
            KumFinABundDataTable.Rows[3][0] = Resources.KumulierteErlFinA_VBAEs;

            // Same shape as the Bund cumulative table. Only the label texts of rows 0–3 differ.
            KumFinAGemeindenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzielleAuswirkungen", typeof(string));
            KumFinAGemeindenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                KumFinAGemeindenDataTable.Columns.Add(column);
            }
            // Same four prefilled zero rows as for Bund, so UpdateKumFinADataTable can index them
            // directly.
            for (int i = 0; i < 4; i++)
            {
                dataRow = KumFinAGemeindenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                KumFinAGemeindenDataTable.Rows.Add(dataRow);
            }
            KumFinAGemeindenDataTable.Rows[0][0] = "Erlöse";
            KumFinAGemeindenDataTable.Rows[1][0] = "Kosten";
            KumFinAGemeindenDataTable.Rows[2][0] = "Netto";
            KumFinAGemeindenDataTable.Rows[3][0] = "Vollbeschäftigtenäquivalente";

            // Länder cumulative table, built exactly like the Gemeinden one.
            KumFinALaenderDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzielleAuswirkungen", typeof(string));
            KumFinALaenderDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                KumFinALaenderDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 4; i++)
            {
                dataRow = KumFinALaenderDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                KumFinALaenderDataTable.Rows.Add(dataRow);
            }
            KumFinALaenderDataTable.Rows[0][0] = "Erlöse";
            KumFinALaenderDataTable.Rows[1][0] = "Kosten";
            KumFinALaenderDataTable.Rows[2][0] = "Netto";
            KumFinALaenderDataTable.Rows[3][0] = "Vollbeschäftigtenäquivalente";

            // Sozialversicherungsträger cumulative table. Its labels follow the Bund wording for
            // rows 0–2.
            KumFinASozialversicherungstraegerDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzielleAuswirkungen", typeof(string));
            KumFinASozialversicherungstraegerDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                KumFinASozialversicherungstraegerDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 4; i++)
            {
                dataRow = KumFinASozialversicherungstraegerDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                KumFinASozialversicherungstraegerDataTable.Rows.Add(dataRow);
            }
            KumFinASozialversicherungstraegerDataTable.Rows[0][0] = "Erträge";
            KumFinASozialversicherungstraegerDataTable.Rows[1][0] = "Aufwendungen";
            KumFinASozialversicherungstraegerDataTable.Rows[2][0] = "Nettoergebnis";
            KumFinASozialversicherungstraegerDataTable.Rows[3][0] = "Vollbeschäftigtenäquivalente";

            // Project EH tables have just one amount column, Gesamtlaufzeit, because
            // UpdateFinAEHProjektDataTable sums all project years into a single figure.
            FinABundEHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltProjekt", typeof(string));
            FinABundEHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinABundEHProjektDataTable.Columns.Add(column);
            // Three rows are prefilled because UpdateFinAEHProjektDataTable writes to Rows[0..2]
            // column 1 without adding rows.
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinABundEHProjektDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0 };
                FinABundEHProjektDataTable.Rows.Add(dataRow);
            }
            FinABundEHProjektDataTable.Rows[0][0] = "Erträge";
            FinABundEHProjektDataTable.Rows[1][0] = "Aufwendungen";
            FinABundEHProjektDataTable.Rows[2][0] = "Nettoergebnis";

            // Gets columns only. Its rows are created on demand, one per Verwendungsgruppe, so no
            // prefilled rows would fit.
            FinABundEHProjektVbaesDataTable = new TaggedDataTable(this);
            column = new DataColumn("Verwendungsgruppe", typeof(string));
            FinABundEHProjektVbaesDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinABundEHProjektVbaesDataTable.Columns.Add(column);

            // Four columns: a string year label, then Einzahlungen, Auszahlungen and their
            // difference. The row count is set later from Projekt.Dauer.
            FinABundFHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltProjekt", typeof(string));
            FinABundFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Einzahlungen", typeof(decimal));
            FinABundFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Auszahlungen", typeof(decimal));
            FinABundFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Nettofinanzierungsbedarf", typeof(decimal));
            FinABundFHProjektDataTable.Columns.Add(column);

            // Ongoing EH table: a label column plus five year columns, with three rows (increase,
            // decrease, net) filled per year.
            FinABundEHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltLaufendeAuswirkungen", typeof(string));
            FinABundEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinABundEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            // Prefilled because UpdateFinAEHLaufendeAuswirkungenDataTable writes Rows[0..2] by
            // index for every year column.
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinABundEHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinABundEHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinABundEHLaufendeAuswirkungenDataTable.Rows[0][0] = "Erträge";
            FinABundEHLaufendeAuswirkungenDataTable.Rows[1][0] = "Aufwendungen";
            FinABundEHLaufendeAuswirkungenDataTable.Rows[2][0] = "Nettoergebnis";

            // Vbaes ongoing table: a label column for the Verwendungsgruppe and five year columns,
            // but no rows until the update method adds them.
            FinABundEHLaufendeAuswirkungenVbaesDataTable = new TaggedDataTable(this);
            column = new DataColumn("Verwendungsgruppe", typeof(string));
            FinABundEHLaufendeAuswirkungenVbaesDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinABundEHLaufendeAuswirkungenVbaesDataTable.Columns.Add(column);
            }

            // FH ongoing table for Bund with five year columns.
            FinABundFHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltLaufendeAuswirkungen", typeof(string));
            FinABundFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinABundFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            // Three zero rows so that UpdateFinAFHLaufendeAuswirkungenDataTable and the total FH
            // ongoing sum can index Rows[0..2].
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinABundFHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinABundFHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinABundFHLaufendeAuswirkungenDataTable.Rows[0][0] = "Einzahlungen";
            FinABundFHLaufendeAuswirkungenDataTable.Rows[1][0] = "Auszahlungen";
            FinABundFHLaufendeAuswirkungenDataTable.Rows[2][0] = "Nettofinanzierungsbedarf";

            // The only Bedeckung table with year columns and prefilled rows. The other
            // Körperschaften use the Einnahmen/Ausgaben layout instead.
            FinABundBedeckungDataTable = new TaggedDataTable(this);
            column = new DataColumn("Bedeckung", typeof(string));
            FinABundBedeckungDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinABundBedeckungDataTable.Columns.Add(column);
            }
            // Five rows: one for "Auszahlungen netto" and one for each of the first four
            // Bedeckungsarten.
            for (int i = 0; i < 5; i++)
            {
                dataRow = FinABundBedeckungDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinABundBedeckungDataTable.Rows.Add(dataRow);
            }
            FinABundBedeckungDataTable.Rows[0][0] = "Auszahlungen netto";
            // Reads indexes 0 to 3 of Bedeckung.Bedeckungsarten into rows 1 to 4. If that
            // collection has fewer than four entries, indexing past its end throws here in the
            // constructor.
            for (int i = 0; i < 4; i++)
            {
                FinABundBedeckungDataTable.Rows[i + 1][0] = Bedeckung.Bedeckungsarten[i];
            }

            // Länder project EH table, same shape as the Bund one. The row labels use the
            // Erlöse/Kosten/Netto wording.
            FinALaenderEHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltProjekt", typeof(string));
            FinALaenderEHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinALaenderEHProjektDataTable.Columns.Add(column);
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinALaenderEHProjektDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0 };
                FinALaenderEHProjektDataTable.Rows.Add(dataRow);
            }
            FinALaenderEHProjektDataTable.Rows[0][0] = "Erlöse";
            FinALaenderEHProjektDataTable.Rows[1][0] = "Kosten";
            FinALaenderEHProjektDataTable.Rows[2][0] = "Netto";

            // Länder project Vbaes table: columns only, with rows added per Verwendungsgruppe.
            FinALaenderEHProjektVbaesDataTable = new TaggedDataTable(this);
            column = new DataColumn("Verwendungsgruppe", typeof(string));
            FinALaenderEHProjektVbaesDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinALaenderEHProjektVbaesDataTable.Columns.Add(column);

            // Länder FH project table. It starts without rows; UpdateFinAFHProjektDataTable adds
            // one per project year.
            FinALaenderFHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltProjekt", typeof(string));
            FinALaenderFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Einzahlungen", typeof(decimal));
            FinALaenderFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Auszahlungen", typeof(decimal));
            FinALaenderFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Nettofinanzierungsbedarf", typeof(decimal));
            FinALaenderFHProjektDataTable.Columns.Add(column);

            // Bedeckung project layout: column 0 is declared as string, and
            // UpdateFinAAndereBedeckungDataTable stores a year number in it. The other four
            // decimal columns receive source columns 1, 2, 4 and 5.
            FinALaenderBedeckungProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltProjekt", typeof(string));
            FinALaenderBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Einnahmen", typeof(decimal));
            FinALaenderBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Ausgaben", typeof(decimal));
            FinALaenderBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            FinALaenderBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheFinanzielleAusgaben", typeof(decimal));
            FinALaenderBedeckungProjektDataTable.Columns.Add(column);

            // Länder ongoing EH table with three prefilled rows over five years.
            FinALaenderEHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltLaufendeAuswirkungen", typeof(string));
            FinALaenderEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinALaenderEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinALaenderEHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinALaenderEHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinALaenderEHLaufendeAuswirkungenDataTable.Rows[0][0] = "Erlöse";
            FinALaenderEHLaufendeAuswirkungenDataTable.Rows[1][0] = "Kosten";
            FinALaenderEHLaufendeAuswirkungenDataTable.Rows[2][0] = "Netto";

            // Länder ongoing Vbaes table, columns only.
            FinALaenderEHLaufendeAuswirkungenVbaesDataTable = new TaggedDataTable(this);
            column = new DataColumn("Verwendungsgruppe", typeof(string));
            FinALaenderEHLaufendeAuswirkungenVbaesDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinALaenderEHLaufendeAuswirkungenVbaesDataTable.Columns.Add(column);
            }

            // Länder FH ongoing table with three prefilled rows over five years.
            FinALaenderFHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltLaufendeAuswirkungen", typeof(string));
            FinALaenderFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinALaenderFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinALaenderFHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinALaenderFHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinALaenderFHLaufendeAuswirkungenDataTable.Rows[0][0] = "Einzahlungen";
            FinALaenderFHLaufendeAuswirkungenDataTable.Rows[1][0] = "Auszahlungen";
            FinALaenderFHLaufendeAuswirkungenDataTable.Rows[2][0] = "Nettofinanzierungsbedarf";

            // Länder ongoing Bedeckung table, same five-column layout as the project one and also
            // without rows.
            FinALaenderBedeckungLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltLaufendeAuswirkungen", typeof(string));
            FinALaenderBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Einnahmen", typeof(decimal));
            FinALaenderBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Ausgaben", typeof(decimal));
            FinALaenderBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            FinALaenderBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheFinanzielleAusgaben", typeof(decimal));
            FinALaenderBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);



            // Gemeinden project EH table with one Gesamtlaufzeit column and three prefilled rows.
            FinAGemeindenEHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltProjekt", typeof(string));
            FinAGemeindenEHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinAGemeindenEHProjektDataTable.Columns.Add(column);
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinAGemeindenEHProjektDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0 };
                FinAGemeindenEHProjektDataTable.Rows.Add(dataRow);
            }
            FinAGemeindenEHProjektDataTable.Rows[0][0] = "Erlöse";
            FinAGemeindenEHProjektDataTable.Rows[1][0] = "Kosten";
            FinAGemeindenEHProjektDataTable.Rows[2][0] = "Netto";

            // Gemeinden project Vbaes table, columns only.
            FinAGemeindenEHProjektVbaesDataTable = new TaggedDataTable(this);
            column = new DataColumn("Verwendungsgruppe", typeof(string));
            FinAGemeindenEHProjektVbaesDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinAGemeindenEHProjektVbaesDataTable.Columns.Add(column);

            // Gemeinden FH project table, rows added later per project year.
            FinAGemeindenFHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltProjekt", typeof(string));
            FinAGemeindenFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Einzahlungen", typeof(decimal));
            FinAGemeindenFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Auszahlungen", typeof(decimal));
            FinAGemeindenFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Nettofinanzierungsbedarf", typeof(decimal));
            FinAGemeindenFHProjektDataTable.Columns.Add(column);

            // Gemeinden project Bedeckung table with the
            // Einnahmen/Ausgaben/Umschichtungen/ZusaetzlicheFinanzielleAusgaben columns.
            FinAGemeindenBedeckungProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltProjekt", typeof(string));
            FinAGemeindenBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Einnahmen", typeof(decimal));
            FinAGemeindenBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Ausgaben", typeof(decimal));
            FinAGemeindenBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            FinAGemeindenBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheFinanzielleAusgaben", typeof(decimal));
            FinAGemeindenBedeckungProjektDataTable.Columns.Add(column);

            // Gemeinden ongoing EH table with three prefilled rows over five years.
            FinAGemeindenEHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltLaufendeAuswirkungen", typeof(string));
            FinAGemeindenEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinAGemeindenEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinAGemeindenEHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinAGemeindenEHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinAGemeindenEHLaufendeAuswirkungenDataTable.Rows[0][0] = "Erlöse";
            FinAGemeindenEHLaufendeAuswirkungenDataTable.Rows[1][0] = "Kosten";
            FinAGemeindenEHLaufendeAuswirkungenDataTable.Rows[2][0] = "Netto";

            // Gemeinden ongoing Vbaes table, columns only.
            FinAGemeindenEHLaufendeAuswirkungenVbaesDataTable = new TaggedDataTable(this);
            column = new DataColumn("Verwendungsgruppe", typeof(string));
            FinAGemeindenEHLaufendeAuswirkungenVbaesDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinAGemeindenEHLaufendeAuswirkungenVbaesDataTable.Columns.Add(column);
            }

            // Gemeinden FH ongoing table with three prefilled rows over five years.
            FinAGemeindenFHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltLaufendeAuswirkungen", typeof(string));
            FinAGemeindenFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinAGemeindenFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinAGemeindenFHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinAGemeindenFHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinAGemeindenFHLaufendeAuswirkungenDataTable.Rows[0][0] = "Einzahlungen";
            FinAGemeindenFHLaufendeAuswirkungenDataTable.Rows[1][0] = "Auszahlungen";
            FinAGemeindenFHLaufendeAuswirkungenDataTable.Rows[2][0] = "Nettofinanzierungsbedarf";

            // Gemeinden ongoing Bedeckung table, no rows until UpdateFinAAndereBedeckungDataTable
            // fills it.
            FinAGemeindenBedeckungLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltLaufendeAuswirkungen", typeof(string));
            FinAGemeindenBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Einnahmen", typeof(decimal));
            FinAGemeindenBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Ausgaben", typeof(decimal));
            FinAGemeindenBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            FinAGemeindenBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheFinanzielleAusgaben", typeof(decimal));
            FinAGemeindenBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);



            // Sozialversicherungsträger project EH table, using the
            // Erträge/Aufwendungen/Nettoergebnis labels.
            FinASozialversicherungstraegerEHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltProjekt", typeof(string));
            FinASozialversicherungstraegerEHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinASozialversicherungstraegerEHProjektDataTable.Columns.Add(column);
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinASozialversicherungstraegerEHProjektDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0 };
                FinASozialversicherungstraegerEHProjektDataTable.Rows.Add(dataRow);
            }
            FinASozialversicherungstraegerEHProjektDataTable.Rows[0][0] = "Erträge";
            FinASozialversicherungstraegerEHProjektDataTable.Rows[1][0] = "Aufwendungen";
            FinASozialversicherungstraegerEHProjektDataTable.Rows[2][0] = "Nettoergebnis";

            // Sozialversicherungsträger project Vbaes table, columns only.
            FinASozialversicherungstraegerEHProjektVbaesDataTable = new TaggedDataTable(this);
            column = new DataColumn("Verwendungsgruppe", typeof(string));
            FinASozialversicherungstraegerEHProjektVbaesDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinASozialversicherungstraegerEHProjektVbaesDataTable.Columns.Add(column);

            // Sozialversicherungsträger FH project table, rows added later per project year.
            FinASozialversicherungstraegerFHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltProjekt", typeof(string));
            FinASozialversicherungstraegerFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Einzahlungen", typeof(decimal));
            FinASozialversicherungstraegerFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Auszahlungen", typeof(decimal));
            FinASozialversicherungstraegerFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Nettofinanzierungsbedarf", typeof(decimal));
            FinASozialversicherungstraegerFHProjektDataTable.Columns.Add(column);

            // Sozialversicherungsträger project Bedeckung table with the same five columns as the
            // Länder and Gemeinden ones.
            FinASozialversicherungstraegerBedeckungProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltProjekt", typeof(string));
            FinASozialversicherungstraegerBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Einnahmen", typeof(decimal));
            FinASozialversicherungstraegerBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Ausgaben", typeof(decimal));
            FinASozialversicherungstraegerBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            FinASozialversicherungstraegerBedeckungProjektDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheFinanzielleAusgaben", typeof(decimal));
            FinASozialversicherungstraegerBedeckungProjektDataTable.Columns.Add(column);

            // Sozialversicherungsträger ongoing EH table with three prefilled rows over five
            // years.
            FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltLaufendeAuswirkungen", typeof(string));
            FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable.Rows[0][0] = "Erträge";
            FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable.Rows[1][0] = "Aufwendungen";
            FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable.Rows[2][0] = "Nettoergebnis";

            // Sozialversicherungsträger ongoing Vbaes table, columns only.
            FinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTable = new TaggedDataTable(this);
            column = new DataColumn("Verwendungsgruppe", typeof(string));
            FinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTable.Columns.Add(column);
            }

            // Sozialversicherungsträger FH ongoing table with three prefilled rows.
            FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltLaufendeAuswirkungen", typeof(string));
            FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable.Rows[0][0] = "Einzahlungen";
            FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable.Rows[1][0] = "Auszahlungen";
            FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable.Rows[2][0] = "Nettofinanzierungsbedarf";

            // Sozialversicherungsträger ongoing Bedeckung table, without rows.
            FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltLaufendeAuswirkungen", typeof(string));
            FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Einnahmen", typeof(decimal));
            FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Ausgaben", typeof(decimal));
            FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("Umschichtungen", typeof(decimal));
            FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);
            column = new DataColumn("ZusaetzlicheFinanzielleAusgaben", typeof(decimal));
            FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable.Columns.Add(column);

            // Total project EH table: three prefilled rows, one Gesamtlaufzeit column.
            FinATotalEHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltProjekt", typeof(string));
            FinATotalEHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinATotalEHProjektDataTable.Columns.Add(column);
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinATotalEHProjektDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0 };
                FinATotalEHProjektDataTable.Rows.Add(dataRow);
            }
            FinATotalEHProjektDataTable.Rows[0][0] = "Erträge";
            FinATotalEHProjektDataTable.Rows[1][0] = "Aufwendungen";
            FinATotalEHProjektDataTable.Rows[2][0] = "Nettoergebnis";

            // Unlike the per-Körperschaft FH project tables (one row per year, four columns), the
            // total has three fixed rows and a single Gesamtlaufzeit column, because
            // UpdateFinATotalFHProjektDataTable sums every project year into one figure.
            FinATotalFHProjektDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltProjekt", typeof(string));
            FinATotalFHProjektDataTable.Columns.Add(column);
            column = new DataColumn("Gesamtlaufzeit", typeof(decimal));
            FinATotalFHProjektDataTable.Columns.Add(column);
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinATotalFHProjektDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0 };
                FinATotalFHProjektDataTable.Rows.Add(dataRow);
            }
            FinATotalFHProjektDataTable.Rows[0][0] = "Einzahlungen";
            FinATotalFHProjektDataTable.Rows[1][0] = "Auszahlungen";
            FinATotalFHProjektDataTable.Rows[2][0] = "Nettofinanzierungsbedarf";

            // Total ongoing EH table: five year columns and three prefilled rows for the summed
            // increases, decreases and net values.
            FinATotalEHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("ErgebnishaushaltLaufendeAuswirkungen", typeof(string));
            FinATotalEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinATotalEHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinATotalEHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinATotalEHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinATotalEHLaufendeAuswirkungenDataTable.Rows[0][0] = "Erträge";
            FinATotalEHLaufendeAuswirkungenDataTable.Rows[1][0] = "Aufwendungen";
            FinATotalEHLaufendeAuswirkungenDataTable.Rows[2][0] = "Nettoergebnis";

            // Total ongoing FH table, same shape as the other FH ongoing tables so that each year
            // column lines up.
            FinATotalFHLaufendeAuswirkungenDataTable = new TaggedDataTable(this);
            column = new DataColumn("FinanzierungshaushaltLaufendeAuswirkungen", typeof(string));
            FinATotalFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            for (int i = 0; i < 5; i++)
            {
                column = new DataColumn("Jahr" + (i + 1).ToString(), typeof(decimal));
                FinATotalFHLaufendeAuswirkungenDataTable.Columns.Add(column);
            }
            for (int i = 0; i < 3; i++)
            {
                dataRow = FinATotalFHLaufendeAuswirkungenDataTable.NewRow();
                dataRow.ItemArray = new object[] { "", 0, 0, 0, 0, 0 };
                FinATotalFHLaufendeAuswirkungenDataTable.Rows.Add(dataRow);
            }
            FinATotalFHLaufendeAuswirkungenDataTable.Rows[0][0] = "Einzahlungen";
            FinATotalFHLaufendeAuswirkungenDataTable.Rows[1][0] = "Auszahlungen";
            FinATotalFHLaufendeAuswirkungenDataTable.Rows[2][0] = "Nettofinanzierungsbedarf";

            // The explanation questions below all share MaxLength 50000, eight visible rows and
            // the same help text. Their IDs follow the table groups: two per cumulative
            // Körperschaft (explanation and Bedeckung), then project and ongoing explanations per
            // Körperschaft and for the total.
            Children.Add(new TextQuestion
            {
                ID = "KumFinABundErlaeuterung",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // The Bedeckung explanation uses the ErlaeuterungBedeckung query text, unlike the
            // plain explanation above.
            Children.Add(new TextQuestion
            {
                ID = "KumFinABundErlaeuterungBedeckung",
                MaxLength = 50000,
                Query = Resources.ErlaeuterungBedeckung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // Länder cumulative explanation pair, same settings as the Bund pair.
            Children.Add(new TextQuestion
            {
                ID = "KumFinALaenderErlaeuterung",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "KumFinALaenderErlaeuterungBedeckung",
                MaxLength = 50000,
                Query = Resources.ErlaeuterungBedeckung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // Gemeinden cumulative explanation pair.
            Children.Add(new TextQuestion
            {
                ID = "KumFinAGemeindenErlaeuterung",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "KumFinAGemeindenErlaeuterungBedeckung",
                MaxLength = 50000,
                Query = Resources.ErlaeuterungBedeckung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // Sozialversicherungsträger cumulative explanation pair.
            Children.Add(new TextQuestion
            {
                ID = "KumFinASozialversicherungstraegerErlaeuterung",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "KumFinASozialversicherungstraegerErlaeuterungBedeckung",
                MaxLength = 50000,
                Query = Resources.ErlaeuterungBedeckung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // Bund has three non-cumulative explanation fields (project, ongoing and Bedeckung);
            // the other Körperschaften have only project and ongoing.
            Children.Add(new TextQuestion
            {
                ID = "FinABundProjekt",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "FinABundLaufendeAuswirkungen",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "FinABundBedeckung",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // Länder project and ongoing explanation fields.
            Children.Add(new TextQuestion
            {
                ID = "FinALaenderProjekt",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "FinALaenderLaufendeAuswirkungen",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // Gemeinden project and ongoing explanation fields.
            Children.Add(new TextQuestion
            {
                ID = "FinAGemeindenProjekt",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "FinAGemeindenLaufendeAuswirkungen",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // Sozialversicherungsträger project and ongoing explanation fields.
            Children.Add(new TextQuestion
            {
                ID = "FinASozialversicherungstraegerProjekt",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "FinASozialversicherungstraegerLaufendeAuswirkungen",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            // Explanations for the total tables, shown alongside the IsFinATotal... flags.
            Children.Add(new TextQuestion
            {
                ID = "FinATotalProjekt",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });
            Children.Add(new TextQuestion
            {
                ID = "FinATotalLaufendeAuswirkungen",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8,
                HelpText = Hilfe.Help27
            });

            // Enables the element only after all tables and the 19 child questions exist.
            IsEnabled = true;
        }

        /// <summary>
        /// Sucht unter allen Zeilen der Tabelle nach der Verwendungsgruppe und gibt die gesuchte Zeile aus der Tabelle zurück
        /// </summary>
        /// <param name="verwendungsgruppe"></param>
        /// <returns>Wenn die Verwendungsgruppe existiert, wird die Zeile im DataTable zurückgegeben, sonst wird null zurückgegeben</returns>
        private DataRow GetVerwendungsgruppeDataRow(string verwendungsgruppe, DataTable table)
        {
            // Returns null for a null table, an empty table, or an empty or null group name. The
            // callers treat null as "add a new row", so an item without a Verwendungsgruppe always
            // gets a row of its own.
            if (table == null||table.Rows.Count==0|| string.IsNullOrEmpty(verwendungsgruppe))
            {
                return null;
            }

            // Linear scan in row order, so the first row with an equal label wins. Callers merge
            // equal groups, so at most one match is expected.
            foreach (DataRow row in table.Rows)
            {
                // Ordinal, case-sensitive string equality on column 0. A DBNull label becomes an
                // empty string, which cannot equal the non-empty key checked above.
                if (row[0].ToString() == verwendungsgruppe)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Recomputes every table and flag in a fixed order: cumulative tables, then Bund, Länder,
        /// Gemeinden and Sozialversicherungsträger sections, and finally the totals that re-read
        /// the per-Körperschaft tables. Changing that order would make the totals sum values from
        /// the previous run.
        /// </summary>
        public void UpdateCalculations()
        {
            // Logs the start of the recalculation using the current method's reflected name.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            // Counts how many of the four Körperschaft sections turn out enabled.
            // IsFinATotalEnabled at the end needs at least two.
            int counter = 0;

            // The cumulative tables come from AegsKumuliert and do not depend on any other table
            // here, so they can run first.
            IsKumFinABundDataTableEnabled = UpdateKumFinADataTable(KumFinABundDataTable, "Bund");
            IsKumFinALaenderDataTableEnabled = UpdateKumFinADataTable(KumFinALaenderDataTable, "Länder");
            IsKumFinAGemeindenDataTableEnabled = UpdateKumFinADataTable(KumFinAGemeindenDataTable, "Gemeinden");
            IsKumFinASozialversicherungstraegerDataTableEnabled = UpdateKumFinADataTable(KumFinASozialversicherungstraegerDataTable, "Sozialversicherungsträger");

            // Bund project tables: EH, EH Vbaes and FH. For Bund all three feed the project flag.
            IsFinABundEHProjektDataTableEnabled = UpdateFinAEHProjektDataTable(FinABundEHProjektDataTable, "Bund");
            IsFinABundEHProjektVbaesDataTableEnabled = UpdateFinAEHProjektVbaesDataTable(FinABundEHProjektVbaesDataTable, "Bund");
            IsFinABundFHProjektDataTableEnabled = UpdateFinAFHProjektDataTable(FinABundFHProjektDataTable, "Bund");
            // Any one enabled Bund project table enables the whole Bund project section.
            IsFinABundProjektEnabled = (IsFinABundEHProjektDataTableEnabled || IsFinABundEHProjektVbaesDataTableEnabled || IsFinABundFHProjektDataTableEnabled);

            // Bund ongoing tables, again EH, EH Vbaes and FH.
            IsFinABundEHLaufendeAuswirkungenDataTableEnabled = UpdateFinAEHLaufendeAuswirkungenDataTable(FinABundEHLaufendeAuswirkungenDataTable, "Bund");
            IsFinABundEHLaufendeAuswirkungenVbaesDataTableEnabled = UpdateFinAEHLaufendeAuswirkungenVbaesDataTable(FinABundEHLaufendeAuswirkungenVbaesDataTable, "Bund");
            IsFinABundFHLaufendeAuswirkungenDataTableEnabled = UpdateFinAFHLaufendeAuswirkungenDataTable(FinABundFHLaufendeAuswirkungenDataTable, "Bund");
            IsFinABundLaufendeAuswirkungenEnabled = (IsFinABundEHLaufendeAuswirkungenDataTableEnabled || IsFinABundEHLaufendeAuswirkungenVbaesDataTableEnabled || IsFinABundFHLaufendeAuswirkungenDataTableEnabled);

            // Bund is the only section whose flag also includes a Bedeckung table flag directly,
            // alongside project and ongoing.
            IsFinABundEnabled = (IsFinABundProjektEnabled || IsFinABundLaufendeAuswirkungenEnabled || IsFinABundBedeckungDataTableEnabled);
            // Example: Bund has project data only, so the flag is true and counter becomes 1.
            if (IsFinABundEnabled)
            {
                ++counter;
            }

            // Länder project section: EH and EH Vbaes are computed here, and the project Bedeckung
            // flag takes the place that the FH project flag has for Bund.
            IsFinALaenderEHProjektDataTableEnabled = UpdateFinAEHProjektDataTable(FinALaenderEHProjektDataTable, "Länder");
            IsFinALaenderEHProjektVbaesDataTableEnabled = UpdateFinAEHProjektVbaesDataTable(FinALaenderEHProjektVbaesDataTable, "Länder");
            IsFinALaenderProjektEnabled = (IsFinALaenderEHProjektDataTableEnabled || IsFinALaenderEHProjektVbaesDataTableEnabled || IsFinALaenderBedeckungProjektDataTableEnabled);

            // Länder ongoing section, combined with the ongoing Bedeckung flag.
            IsFinALaenderEHLaufendeAuswirkungenDataTableEnabled = UpdateFinAEHLaufendeAuswirkungenDataTable(FinALaenderEHLaufendeAuswirkungenDataTable, "Länder");
            IsFinALaenderEHLaufendeAuswirkungenVbaesDataTableEnabled = UpdateFinAEHLaufendeAuswirkungenVbaesDataTable(FinALaenderEHLaufendeAuswirkungenVbaesDataTable, "Länder");
            IsFinALaenderLaufendeAuswirkungenEnabled = (IsFinALaenderEHLaufendeAuswirkungenDataTableEnabled || IsFinALaenderEHLaufendeAuswirkungenVbaesDataTableEnabled || IsFinALaenderBedeckungLaufendeAuswirkungenDataTableEnabled);

            // The Länder flag depends only on the EH, Vbaes and Bedeckung flags, because the FH
            // tables are refreshed after it.
            IsFinALaenderEnabled = (IsFinALaenderProjektEnabled || IsFinALaenderLaufendeAuswirkungenEnabled);

            // The Länder FH tables are refreshed here so that the total FH tables below read
            // current values. UpdateFinATotalFHProjektDataTable also needs the project table
            // resized to Projekt.Dauer rows before it indexes it.
            UpdateFinAFHLaufendeAuswirkungenDataTable(FinALaenderFHLaufendeAuswirkungenDataTable, "Länder");
            UpdateFinAFHProjektDataTable(FinALaenderFHProjektDataTable, "Länder");
            if (IsFinALaenderEnabled)
            {
                ++counter;
            }

            // Gemeinden follow the same pattern as Länder: project and ongoing flags from EH,
            // Vbaes and Bedeckung.
            IsFinAGemeindenEHProjektDataTableEnabled = UpdateFinAEHProjektDataTable(FinAGemeindenEHProjektDataTable, "Gemeinden");
            IsFinAGemeindenEHProjektVbaesDataTableEnabled = UpdateFinAEHProjektVbaesDataTable(FinAGemeindenEHProjektVbaesDataTable, "Gemeinden");
            IsFinAGemeindenProjektEnabled = (IsFinAGemeindenEHProjektDataTableEnabled || IsFinAGemeindenEHProjektVbaesDataTableEnabled || IsFinAGemeindenBedeckungProjektDataTableEnabled);

            IsFinAGemeindenEHLaufendeAuswirkungenDataTableEnabled = UpdateFinAEHLaufendeAuswirkungenDataTable(FinAGemeindenEHLaufendeAuswirkungenDataTable, "Gemeinden");
            IsFinAGemeindenEHLaufendeAuswirkungenVbaesDataTableEnabled = UpdateFinAEHLaufendeAuswirkungenVbaesDataTable(FinAGemeindenEHLaufendeAuswirkungenVbaesDataTable, "Gemeinden");
            IsFinAGemeindenLaufendeAuswirkungenEnabled = (IsFinAGemeindenEHLaufendeAuswirkungenDataTableEnabled || IsFinAGemeindenEHLaufendeAuswirkungenVbaesDataTableEnabled || IsFinAGemeindenBedeckungLaufendeAuswirkungenDataTableEnabled);

            IsFinAGemeindenEnabled = (IsFinAGemeindenProjektEnabled || IsFinAGemeindenLaufendeAuswirkungenEnabled);

            // Refreshes the Gemeinden FH tables for the totals; their return values do not enter
            // the Gemeinden flag.
            UpdateFinAFHLaufendeAuswirkungenDataTable(FinAGemeindenFHLaufendeAuswirkungenDataTable, "Gemeinden");
            UpdateFinAFHProjektDataTable(FinAGemeindenFHProjektDataTable, "Gemeinden");
            if (IsFinAGemeindenEnabled)
            {
                ++counter;
            }

            // Sozialversicherungsträger project section, same pattern as Länder and Gemeinden.
            IsFinASozialversicherungstraegerEHProjektDataTableEnabled = UpdateFinAEHProjektDataTable(FinASozialversicherungstraegerEHProjektDataTable, "Sozialversicherungsträger");
            IsFinASozialversicherungstraegerEHProjektVbaesDataTableEnabled = UpdateFinAEHProjektVbaesDataTable(FinASozialversicherungstraegerEHProjektVbaesDataTable, "Sozialversicherungsträger");
            IsFinASozialversicherungstraegerProjektEnabled = (IsFinASozialversicherungstraegerEHProjektDataTableEnabled || IsFinASozialversicherungstraegerEHProjektVbaesDataTableEnabled || IsFinASozialversicherungstraegerBedeckungProjektDataTableEnabled);

            // Sozialversicherungsträger ongoing section.
            IsFinASozialversicherungstraegerEHLaufendeAuswirkungenDataTableEnabled = UpdateFinAEHLaufendeAuswirkungenDataTable(FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable, "Sozialversicherungsträger");
            IsFinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTableEnabled = UpdateFinAEHLaufendeAuswirkungenVbaesDataTable(FinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTable, "Sozialversicherungsträger");
            IsFinASozialversicherungstraegerLaufendeAuswirkungenEnabled = (IsFinASozialversicherungstraegerEHLaufendeAuswirkungenDataTableEnabled || IsFinASozialversicherungstraegerEHLaufendeAuswirkungenVbaesDataTableEnabled || IsFinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTableEnabled);

            IsFinASozialversicherungstraegerEnabled = (IsFinASozialversicherungstraegerProjektEnabled || IsFinASozialversicherungstraegerLaufendeAuswirkungenEnabled);

            // Refreshes the Sozialversicherungsträger FH tables before the totals read them.
            UpdateFinAFHLaufendeAuswirkungenDataTable(FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable, "Sozialversicherungsträger");
            UpdateFinAFHProjektDataTable(FinASozialversicherungstraegerFHProjektDataTable, "Sozialversicherungsträger");
            if (IsFinASozialversicherungstraegerEnabled)
            {
                ++counter;
            }

            // The total tables are built from the four per-Körperschaft tables filled above, so
            // these calls must stay after them.
            IsFinATotalEHProjektDataTableEnabled = UpdateFinATotalEHProjektDataTable();
            IsFinATotalFHProjektDataTableEnabled = UpdateFinATotalFHProjektDataTable();
            IsFinATotalProjektEnabled = (IsFinATotalEHProjektDataTableEnabled || IsFinATotalFHProjektDataTableEnabled);

            // The totals for the ongoing effects, summed per year column.
            IsFinATotalEHLaufendeAuswirkungenDataTableEnabled = UpdateFinATotalEHLaufendeAuswirkungenDataTable();
            IsFinATotalFHLaufendeAuswirkungenDataTableEnabled = UpdateFinATotalFHLaufendeAuswirkungenDataTable();
            IsFinATotalLaufendeAuswirkungenEnabled = (IsFinATotalEHLaufendeAuswirkungenDataTableEnabled || IsFinATotalFHLaufendeAuswirkungenDataTableEnabled);

            // Example: Bund and Länder enabled gives counter 2, so the total shows if it has any
            // data. With only Bund enabled, counter is 1 and the total stays hidden even though
            // its tables hold Bund's figures.
            IsFinATotalEnabled = ((IsFinATotalProjektEnabled || IsFinATotalLaufendeAuswirkungenEnabled) && counter > 1);
        }

        /// <summary>
        /// Copies a Bedeckung source table into a target with a year label. The target gets exactly
        /// as many rows as the source, and each row's numbers are taken over with unparseable cells
        /// set to zero. It returns true if any copied amount is non-zero. Neither table may be
        /// null, and the source needs at least six columns, since column 5 is read.
        /// </summary>
        public bool UpdateFinAAndereBedeckungDataTable(DataTable targetTable, DataTable sourceTable)
        {
            bool isAnythingEntered = false;
            DataRow dataRow;
            decimal value = 0;

            // The source row count drives everything: the target is resized to it, and the loop
            // below visits each row once.
            int tableRowCount = sourceTable.Rows.Count;
            if (targetTable.Rows.Count < tableRowCount)
            {
                // Adds rows at the end until the counts match. Example: source 5 rows, target 3,
                // so two new rows are added, whose cells are DBNull until the loop writes them.
                var newRows = tableRowCount - targetTable.Rows.Count;
                for (int i = 0; i < newRows; i++)
                {
                    dataRow = targetTable.NewRow();
                    targetTable.Rows.Add(dataRow);
                }
            }
            else if (targetTable.Rows.Count > tableRowCount)
            {
                // Removes surplus rows from the end, so the rows that remain keep their positions
                // and are overwritten below.
                var newRows = targetTable.Rows.Count - tableRowCount;
                for (int i = 0; i < newRows; i++)
                {
                    targetTable.Rows.RemoveAt(targetTable.Rows.Count - 1);
                }
            }
            // Row i is labelled with year LaufendesFinanzjahr + i. Example: base year Y gives
            // labels Y, Y+1, … in row order.
            for (int i = 0; i < tableRowCount; i++)
            {
                //Jahr.
                targetTable.Rows[i][0] = LaufendesFinanzjahr + i;
                // DBNull or non-numeric cells fail TryParse and count as zero, so an empty source
                // cell writes 0 rather than leaving the target cell empty.
                if (decimal.TryParse(sourceTable.Rows[i][1].ToString(), out value) == false)
                {
                    value = 0;
                }
                targetTable.Rows[i][1] = value;
                // A single non-zero cell anywhere in the table is enough to return true.
                if (value != 0)
                {
                    isAnythingEntered = true;
                }

                // Source column 2 goes to target column 2. Source column 3 is never read; the next
                // two target columns take source columns 4 and 5.
                if (decimal.TryParse(sourceTable.Rows[i][2].ToString(), out value) == false)
                {
                    value = 0;
                }
                targetTable.Rows[i][2] = value;
                if (value != 0)
                {
                    isAnythingEntered = true;
                }

                //Umschichtungen
                if (decimal.TryParse(sourceTable.Rows[i][4].ToString(), out value) == false)
                {
                    value = 0;
                }
                // Target column 3 is the Umschichtungen column and receives source column 4.
                targetTable.Rows[i][3] = value;
                if (value != 0)
                {
                    isAnythingEntered = true;
                }

                if (decimal.TryParse(sourceTable.Rows[i][5].ToString(), out value) == false)
                {
                    value = 0;
                }
                // Target column 4, ZusaetzlicheFinanzielleAusgaben, receives source column 5.
                targetTable.Rows[i][4] = value;
                if (value != 0)
                {
                    isAnythingEntered = true;
                }
            }
            return isAnythingEntered;
        }

        public bool UpdateFinABundBedeckungDataTable()
        {
            bool isAnythingEntered = false;
            decimal value = 0;
            for (int i = 0; i < 5; i++)
            {
                FinABundBedeckungDataTable.Rows[0][i + 1] = value;
                if (value != 0)
                {
                    isAnythingEntered = true;
                }
                for (int j = 0; j < 4; j++)
                {
                    FinABundBedeckungDataTable.Rows[j + 1][i + 1] = value;
                    if (value != 0)
                    {
                        isAnythingEntered = true;
                    }
                }
            }
            return isAnythingEntered;
        }

        /// <summary>
        /// Fills rows 0–2 (increase, decrease, net) of an ongoing EH table for one Körperschaft.
        /// Each item contributes its GetAmountEH for that koerperschaft string. With a
        /// representative year, one year's totals are repeated across Dauer columns; otherwise each
        /// of the five years is summed on its own. It returns true when any summed increase or
        /// decrease is non-zero.
        /// </summary>
        public bool UpdateFinAEHLaufendeAuswirkungenDataTable(DataTable table, string koerperschaft)
        {
            // All category collections below are read from this one LaufendeAuswirkungen instance.
            LaufendeAuswirkungen direkteAuswirkung = FinanzenModel.LaufendeAuswirkungen;
            bool isAnythingEntered = false;
            decimal erhoehung = 0;
            decimal verringerung = 0;
            // In representative-year mode, only entry 0 of each category's Jahre is read, and its
            // totals stand for every year up to Dauer.
            if (direkteAuswirkung.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                // The as-cast gives null if entry 0 is not an EoVT Jahr, which would throw on the
                // IsEnabled read below. Its Number is also used for the Investitionen and Sonstige
                // lookups, even when the EoVT year itself is disabled.
                AEGs.EoVT.Jahr eoVtJahr = direkteAuswirkung.EoVT.Jahre[0] as AEGs.EoVT.Jahr;
                if (eoVtJahr.IsEnabled)
                {
                    // EoVT revenues only raise the increase.
                    foreach (AEGs.EoVT.Ertrag ertrag in eoVtJahr.AegItems)
                    {
                        erhoehung += ertrag.GetAmountEH(koerperschaft);
                    }
                }
                // Investitionen and Sonstige can contribute to both sides. Each item returns a
                // DoppelHaushaltsItem for the given year and Körperschaft with separate increase
                // and decrease amounts.
                if (direkteAuswirkung.Investitionen.IsEnabled)
                {
                    foreach (AEGs.Investitionen.Investition investition in direkteAuswirkung.Investitionen.GetaetigteInvestitionen)
                    {
                        AEGs.DoppelHaushaltsItem doppelItem = investition.GetDoppelHaushaltsItemEH(eoVtJahr.Number, koerperschaft);
                        erhoehung += doppelItem.ErhoehungsBetrag;
                        verringerung += doppelItem.VerringerungsBetrag;
                    }
                }
                if (direkteAuswirkung.Sonstige.IsEnabled)
                {
                    foreach (AEGs.Sonstige.SonstigerAufwandOderErtrag aeg in direkteAuswirkung.Sonstige.GetaetigteAufwendungenUndErtraege)
                    {
                        AEGs.DoppelHaushaltsItem doppelItem = aeg.GetDoppelHaushaltsItemEH(eoVtJahr.Number, koerperschaft);
                        erhoehung += doppelItem.ErhoehungsBetrag;
                        verringerung += doppelItem.VerringerungsBetrag;
                    }
                }
                // Only items whose runtime type is exactly PersonalaufwandFallzahl are summed. The
                // GetType comparison excludes subclasses and any other item types in the same
                // list.
                AEGs.PersonalaufwandNeu.Jahr personalaufwandJahr = direkteAuswirkung.Personalaufwand.Jahre[0] as AEGs.PersonalaufwandNeu.Jahr;
                if (personalaufwandJahr.IsEnabled)
                {
                    foreach (AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl aeg in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                    {
                        verringerung += aeg.GetAmountEH(koerperschaft);
                    }
                }
                // Betrieblicher Sachaufwand items only add to the decrease.
                AEGs.BetrieblicherSachaufwand.Jahr sachaufwandJahr = direkteAuswirkung.BetrieblicherSachaufwand.Jahre[0] as AEGs.BetrieblicherSachaufwand.Jahr;
                if (sachaufwandJahr.IsEnabled)
                {
                    foreach (AEGs.BetrieblicherSachaufwand.Aufwand aeg in sachaufwandJahr.AegItems)
                    {
                        verringerung += aeg.GetAmountEH(koerperschaft);
                    }
                }
                // Werkleistungen items only add to the decrease.
                AEGs.Werkleistungen.Jahr werkleistungJahr = direkteAuswirkung.Werkleistungen.Jahre[0] as AEGs.Werkleistungen.Jahr;
                if (werkleistungJahr.IsEnabled)
                {
                    foreach (AEGs.Werkleistungen.Werkleistung aeg in werkleistungJahr.AegItems)
                    {
                        verringerung += aeg.GetAmountEH(koerperschaft);
                    }
                }
                // Transferaufwand items only add to the decrease.
                AEGs.Transferaufwand.Jahr transferaufwandJahr = direkteAuswirkung.Transferaufwand.Jahre[0] as AEGs.Transferaufwand.Jahr;
                if (transferaufwandJahr.IsEnabled)
                {
                    foreach (AEGs.Transferaufwand.Transferaufwand aeg in transferaufwandJahr.AegItems)
                    {
                        verringerung += aeg.GetAmountEH(koerperschaft);
                    }
                }

                // The flag is set from the summed values, so an item pair whose amounts cancel to
                // zero does not enable the table.
                if (erhoehung != 0 || verringerung != 0)
                {
                    isAnythingEntered = true;
                }
                // Copies the same three values into each of the first Dauer year columns. Dauer
                // must not exceed 5, since the table only has Jahr1–Jahr5. Example: Dauer 3,
                // increase 100, decrease 40 gives 100/40/60 in Jahr1–Jahr3.
                for (int i = 0; i < direkteAuswirkung.Dauer; i++)
                {
                    table.Rows[0][i + 1] = erhoehung;
                    table.Rows[1][i + 1] = verringerung;
                    table.Rows[2][i + 1] = erhoehung - verringerung;
                }
                // Columns from Dauer to Jahr5 are zeroed so values from an earlier, longer Dauer
                // do not remain. In the example Jahr4 and Jahr5 become 0.
                for (int i = direkteAuswirkung.Dauer; i < 5; i++)
                {
                    table.Rows[0][i + 1] = 0;
                    table.Rows[1][i + 1] = 0;
                    table.Rows[2][i + 1] = 0;
                }
            }
            else
            {
                // Year-by-year mode reads entries 0–4 of each category's Jahre, so every category
                // needs at least five years.
                for (int i = 0; i < 5; i++)
                {
                    // Reset per year so each column holds only that year's amounts.
                    erhoehung = 0;
                    verringerung = 0;


                    // The EoVT year i supplies the year Number used below for Investitionen and
                    // Sonstige.
                    AEGs.EoVT.Jahr eoVtJahr = direkteAuswirkung.EoVT.Jahre[i] as AEGs.EoVT.Jahr;
                    if (eoVtJahr.IsEnabled)
                    {
                        foreach (AEGs.EoVT.Ertrag ertrag in eoVtJahr.AegItems)
                        {
                            erhoehung += ertrag.GetAmountEH(koerperschaft);
                        }
                    }
                    if (direkteAuswirkung.Investitionen.IsEnabled)
                    {
                        foreach (AEGs.Investitionen.Investition investition in direkteAuswirkung.Investitionen.GetaetigteInvestitionen)
                        {
                            AEGs.DoppelHaushaltsItem doppelItem = investition.GetDoppelHaushaltsItemEH(eoVtJahr.Number, koerperschaft);
                            erhoehung += doppelItem.ErhoehungsBetrag;
                            verringerung += doppelItem.VerringerungsBetrag;
                        }
                    }
                    if (direkteAuswirkung.Sonstige.IsEnabled)
                    {
                        foreach (AEGs.Sonstige.SonstigerAufwandOderErtrag aeg in direkteAuswirkung.Sonstige.GetaetigteAufwendungenUndErtraege)
                        {
                            AEGs.DoppelHaushaltsItem doppelItem = aeg.GetDoppelHaushaltsItemEH(eoVtJahr.Number, koerperschaft);
                            erhoehung += doppelItem.ErhoehungsBetrag;
                            verringerung += doppelItem.VerringerungsBetrag;
                        }
                    }
                    // Same exact-type filter on PersonalaufwandFallzahl as in the representative
                    // branch.
                    AEGs.PersonalaufwandNeu.Jahr personalaufwandJahr = direkteAuswirkung.Personalaufwand.Jahre[i] as AEGs.PersonalaufwandNeu.Jahr;
                    if (personalaufwandJahr.IsEnabled)
                    {
                        foreach (AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl aeg in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                        {
                            verringerung += aeg.GetAmountEH(koerperschaft);
                        }
                    }
                    AEGs.BetrieblicherSachaufwand.Jahr sachaufwandJahr = direkteAuswirkung.BetrieblicherSachaufwand.Jahre[i] as AEGs.BetrieblicherSachaufwand.Jahr;
                    if (sachaufwandJahr.IsEnabled)
                    {
                        foreach (AEGs.BetrieblicherSachaufwand.Aufwand aeg in sachaufwandJahr.AegItems)
                        {
                            verringerung += aeg.GetAmountEH(koerperschaft);
                        }
                    }
                    AEGs.Werkleistungen.Jahr werkleistungJahr = direkteAuswirkung.Werkleistungen.Jahre[i] as AEGs.Werkleistungen.Jahr;
                    if (werkleistungJahr.IsEnabled)
                    {
                        foreach (AEGs.Werkleistungen.Werkleistung aeg in werkleistungJahr.AegItems)
                        {
                            verringerung += aeg.GetAmountEH(koerperschaft);
                        }
                    }
                    AEGs.Transferaufwand.Jahr transferaufwandJahr = direkteAuswirkung.Transferaufwand.Jahre[i] as AEGs.Transferaufwand.Jahr;
                    if (transferaufwandJahr.IsEnabled)
                    {
                        foreach (AEGs.Transferaufwand.Transferaufwand aeg in transferaufwandJahr.AegItems)
                        {
                            verringerung += aeg.GetAmountEH(koerperschaft);
                        }
                    }

                    // Any single year with a non-zero amount makes the method return true.
                    if (erhoehung != 0 || verringerung != 0)
                    {
                        isAnythingEntered = true;
                    }
                    // All five year columns are written in this branch, so no zeroing pass is
                    // needed.
                    table.Rows[0][i + 1] = erhoehung;
                    table.Rows[1][i + 1] = verringerung;
                    table.Rows[2][i + 1] = erhoehung - verringerung;
                }
            }

            return isAnythingEntered;
        }

        /// <summary>
        /// Rebuilds an ongoing Vbaes table for one Körperschaft from the PersonalaufwandFallzahl
        /// items of Personalaufwand. Non-zero Vbaes amounts are summed per Verwendungsgruppe into
        /// one row per group. In representative-year mode, year 1 is summed and copied across the
        /// Dauer columns; otherwise each year fills its own column. It returns true if any item
        /// gave a non-zero Vbaes value.
        /// </summary>
        public bool UpdateFinAEHLaufendeAuswirkungenVbaesDataTable(DataTable table, string koerperschaft)
        {
            LaufendeAuswirkungen direkteAuswirkung = FinanzenModel.LaufendeAuswirkungen;

            bool isAnythingEntered = false;
            // Clearing first means every call starts from an empty table, so groups that no longer
            // have values disappear.
            table.Rows.Clear();
            decimal value;
            DataRow dataRow;
            if (direkteAuswirkung.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                AEGs.PersonalaufwandNeu.Jahr personalaufwandJahr = direkteAuswirkung.Personalaufwand.Jahre[0] as AEGs.PersonalaufwandNeu.Jahr;
                if (personalaufwandJahr.IsEnabled)
                {
                    // Only exact PersonalaufwandFallzahl items contribute, matching the EH ongoing
                    // computation.
                    foreach (AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl aeg in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                    {
                        value = aeg.GetVbaes(koerperschaft);
                        // Zero amounts are skipped, so a group whose items are all zero gets no
                        // row at all.
                        if (value != 0)
                        {
                            isAnythingEntered = true;

                            // Looks up an existing row for the same group so its amount is added
                            // rather than duplicated. Items without a group name never match and
                            // get separate rows.
                            dataRow = GetVerwendungsgruppeDataRow(aeg.Verwendungsgruppe, table);
                            decimal tableValue;
                            if (dataRow != null)
                            {
                                // Adds the value already in column 1. A cell that does not parse
                                // contributes nothing.
                                if (decimal.TryParse(dataRow[1].ToString(), out tableValue))
                                {
                                    value += tableValue;
                                }
                                dataRow[1] = value;
                            }
                            else
                            {
                                // A new row receives its label and the year 1 amount. Its other
                                // year columns stay DBNull until the copy loop below.
                                dataRow = table.NewRow();
                                dataRow[0] = aeg.Verwendungsgruppe;
                                dataRow[1] = value;
                                table.Rows.Add(dataRow);
                            }
                        }
                    }
                    // Copies column 1 into columns 2 to Dauer of every row. Example: Dauer 3 runs
                    // j = 1 and 2, so Jahr2 and Jahr3 repeat Jahr1, while Jahr4 and Jahr5 stay
                    // DBNull.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dataRow = table.Rows[i];
                        for (int j = 1; j < direkteAuswirkung.Dauer; j++)
                        {
                            dataRow[j + 1] = dataRow[1];
                        }
                    }
                }
            }
            else
            {
                // Each year i uses Personalaufwand.Jahre[i] and writes only column i + 1, so one
                // group can gather values in several columns of the same row.
                for (int i = 0; i < 5; i++)
                {
                    AEGs.PersonalaufwandNeu.Jahr personalaufwandJahr = direkteAuswirkung.Personalaufwand.Jahre[i] as AEGs.PersonalaufwandNeu.Jahr;
                    if (personalaufwandJahr.IsEnabled)
                    {
                        foreach (AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl aeg in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                        {
                            value = aeg.GetVbaes(koerperschaft);
                            if (value != 0)
                            {
                                isAnythingEntered = true;

                                dataRow = GetVerwendungsgruppeDataRow(aeg.Verwendungsgruppe, table);
                                decimal tableValue;
                                if (dataRow != null)
                                {
                                    // Column i + 1 of an existing row may still be DBNull if the
                                    // group first appeared in another year. TryParse then fails
                                    // and the new value is stored alone.
                                    if (decimal.TryParse(dataRow[i + 1].ToString(), out tableValue))
                                    {
                                        value += tableValue;
                                    }
                                    dataRow[i + 1] = value;
                                }
                                else
                                {
                                    // A group first seen in year i gets a row whose earlier and
                                    // later year cells are DBNull.
                                    dataRow = table.NewRow();
                                    dataRow[0] = aeg.Verwendungsgruppe;
                                    dataRow[i + 1] = value;
                                    table.Rows.Add(dataRow);
                                }
                            }
                        }
                    }
                }
            }
            return isAnythingEntered;
        }

        /// <summary>
        /// Computes the project-wide EH figure for one Körperschaft. Revenues and expenses of every
        /// enabled project year, plus total Investitionen and Sonstige amounts, are summed into a
        /// single increase and decrease. These go into column 1 of rows 0–2, with row 2 as their
        /// difference.
        /// </summary>
        public bool UpdateFinAEHProjektDataTable(DataTable table, string koerperschaft)
        {
            // Project figures come from FinanzenModel.Projekt, not from LaufendeAuswirkungen.
            Projekt projektAuswirkung = FinanzenModel.Projekt;
            bool isAnythingEntered = false;
            decimal erhoehung = 0;
            AEGs.DoppelHaushaltsItem doppelItem;
            decimal verringerung = 0;
            // Iterates every year in Jahre rather than a fixed five, so the number of project
            // years is set by the model. Disabled years are skipped.
            foreach (AEGs.EoVT.Jahr jahr in projektAuswirkung.EoVT.Jahre)
            {
                if (jahr.IsEnabled)
                {
                    foreach (AEGs.EoVT.Ertrag ertrag in jahr.AegItems)
                    {
                        erhoehung += ertrag.GetAmountEH(koerperschaft);
                    }
                }
            }
            foreach (AEGs.PersonalaufwandNeu.Jahr jahr in projektAuswirkung.Personalaufwand.Jahre)
            {
                if (jahr.IsEnabled)
                {
                    // The exact-type filter again limits Personalaufwand to
                    // PersonalaufwandFallzahl items.
                    foreach (AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl aeg in jahr.AegItems.Where(item => item.GetType() == typeof(AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                    {
                        verringerung += aeg.GetAmountEH(koerperschaft);
                    }
                }
            }
            foreach (AEGs.BetrieblicherSachaufwand.Jahr jahr in projektAuswirkung.BetrieblicherSachaufwand.Jahre)
            {
                if (jahr.IsEnabled)
                {
                    foreach (AEGs.BetrieblicherSachaufwand.Aufwand aeg in jahr.AegItems)
                    {
                        verringerung += aeg.GetAmountEH(koerperschaft);
                    }
                }
            }
            foreach (AEGs.Werkleistungen.Jahr jahr in projektAuswirkung.Werkleistungen.Jahre)
            {
                if (jahr.IsEnabled)
                {
                    foreach (AEGs.Werkleistungen.Werkleistung aeg in jahr.AegItems)
                    {
                        verringerung += aeg.GetAmountEH(koerperschaft);
                    }
                }
            }
            foreach (AEGs.Transferaufwand.Jahr jahr in projektAuswirkung.Transferaufwand.Jahre)
            {
                if (jahr.IsEnabled)
                {
                    foreach (AEGs.Transferaufwand.Transferaufwand aeg in jahr.AegItems)
                    {
                        verringerung += aeg.GetAmountEH(koerperschaft);
                    }
                }
            }
            // Investitionen and Sonstige use GetTotalDoppelHaushaltsItemEH, one amount over the
            // whole project, instead of a per-year lookup.
            if (projektAuswirkung.Investitionen.IsEnabled)
            {
                foreach (AEGs.Investitionen.Investition investition in projektAuswirkung.Investitionen.GetaetigteInvestitionen)
                {
                    doppelItem = investition.GetTotalDoppelHaushaltsItemEH(koerperschaft);
                    erhoehung += doppelItem.ErhoehungsBetrag;
                    verringerung += doppelItem.VerringerungsBetrag;
                }
            }
            if (projektAuswirkung.Sonstige.IsEnabled)
            {
                foreach (AEGs.Sonstige.SonstigerAufwandOderErtrag sonstigeAuswirkung in projektAuswirkung.Sonstige.GetaetigteAufwendungenUndErtraege)
                {
                    doppelItem = sonstigeAuswirkung.GetTotalDoppelHaushaltsItemEH(koerperschaft);
                    erhoehung += doppelItem.ErhoehungsBetrag;
                    verringerung += doppelItem.VerringerungsBetrag;
                }
            }

            // isAnythingEntered is decided after investments and other items are added, so
            // amounts that come only from those two also enable the table.
            if (erhoehung != 0 || verringerung != 0)
            {
                isAnythingEntered = true;
            }
            // Writes column 1 only; the table has just this one amount column. Example: increase
            // 50, decrease 80 gives a net of -30 in row 2.
            table.Rows[0][1] = erhoehung;
            table.Rows[1][1] = verringerung;
            table.Rows[2][1] = erhoehung - verringerung;
            return isAnythingEntered;
        }

        /// <summary>
        /// Rebuilds a project Vbaes table for one Körperschaft. It sums the non-zero Vbaes amounts
        /// of the PersonalaufwandFallzahl items in all enabled project years per Verwendungsgruppe,
        /// then writes one row per group into the Gesamtlaufzeit column. It returns true if any
        /// amount was non-zero.
        /// </summary>
        public bool UpdateFinAEHProjektVbaesDataTable(DataTable table, string koerperschaft)
        {
            bool isAnythingEntered = false;
            Projekt projektAuswirkung = FinanzenModel.Projekt;
            // Groups are accumulated in a dictionary first and the table is only rewritten
            // afterwards, so no row lookups are needed.
            System.Collections.Generic.Dictionary<string, decimal> dictionary = new System.Collections.Generic.Dictionary<string, decimal>();
            decimal value;
            DataRow dataRow;
            foreach (AEGs.PersonalaufwandNeu.Jahr jahr in projektAuswirkung.Personalaufwand.Jahre)
            {
                if (jahr.IsEnabled)
                {
                    foreach (AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl aeg in jahr.AegItems.Where(item => item.GetType() == typeof(AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                    {
                        // Items without a group are skipped here, since a null key cannot be
                        // stored in the dictionary.
                        if (aeg.Verwendungsgruppe == null)
                        {
                            continue;
                        }
                        value = aeg.GetVbaes(koerperschaft);
                        if (value != 0)
                        {
                            isAnythingEntered = true;
                            // Example: two items of the same group with 1.5 and 0.5 result in one
                            // entry of 2.0.
                            if (dictionary.ContainsKey(aeg.Verwendungsgruppe))
                            {
                                dictionary[aeg.Verwendungsgruppe] += value;
                            }
                            else
                            {
                                dictionary.Add(aeg.Verwendungsgruppe, value);
                            }
                        }
                    }
                }
            }
            // Clears the table after all sums are ready, then writes one fresh row per group, so
            // groups from an earlier run are dropped.
            table.Rows.Clear();
            foreach (System.Collections.Generic.KeyValuePair<string, decimal> pair in dictionary)
            {
                dataRow = table.NewRow();
                dataRow[0] = pair.Key;
                dataRow[1] = pair.Value;
                table.Rows.Add(dataRow);
            }
            return isAnythingEntered;
        }

        /// <summary>
        /// Fills rows 0–2 (Einzahlungen, Auszahlungen, Nettofinanzierungsbedarf) of an ongoing FH
        /// table for one Körperschaft. Unlike the EH variant, which indexes Jahre, it keys each
        /// lookup by calendar year. With a representative year it uses LaufendesFinanzjahr alone
        /// and repeats the result for Dauer columns; otherwise it queries LaufendesFinanzjahr + i
        /// for each of five years.
        /// </summary>
        public bool UpdateFinAFHLaufendeAuswirkungenDataTable(DataTable table, string koerperschaft)
        {
            LaufendeAuswirkungen direkteAuswirkung = FinanzenModel.LaufendeAuswirkungen;
            bool isAnythingEntered = false;
            decimal erhoehung = 0;
            AEGs.DoppelHaushaltsItem doppelItem;
            decimal verringerung = 0;

            // Representative mode: all sums are taken for LaufendesFinanzjahr only.
            if (direkteAuswirkung.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                // EoVT contributes both its negative and its positive Einzahlungen sums to the
                // increase; the two are simply added.
                erhoehung += direkteAuswirkung.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr, koerperschaft);
                erhoehung += direkteAuswirkung.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr, koerperschaft);
                // Investitionen and Sonstige contribute FH increase and decrease amounts for the
                // same year.
                if (direkteAuswirkung.Investitionen.IsEnabled)
                {
                    foreach (AEGs.Investitionen.Investition investition in direkteAuswirkung.Investitionen.GetaetigteInvestitionen)
                    {
                        doppelItem = investition.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr, koerperschaft);
                        erhoehung += doppelItem.ErhoehungsBetrag;
                        verringerung += doppelItem.VerringerungsBetrag;
                    }
                }
                if (direkteAuswirkung.Sonstige.IsEnabled)
                {
                    foreach (AEGs.Sonstige.SonstigerAufwandOderErtrag sonstigeAuswirkung in direkteAuswirkung.Sonstige.GetaetigteAufwendungenUndErtraege)
                    {
                        doppelItem = sonstigeAuswirkung.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr, koerperschaft);
                        erhoehung += doppelItem.ErhoehungsBetrag;
                        verringerung += doppelItem.VerringerungsBetrag;
                    }
                }
                // Each expense category contributes its negative plus its positive Auszahlungen
                // sum to the decrease.
                verringerung += direkteAuswirkung.Personalaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, koerperschaft);
                verringerung += direkteAuswirkung.Personalaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, koerperschaft);
                verringerung += direkteAuswirkung.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, koerperschaft);
                verringerung += direkteAuswirkung.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, koerperschaft);
                verringerung += direkteAuswirkung.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, koerperschaft);
                verringerung += direkteAuswirkung.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr, koerperschaft);
                verringerung += direkteAuswirkung.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, koerperschaft);
                verringerung += direkteAuswirkung.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, koerperschaft);

                if (erhoehung != 0 || verringerung != 0)
                {
                    isAnythingEntered = true;
                }
                // Same spreading as the EH variant: the first Dauer columns get identical values,
                // and Dauer must stay within 5.
                for (int i = 0; i < direkteAuswirkung.Dauer; i++)
                {
                    table.Rows[0][i + 1] = erhoehung;
                    table.Rows[1][i + 1] = verringerung;
                    table.Rows[2][i + 1] = erhoehung - verringerung;
                }
                // Zeroes columns beyond Dauer so shorter durations do not keep older values.
                for (int i = direkteAuswirkung.Dauer; i < 5; i++)
                {
                    table.Rows[0][i + 1] = 0;
                    table.Rows[1][i + 1] = 0;
                    table.Rows[2][i + 1] = 0;
                }
            }
            else
            {
                // Year-by-year mode uses LaufendesFinanzjahr + i as the key for column i + 1.
                for (int i = 0; i < 5; i++)
                {
                    // Reset so each year column holds only that year's sums.
                    erhoehung = 0;
                    verringerung = 0;

                    erhoehung += direkteAuswirkung.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + i, koerperschaft);
                    erhoehung += direkteAuswirkung.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + i, koerperschaft);
                    if (direkteAuswirkung.Investitionen.IsEnabled)
                    {
                        foreach (AEGs.Investitionen.Investition investition in direkteAuswirkung.Investitionen.GetaetigteInvestitionen)
                        {
                            doppelItem = investition.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + i, koerperschaft);
                            erhoehung += doppelItem.ErhoehungsBetrag;
                            verringerung += doppelItem.VerringerungsBetrag;
                        }
                    }
                    if (direkteAuswirkung.Sonstige.IsEnabled)
                    {
                        foreach (AEGs.Sonstige.SonstigerAufwandOderErtrag sonstigeAuswirkung in direkteAuswirkung.Sonstige.GetaetigteAufwendungenUndErtraege)
                        {
                            doppelItem = sonstigeAuswirkung.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + i, koerperschaft);
                            erhoehung += doppelItem.ErhoehungsBetrag;
                            verringerung += doppelItem.VerringerungsBetrag;
                        }
                    }
                    verringerung += direkteAuswirkung.Personalaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                    verringerung += direkteAuswirkung.Personalaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                    verringerung += direkteAuswirkung.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                    verringerung += direkteAuswirkung.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                    verringerung += direkteAuswirkung.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                    verringerung += direkteAuswirkung.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                    verringerung += direkteAuswirkung.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                    verringerung += direkteAuswirkung.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, koerperschaft);

                    // One non-zero year is enough to enable the table.
                    if (erhoehung != 0 || verringerung != 0)
                    {
                        isAnythingEntered = true;
                    }
                    // Row 2 is the difference. Example: Einzahlungen 20 and Auszahlungen 50 give
                    // -30.
                    table.Rows[0][i + 1] = erhoehung;
                    table.Rows[1][i + 1] = verringerung;
                    table.Rows[2][i + 1] = erhoehung - verringerung;
                }
            }
            return isAnythingEntered;
        }

        /// <summary>
        /// Fills a per-Körperschaft FH project table with one row per project year: year label,
        /// Einzahlungen, Auszahlungen and their difference. In representative-year mode the values
        /// come from Projekt.Gesamtberechnung's table for that Körperschaft; otherwise they are
        /// summed per calendar year like the ongoing FH table. It returns false for a disabled
        /// project and otherwise whether any year had a non-zero amount.
        /// </summary>
        public bool UpdateFinAFHProjektDataTable(DataTable targetTable, string koerperschaft)
        {
            Projekt projektAuswirkung = FinanzenModel.Projekt;
            bool isAnythingEntered = false;
            AEGs.DoppelHaushaltsItem doppelItem;
            decimal erhoehung = 0;
            decimal verringerung = 0;
            decimal value;
            System.Data.DataTable innerDoubleTable = null;
            // A disabled project leaves the table untouched, rows included.
            // UpdateFinATotalFHProjektDataTable makes the same check and skips reading these
            // tables.
            if (projektAuswirkung.IsEnabled == false)
            {
                return false;
            }
            else
            {
                //Anpassen der Zeilenanzahl der Tabelle
                if (targetTable.Rows.Count < projektAuswirkung.Dauer)
                {
                    // Adds rows until the table has Dauer rows. Example: 2 rows and Dauer 4 add
                    // two empty rows, which are filled below.
                    var newRows = projektAuswirkung.Dauer - targetTable.Rows.Count;
                    for (int i = 0; i < newRows; i++)
                    {
                        DataRow dataRow = targetTable.NewRow();
                        targetTable.Rows.Add(dataRow);
                    }
                }
                else if (targetTable.Rows.Count > projektAuswirkung.Dauer)
                {
                    // Removes surplus rows from the end when the project became shorter.
                    var newRows = targetTable.Rows.Count - projektAuswirkung.Dauer;
                    for (int i = 0; i < newRows; i++)
                    {
                        targetTable.Rows.RemoveAt(targetTable.Rows.Count - 1);
                    }
                }

                // Representative mode reads precomputed per-year values instead of summing the
                // model here.
                if (projektAuswirkung.RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    // Recalculates Gesamtberechnung first, so the tables read below reflect the
                    // current model.
                    this.FinanzenModel.Projekt.Gesamtberechnung.UpdateCalculations();
                    for (int i = 0; i < projektAuswirkung.Dauer; i++)
                    {
                        erhoehung = 0;
                        verringerung = 0;
                        // Picks the Gesamtberechnung table by the exact koerperschaft string. Any
                        // other string leaves innerDoubleTable null, so no row is written and the
                        // method returns false.
                        switch (koerperschaft)
                        {
                            case "Bund":
                                innerDoubleTable = projektAuswirkung.Gesamtberechnung.BundDataTable;
                                break;
                            case "Länder":
                                innerDoubleTable = projektAuswirkung.Gesamtberechnung.LaenderDataTable;
                                break;
                            case "Gemeinden":
                                innerDoubleTable = projektAuswirkung.Gesamtberechnung.GemeindenDataTable;
                                break;
                            case "Sozialversicherungsträger":
                                innerDoubleTable = projektAuswirkung.Gesamtberechnung.SozialversicherungstraegerDataTable;
                                break;
                        }
                        if (innerDoubleTable != null)
                        {
                            // Project year i is read from row i + 1 of that table, with column 4
                            // as the increase and column 2 as the decrease. That table needs at
                            // least Dauer + 1 rows.
                            if (decimal.TryParse(innerDoubleTable.Rows[i + 1][4].ToString(), out value))
                            {
                                erhoehung = value;
                            }

                            if (decimal.TryParse(innerDoubleTable.Rows[i + 1][2].ToString(), out value))
                            {
                                verringerung = value;
                            }

                            if (erhoehung != 0 || verringerung != 0)
                            {
                                isAnythingEntered = true;
                            }

                            // The year label is stored as text. Example: base year Y and Dauer 3
                            // give rows labelled Y, Y+1 and Y+2.
                            targetTable.Rows[i][0] = (LaufendesFinanzjahr + i).ToString();
                            targetTable.Rows[i][1] = erhoehung;
                            targetTable.Rows[i][2] = verringerung;
                            targetTable.Rows[i][3] = erhoehung - verringerung;
                        }
                    }
                }
                else
                {
                    // Year-by-year mode sums the project model directly for LaufendesFinanzjahr +
                    // i.
                    for (int i = 0; i < projektAuswirkung.Dauer; i++)
                    {
                        erhoehung = 0;
                        verringerung = 0;

                        #region Erhoehung

                        // EoVT's negative and positive Einzahlungen both add to the increase.
                        erhoehung += projektAuswirkung.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + i, koerperschaft);
                        erhoehung += projektAuswirkung.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + i, koerperschaft);
                        if (projektAuswirkung.Investitionen.IsEnabled)
                        {
                            foreach (AEGs.Investitionen.Investition investition in projektAuswirkung.Investitionen.GetaetigteInvestitionen)
                            {
                                doppelItem = investition.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + i, koerperschaft);
                                erhoehung += doppelItem.ErhoehungsBetrag;
                                verringerung += doppelItem.VerringerungsBetrag;
                            }
                        }
                        if (projektAuswirkung.Sonstige.IsEnabled)
                        {
                            foreach (AEGs.Sonstige.SonstigerAufwandOderErtrag sonstigeAuswirkung in projektAuswirkung.Sonstige.GetaetigteAufwendungenUndErtraege)
                            {
                                doppelItem = sonstigeAuswirkung.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + i, koerperschaft);
                                erhoehung += doppelItem.ErhoehungsBetrag;
                                verringerung += doppelItem.VerringerungsBetrag;
                            }
                        }
                        #endregion

                        #region Verringerung
                        // Each expense category contributes negative plus positive Auszahlungen to
                        // the decrease.
                        verringerung += projektAuswirkung.Personalaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                        verringerung += projektAuswirkung.Personalaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                        verringerung += projektAuswirkung.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                        verringerung += projektAuswirkung.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                        verringerung += projektAuswirkung.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                        verringerung += projektAuswirkung.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                        verringerung += projektAuswirkung.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, koerperschaft);
                        verringerung += projektAuswirkung.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, koerperschaft);

                        #endregion

                        if (erhoehung != 0 || verringerung != 0)
                        {
                            isAnythingEntered = true;
                        }

                        // Column 3 holds the difference for that year. Example: 30 in, 10 out
                        // gives 20.
                        targetTable.Rows[i][0] = (LaufendesFinanzjahr + i).ToString();
                        targetTable.Rows[i][1] = erhoehung;
                        targetTable.Rows[i][2] = verringerung;
                        targetTable.Rows[i][3] = erhoehung - verringerung;
                    }

                }
                return isAnythingEntered;
            }
        }

        /// <summary>
        /// Builds the total ongoing EH table. For each of the five year columns it adds rows 0 and
        /// 1 of the Bund, Länder, Gemeinden and Sozialversicherungsträger EH ongoing tables, then
        /// writes the sums and their difference. It relies on those four tables having been updated
        /// first.
        /// </summary>
        public bool UpdateFinATotalEHLaufendeAuswirkungenDataTable()
        {
            // This local is not used for the computation below; only the four filled tables are
            // read.
            LaufendeAuswirkungen direkteAuswirkung = FinanzenModel.LaufendeAuswirkungen;
            bool isAnythingEntered = false;
            decimal value;
            decimal erhoehung = 0;
            decimal verringerung = 0;
            // Each year column is handled separately, so every column of the total is rewritten on
            // each call.
            for (int i = 0; i < 5; i++)
            {
                erhoehung = 0;
                verringerung = 0;

                System.Data.DataTable dataTable = FinABundEHLaufendeAuswirkungenDataTable;
                // Cells that do not parse count as zero, so a DBNull in one Körperschaft does not
                // stop the sum.
                if (decimal.TryParse(dataTable.Rows[0][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                erhoehung += value;
                if (decimal.TryParse(dataTable.Rows[1][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                verringerung += value;

                dataTable = FinALaenderEHLaufendeAuswirkungenDataTable;
                if (decimal.TryParse(dataTable.Rows[0][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                erhoehung += value;
                if (decimal.TryParse(dataTable.Rows[1][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                verringerung += value;

                dataTable = FinAGemeindenEHLaufendeAuswirkungenDataTable;
                if (decimal.TryParse(dataTable.Rows[0][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                erhoehung += value;
                if (decimal.TryParse(dataTable.Rows[1][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                verringerung += value;

                dataTable = FinASozialversicherungstraegerEHLaufendeAuswirkungenDataTable;
                if (decimal.TryParse(dataTable.Rows[0][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                erhoehung += value;
                if (decimal.TryParse(dataTable.Rows[1][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                verringerung += value;

                // The total is enabled as soon as any year's summed increase or decrease is
                // non-zero.
                if (erhoehung != 0 || verringerung != 0)
                {
                    isAnythingEntered = true;
                }

                // Example for one year: Bund 10/4, Länder 5/0, the others 0, so the total reads
                // 15, 4 and 11.
                dataTable = FinATotalEHLaufendeAuswirkungenDataTable;
                dataTable.Rows[0][i + 1] = erhoehung;
                dataTable.Rows[1][i + 1] = verringerung;
                dataTable.Rows[2][i + 1] = erhoehung - verringerung;
            }
            return isAnythingEntered;
        }

        /// <summary>
        /// Builds the total project EH figure by adding column 1 of rows 0 and 1 from the four
        /// per-Körperschaft EH project tables, then writing the sums and their difference. The four
        /// tables must have been refreshed by UpdateFinAEHProjektDataTable first.
        /// </summary>
        public bool UpdateFinATotalEHProjektDataTable()
        {
            Projekt projektAuswirkung = FinanzenModel.Projekt;
            bool isAnythingEntered = false;
            decimal erhoehung = 0;
            decimal verringerung = 0;
            decimal value;
            // Unparseable cells are skipped rather than set to zero, which has the same effect on
            // the sum.
            if (decimal.TryParse(FinABundEHProjektDataTable.Rows[0][1].ToString(), out value))
            {
                erhoehung += value;
            }
            if (decimal.TryParse(FinALaenderEHProjektDataTable.Rows[0][1].ToString(), out value))
            {
                erhoehung += value;
            }
            if (decimal.TryParse(FinAGemeindenEHProjektDataTable.Rows[0][1].ToString(), out value))
            {
                erhoehung += value;
            }
            if (decimal.TryParse(FinASozialversicherungstraegerEHProjektDataTable.Rows[0][1].ToString(), out value))
            {
                erhoehung += value;
            }
            if (decimal.TryParse(FinABundEHProjektDataTable.Rows[1][1].ToString(), out value))
            {
                verringerung += value;
            }
            if (decimal.TryParse(FinALaenderEHProjektDataTable.Rows[1][1].ToString(), out value))
            {
                verringerung += value;
            }
            if (decimal.TryParse(FinAGemeindenEHProjektDataTable.Rows[1][1].ToString(), out value))
            {
                verringerung += value;
            }
            if (decimal.TryParse(FinASozialversicherungstraegerEHProjektDataTable.Rows[1][1].ToString(), out value))
            {
                verringerung += value;
            }
            // Example: increases 10, 20, 0, 5 sum to 35; decreases 4, 6, 0, 0 sum to 10; row 2
            // gets 25.
            FinATotalEHProjektDataTable.Rows[0][1] = erhoehung;
            // Enabled when either sum is non-zero, even if they cancel in the net row.
            if (erhoehung != 0)
            {
                isAnythingEntered = true;
            }
            FinATotalEHProjektDataTable.Rows[1][1] = verringerung;
            if (verringerung != 0)
            {
                isAnythingEntered = true;
            }
            FinATotalEHProjektDataTable.Rows[2][1] = erhoehung - verringerung;

            return isAnythingEntered;
        }

        /// <summary>
        /// Builds the total ongoing FH table by summing rows 0 and 1 of the four FH ongoing tables
        /// per year column. UpdateCalculations refreshes all four before calling it.
        /// </summary>
        public bool UpdateFinATotalFHLaufendeAuswirkungenDataTable()
        {
            LaufendeAuswirkungen direkteAuswirkung = FinanzenModel.LaufendeAuswirkungen;
            bool isAnythingEntered = false;
            decimal value;
            decimal erhoehung = 0;
            decimal verringerung = 0;
            for (int i = 0; i < 5; i++)
            {
                erhoehung = 0;
                verringerung = 0;

                // Example for one year: Bund 20/50 and Gemeinden 0/10 give 20 Einzahlungen, 60
                // Auszahlungen and -40 net.
                System.Data.DataTable dataTable = FinABundFHLaufendeAuswirkungenDataTable;
                if (decimal.TryParse(dataTable.Rows[0][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                erhoehung += value;
                if (decimal.TryParse(dataTable.Rows[1][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                verringerung += value;

                dataTable = FinALaenderFHLaufendeAuswirkungenDataTable;
                if (decimal.TryParse(dataTable.Rows[0][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                erhoehung += value;
                if (decimal.TryParse(dataTable.Rows[1][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                verringerung += value;

                dataTable = FinAGemeindenFHLaufendeAuswirkungenDataTable;
                if (decimal.TryParse(dataTable.Rows[0][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                erhoehung += value;
                if (decimal.TryParse(dataTable.Rows[1][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                verringerung += value;

                dataTable = FinASozialversicherungstraegerFHLaufendeAuswirkungenDataTable;
                if (decimal.TryParse(dataTable.Rows[0][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                erhoehung += value;
                if (decimal.TryParse(dataTable.Rows[1][i + 1].ToString(), out value) == false)
                {
                    value = 0;
                }
                verringerung += value;

                // One non-zero year enables the total.
                if (erhoehung != 0 || verringerung != 0)
                {
                    isAnythingEntered = true;
                }

                dataTable = FinATotalFHLaufendeAuswirkungenDataTable;
                dataTable.Rows[0][i + 1] = erhoehung;
                dataTable.Rows[1][i + 1] = verringerung;
                dataTable.Rows[2][i + 1] = erhoehung - verringerung;
            }
            return isAnythingEntered;
        }

        /// <summary>
        /// Collapses the four per-Körperschaft FH project tables into one project-wide total.
        /// Columns 1 and 2 of every project-year row are added across all four tables, and the sums
        /// and their difference go into column 1 of the total's rows 0–2. It returns false when the
        /// project is disabled.
        /// </summary>
        public bool UpdateFinATotalFHProjektDataTable()
        {
            Projekt projektAuswirkung = FinanzenModel.Projekt;
            bool isAnythingEntered = false;
            decimal erhoehung = 0;
            decimal verringerung = 0;
            decimal value;

            // A disabled project returns false without touching the total table, matching
            // UpdateFinAFHProjektDataTable, which also leaves its tables alone then.
            if (projektAuswirkung.IsEnabled == false)
            {
                return false;
            }
            else
            {
                // Reads rows 0 to Dauer - 1 of each table, so each must already have at least
                // Dauer rows. UpdateCalculations guarantees this by running
                // UpdateFinAFHProjektDataTable for all four Körperschaften first.
                for (int i = 0; i < projektAuswirkung.Dauer; i++)
                {
                    // Example: Bund rows 10/4 and 20/5 plus Länder 5/5 give 35 Einzahlungen and 14
                    // Auszahlungen, so row 2 becomes 21.
                    if (decimal.TryParse(FinABundFHProjektDataTable.Rows[i][1].ToString(), out value))
                    {
                        erhoehung += value;
                    }
                    if (decimal.TryParse(FinALaenderFHProjektDataTable.Rows[i][1].ToString(), out value))
                    {
                        erhoehung += value;
                    }
                    if (decimal.TryParse(FinAGemeindenFHProjektDataTable.Rows[i][1].ToString(), out value))
                    {
                        erhoehung += value;
                    }
                    if (decimal.TryParse(FinASozialversicherungstraegerFHProjektDataTable.Rows[i][1].ToString(), out value))
                    {
                        erhoehung += value;
                    }
                    if (decimal.TryParse(FinABundFHProjektDataTable.Rows[i][2].ToString(), out value))
                    {
                        verringerung += value;
                    }
                    if (decimal.TryParse(FinALaenderFHProjektDataTable.Rows[i][2].ToString(), out value))
                    {
                        verringerung += value;
                    }
                    if (decimal.TryParse(FinAGemeindenFHProjektDataTable.Rows[i][2].ToString(), out value))
                    {
                        verringerung += value;
                    }
                    if (decimal.TryParse(FinASozialversicherungstraegerFHProjektDataTable.Rows[i][2].ToString(), out value))
                    {
                        verringerung += value;
                    }
                }
                // The three rows are written once after the loop, unlike the per-year totals.
                FinATotalFHProjektDataTable.Rows[0][1] = erhoehung;
                if (erhoehung != 0)
                {
                    isAnythingEntered = true;
                }
                FinATotalFHProjektDataTable.Rows[1][1] = verringerung;
                if (verringerung != 0)
                {
                    isAnythingEntered = true;
                }
                FinATotalFHProjektDataTable.Rows[2][1] = erhoehung - verringerung;

                return isAnythingEntered;
            }
        }

        /// <summary>
        /// Fills a cumulative table (increase, decrease, net, Vbaes) for one Körperschaft from
        /// FinanzenModel.AegsKumuliert. Years are matched by Jahr.Number against
        /// LaufendesFinanzjahr + i. In representative mode one year's sums are repeated for Dauer
        /// columns; otherwise each of the five years is computed on its own, adding depreciation
        /// from earlier years' investments. It returns true when any increase or decrease is
        /// non-zero.
        /// </summary>
        public bool UpdateKumFinADataTable(DataTable table, string koerperschaft)
        {
            bool isAnythingEntered = false;
            decimal erhoehung = 0;
            decimal verringerung = 0;
            decimal vbaes = 0;
            // Representative mode computes a single year and repeats it.
            if (this.FinanzenModel.AegsKumuliert.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                // The representative year is the entry whose Number equals the current financial
                // year. If there is none, or it is disabled, years within Dauer are zeroed
                // too.
                AEGs.Kumuliert.Jahr kumuliertesJahr = this.FinanzenModel.AegsKumuliert.Jahre.FirstOrDefault(item => item.Number == LaufendesFinanzjahr);
                // Both a found and an enabled year are needed; otherwise no values are computed
                // and the zeroing loop below covers all five columns.
                if (kumuliertesJahr != null && kumuliertesJahr.IsEnabled)
                {
                    // The increase is the WeitereErtraege sum for this Körperschaft.
                    erhoehung = kumuliertesJahr.WeitereErtraege.GetSummeErtraege(koerperschaft);
                    if (erhoehung != 0)
                    {
                        isAnythingEntered = true;
                    }
                    // The decrease adds WeitereAufwendungen, the Investitionen expenses,
                    // Personalaufwand and Pbbsa. Unlike the year-by-year branch, no depreciation
                    // from earlier years is added here.
                    verringerung = kumuliertesJahr.WeitereAufwendungen.GetSummeAufwendungen(koerperschaft);
                    verringerung += kumuliertesJahr.Investitionen.GetSummeAufwendungen(koerperschaft);
                    verringerung += kumuliertesJahr.Personalaufwand.GetSummePersonalaufwand(koerperschaft);
                    verringerung += kumuliertesJahr.Personalaufwand.GetSummePbbsa(koerperschaft);
                    if (verringerung != 0)
                    {
                        isAnythingEntered = true;
                    }
                    // Copies the same increase, decrease and net into the first Dauer columns. The
                    // Vbaes sum is recomputed on each pass but does not change between them.
                    for (int i = 0; i < this.FinanzenModel.AegsKumuliert.Dauer; i++)
                    {
                        table.Rows[0][i + 1] = erhoehung;
                        table.Rows[1][i + 1] = verringerung;
                        table.Rows[2][i + 1] = erhoehung - verringerung;
                        vbaes = kumuliertesJahr.Personalaufwand.GetSummeVbaes(koerperschaft);
                        // Row 3 holds the Vbaes sum; it does not affect the returned flag.
                        table.Rows[3][i + 1] = vbaes;
                    }
                }
                // Years from Dauer onward are zeroed in every case, and all years when no
                // representative year was found.
                for (int i = kumuliertesJahr != null && kumuliertesJahr.IsEnabled ? this.FinanzenModel.AegsKumuliert.Dauer : 0; i < 5; i++)
                {
                    table.Rows[0][i + 1] = 0;
                    table.Rows[1][i + 1] = 0;
                    table.Rows[2][i + 1] = 0;
                    table.Rows[3][i + 1] = 0;
                }
            }
            else
            {
                // Year-by-year mode looks up each of the five calendar years separately.
                for (int i = 0; i < 5; i++)
                {
                    // A year with no matching entry leaves its column as it was, keeping earlier
                    // contents; only a found but disabled year is zeroed.
                    AEGs.Kumuliert.Jahr kumuliertesJahr = this.FinanzenModel.AegsKumuliert.Jahre.FirstOrDefault(item => item.Number == LaufendesFinanzjahr + i);
                    if (kumuliertesJahr != null)
                    {
                        if (kumuliertesJahr.IsEnabled)
                        {
                            // Assigned, not accumulated, so no value carries over from the
                            // previous year.
                            erhoehung = kumuliertesJahr.WeitereErtraege.GetSummeErtraege(koerperschaft);
                            if (erhoehung != 0)
                            {
                                isAnythingEntered = true;
                            }
                            verringerung = kumuliertesJahr.WeitereAufwendungen.GetSummeAufwendungen(koerperschaft);
                            verringerung += kumuliertesJahr.Investitionen.GetSummeAufwendungen(koerperschaft);
                            // Adds the depreciation that each earlier year's Investitionen assign
                            // to year i. Example: for i = 2, GetAfa(LaufendesFinanzjahr + 2) is
                            // taken from the years LaufendesFinanzjahr and LaufendesFinanzjahr +
                            // 1, if they exist.
                            for (int j = 0; j < i; j++)
                            {
                                AEGs.Kumuliert.Jahr kumuliertesVorjahr = this.FinanzenModel.AegsKumuliert.Jahre.FirstOrDefault(item => item.Number == LaufendesFinanzjahr + j);
                                if (kumuliertesVorjahr != null)
                                {
                                    verringerung += kumuliertesVorjahr.Investitionen.GetAfa(LaufendesFinanzjahr + i, koerperschaft);
                                }
                            }
                            // Personalaufwand and Pbbsa of the current year complete the decrease.
                            verringerung += kumuliertesJahr.Personalaufwand.GetSummePersonalaufwand(koerperschaft);
                            verringerung += kumuliertesJahr.Personalaufwand.GetSummePbbsa(koerperschaft);
                            if (verringerung != 0)
                            {
                                isAnythingEntered = true;
                            }
                            // Example: increase 100 and decrease 30 plus 10 depreciation give 100,
                            // 40 and 60 in column i + 1.
                            table.Rows[0][i + 1] = erhoehung;
                            table.Rows[1][i + 1] = verringerung;
                            table.Rows[2][i + 1] = erhoehung - verringerung;
                            vbaes = kumuliertesJahr.Personalaufwand.GetSummeVbaes(koerperschaft);
                            table.Rows[3][i + 1] = vbaes;
                        }
                        else
                        {
                            // A disabled year clears all four rows of its column, so it shows zero
                            // instead of older values.
                            table.Rows[0][i + 1] = 0;
                            table.Rows[1][i + 1] = 0;
                            table.Rows[2][i + 1] = 0;
                            table.Rows[3][i + 1] = 0;
                        }
                    }
                }
            }
            return isAnythingEntered;
        }

        /// <summary>
        /// Moves the base year to newYear, recomputes Jahr1–Jahr5 and rewrites the year labels in
        /// column 0 of the Bund FH project table and of all six Bedeckung tables. Row i gets
        /// newYear + i. Amounts are left unchanged; UpdateCalculations recomputes them against the
        /// new year.
        /// </summary>
        public virtual string UpdateLaufendesFinanzjahr(int newYear)
        {
            // Logs the start using the reflected method name.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            string laufendesJahrVeraenderung = "";
            int yearDifference = newYear - LaufendesFinanzjahr;
            // Set through the property, so a change raises a notification when ready. The Jahr
            // values below are derived from it and must follow it.
            LaufendesFinanzjahr = newYear;
            Jahr1 = LaufendesFinanzjahr;
            Jahr2 = LaufendesFinanzjahr + 1;
            Jahr3 = LaufendesFinanzjahr + 2;
            Jahr4 = LaufendesFinanzjahr + 3;
            Jahr5 = LaufendesFinanzjahr + 4;
            // Only the Bund FH project table is relabelled here. The Länder, Gemeinden and
            // Sozialversicherungsträger FH project tables get new labels from LaufendesFinanzjahr
            // when UpdateFinAFHProjektDataTable next runs.
            for (int i = 0; i < FinABundFHProjektDataTable.Rows.Count; i++)
            {
                FinABundFHProjektDataTable.Rows[i][0] = newYear + i;
            }
            // The Bedeckung tables are relabelled with the same newYear + i scheme that
            // UpdateFinAAndereBedeckungDataTable uses.
            for (int i = 0; i < FinALaenderBedeckungProjektDataTable.Rows.Count; i++)
            {
                FinALaenderBedeckungProjektDataTable.Rows[i][0] = newYear + i;
            }
            for (int i = 0; i < FinALaenderBedeckungLaufendeAuswirkungenDataTable.Rows.Count; i++)
            {
                FinALaenderBedeckungLaufendeAuswirkungenDataTable.Rows[i][0] = newYear + i;
            }
            for (int i = 0; i < FinAGemeindenBedeckungProjektDataTable.Rows.Count; i++)
            {
                FinAGemeindenBedeckungProjektDataTable.Rows[i][0] = newYear + i;
            }
            for (int i = 0; i < FinAGemeindenBedeckungLaufendeAuswirkungenDataTable.Rows.Count; i++)
            {
                FinAGemeindenBedeckungLaufendeAuswirkungenDataTable.Rows[i][0] = newYear + i;
            }
            for (int i = 0; i < FinASozialversicherungstraegerBedeckungProjektDataTable.Rows.Count; i++)
            {
                FinASozialversicherungstraegerBedeckungProjektDataTable.Rows[i][0] = newYear + i;
            }
            for (int i = 0; i < FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable.Rows.Count; i++)
            {
                FinASozialversicherungstraegerBedeckungLaufendeAuswirkungenDataTable.Rows[i][0] = newYear + i;
            }
            return laufendesJahrVeraenderung;
        }

    }
}
