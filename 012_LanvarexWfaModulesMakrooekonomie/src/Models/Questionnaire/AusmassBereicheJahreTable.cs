/*
 * Holds a five-by-five table of decimal amounts for a questionnaire: five investment categories,
 * each with one value for each of five consecutive years. AusmassBereicheJahreAnswer owns the data
 * as five lists of five decimals, plus a starting year from which the other four years are
 * derived. AusmassBereicheJahreTable is the question wrapper and exposes each of the 25 cells as
 * its own flat property that reads and writes one list slot. Each setter stores the value and
 * then, when ReadyToRaiseModelPropertyChangedEvent is true, calls RaisePropertyChanged for the
 * cell and for Answer. The column headers fall back to resource strings until they are assigned.
 */
using System;
using System.Collections.Generic;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
    /// <summary>
    /// Property names follow the pattern row name plus "Jahr" plus column index, and index i maps
    /// to slot i of the matching list in Answer. That slot is the year Answer.Jahr0 + i.
    /// </summary>
    public class AusmassBereicheJahreTable : Question<AusmassBereicheJahreAnswer>
    {
        /// <summary>
        /// Assigned from the constructor's tableTitle argument and never derived, so it stays
        /// whatever the caller passed, including null.
        /// </summary>
        public string TableTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null until the getter or setter runs, which lets the getter tell "never set" apart
        /// from a string that was assigned.
        /// </summary>
        private string headerWohnbau;
        public string HeaderWohnbau
        {
            get
            {
                // The resource default is loaded on first read and cached. Assigning null later
                // brings the resource text back on the next read, while assigning an empty string
                // keeps the header empty.
                if (headerWohnbau == null)
                    headerWohnbau = Resources.AusmassBereicheJahre_InvestitionenWohnbau;
                return headerWohnbau;
            }
            set { headerWohnbau = value;  }
        }

        /// <summary>
        /// Same lazy resource fallback as HeaderWohnbau, using the resource for the other
        /// construction investments.
        /// </summary>
        private string headerSonstigeBauInvestitionen;
        public string HeaderSonstigeBauInvestitionen
        {
            get
            {
                if (headerSonstigeBauInvestitionen == null)
                    headerSonstigeBauInvestitionen = Resources.AusmassBereicheJahre_InvestitionenSonstigerBau;
                return headerSonstigeBauInvestitionen;
            }
            set { headerSonstigeBauInvestitionen = value; }
        }

        /// <summary>
        /// Same lazy resource fallback, using the equipment resource string.
        /// </summary>
        private string headerAusruestung;
        public string HeaderAusruestung
        {
            get
            {
                if (headerAusruestung == null)
                    headerAusruestung = Resources.AusmassBereicheJahre_InvestitionenAusruestung;
                return headerAusruestung;
            }
            set { headerAusruestung = value; }
        }

        /// <summary>
        /// Same lazy resource fallback, using the vehicles resource string.
        /// </summary>
        private string headerFahrzeuge;
        public string HeaderFahrzeuge
        {
            get
            {
                if (headerFahrzeuge == null)
                    headerFahrzeuge = Resources.AusmassBereicheJahre_InvestitionenFahrzeuge;
                return headerFahrzeuge;
            }
            set { headerFahrzeuge = value; }
        }

        /// <summary>
        /// Same lazy resource fallback, using the resource string for other investments.
        /// </summary>
        private string headerSonstigeInvestitionen;
        public string HeaderSonstigeInvestitionen
        {
            get
            {
                if (headerSonstigeInvestitionen == null)
                    headerSonstigeInvestitionen = Resources.AusmassBereicheJahre_InvestitionenSonstige;
                return headerSonstigeInvestitionen;
            }
            set { headerSonstigeInvestitionen = value; }
        }

        /// <summary>
        /// Cell for row Wohnbau, column 0. If Answer.Jahr0 is 100, this cell belongs to year 100
        /// and WohnbauJahr4 belongs to year 104.
        /// </summary>
        public decimal WohnbauJahr0
        {
            // Reads straight from the list, so a change made directly on Answer.Wohnbau shows up
            // here without any notification.
            get { return Answer.Wohnbau[0]; }
            set
            {
                // Decimal equality compares numeric value, not scale. Writing 1.00m over a stored
                // 1.0m therefore counts as no change: nothing is stored and nothing is raised.
                if (Answer.Wohnbau[0] != value)
                {
                    Answer.Wohnbau[0] = value;
                    // The value has already been written at this point, so a false flag only
                    // suppresses the notifications, not the update.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => WohnbauJahr0);
                        // Raised after the cell's own notification, so listeners bound to the
                        // whole answer object also hear about any single-cell edit.
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal WohnbauJahr1
        {
            get { return Answer.Wohnbau[1]; }
            set
            {
                if (Answer.Wohnbau[1] != value)
                {
                    Answer.Wohnbau[1] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => WohnbauJahr1);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal WohnbauJahr2
        {
            get { return Answer.Wohnbau[2]; }
            set
            {
                if (Answer.Wohnbau[2] != value)
                {
                    Answer.Wohnbau[2] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => WohnbauJahr2);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal WohnbauJahr3
        {
            get { return Answer.Wohnbau[3]; }
            set
            {
                if (Answer.Wohnbau[3] != value)
                {
                    Answer.Wohnbau[3] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => WohnbauJahr3);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        /// <summary>
        /// Index 4 is the last column. The Answer constructor creates exactly five entries per
        /// list, so indexes 0 to 4 stay in range unless a list is replaced through its public
        /// setter with a shorter one, in which case this getter throws.
        /// </summary>
        public decimal WohnbauJahr4
        {
            get { return Answer.Wohnbau[4]; }
            set
            {
                if (Answer.Wohnbau[4] != value)
                {
                    Answer.Wohnbau[4] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => WohnbauJahr4);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        /// <summary>
        /// The second row's five cells follow the same store-then-notify pattern, backed by
        /// Answer.SonstigeBauInvestitionen.
        /// </summary>
        public decimal SonstigeBauInvestitionenJahr0
        {
            get { return Answer.SonstigeBauInvestitionen[0]; }
            set
            {
                if (Answer.SonstigeBauInvestitionen[0] != value)
                {
                    Answer.SonstigeBauInvestitionen[0] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeBauInvestitionenJahr0);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal SonstigeBauInvestitionenJahr1
        {
            get { return Answer.SonstigeBauInvestitionen[1]; }
            set
            {
                if (Answer.SonstigeBauInvestitionen[1] != value)
                {
                    Answer.SonstigeBauInvestitionen[1] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeBauInvestitionenJahr1);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal SonstigeBauInvestitionenJahr2
        {
            get { return Answer.SonstigeBauInvestitionen[2]; }
            set
            {
                if (Answer.SonstigeBauInvestitionen[2] != value)
                {
                    Answer.SonstigeBauInvestitionen[2] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeBauInvestitionenJahr2);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal SonstigeBauInvestitionenJahr3
        {
            get { return Answer.SonstigeBauInvestitionen[3]; }
            set
            {
                if (Answer.SonstigeBauInvestitionen[3] != value)
                {
                    Answer.SonstigeBauInvestitionen[3] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeBauInvestitionenJahr3);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal SonstigeBauInvestitionenJahr4
        {
            get { return Answer.SonstigeBauInvestitionen[4]; }
            set
            {
                if (Answer.SonstigeBauInvestitionen[4] != value)
                {
                    Answer.SonstigeBauInvestitionen[4] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeBauInvestitionenJahr4);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        /// <summary>
        /// Third row, backed by Answer.Ausruestung; indexes 0 to 4 again map to years Jahr0 to
        /// Jahr0 + 4.
        /// </summary>
        public decimal AusruestungJahr0
        {
            get { return Answer.Ausruestung[0]; }
            set
            {
                if (Answer.Ausruestung[0] != value)
                {
                    Answer.Ausruestung[0] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => AusruestungJahr0);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal AusruestungJahr1
        {
            get { return Answer.Ausruestung[1]; }
            set
            {
                if (Answer.Ausruestung[1] != value)
                {
                    Answer.Ausruestung[1] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => AusruestungJahr1);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal AusruestungJahr2
        {
            get { return Answer.Ausruestung[2]; }
            set
            {
                if (Answer.Ausruestung[2] != value)
                {
                    Answer.Ausruestung[2] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => AusruestungJahr2);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal AusruestungJahr3
        {
            get { return Answer.Ausruestung[3]; }
            set
            {
                if (Answer.Ausruestung[3] != value)
                {
                    Answer.Ausruestung[3] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => AusruestungJahr3);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal AusruestungJahr4
        {
            get { return Answer.Ausruestung[4]; }
            set
            {
                if (Answer.Ausruestung[4] != value)
                {
                    Answer.Ausruestung[4] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => AusruestungJahr4);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        /// <summary>
        /// Fourth row, backed by Answer.Fahrzeuge, with the same equality check and the same
        /// flag-gated notifications.
        /// </summary>
        public decimal FahrzeugeJahr0
        {
            get { return Answer.Fahrzeuge[0]; }
            set
            {
                if (Answer.Fahrzeuge[0] != value)
                {
                    Answer.Fahrzeuge[0] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => FahrzeugeJahr0);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal FahrzeugeJahr1
        {
            get { return Answer.Fahrzeuge[1]; }
            set
            {
                if (Answer.Fahrzeuge[1] != value)
                {
                    Answer.Fahrzeuge[1] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => FahrzeugeJahr1);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal FahrzeugeJahr2
        {
            get { return Answer.Fahrzeuge[2]; }
            set
            {
                if (Answer.Fahrzeuge[2] != value)
                {
                    Answer.Fahrzeuge[2] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => FahrzeugeJahr2);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal FahrzeugeJahr3
        {
            get { return Answer.Fahrzeuge[3]; }
            set
            {
                if (Answer.Fahrzeuge[3] != value)
                {
                    Answer.Fahrzeuge[3] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => FahrzeugeJahr3);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal FahrzeugeJahr4
        {
            get { return Answer.Fahrzeuge[4]; }
            set
            {
                if (Answer.Fahrzeuge[4] != value)
                {
                    Answer.Fahrzeuge[4] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => FahrzeugeJahr4);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        /// <summary>
        /// Fifth and last row, backed by Answer.SonstigeInvestitionen.
        /// </summary>
        public decimal SonstigeInvestitionenJahr0
        {
            get { return Answer.SonstigeInvestitionen[0]; }
            set
            {
                if (Answer.SonstigeInvestitionen[0] != value)
                {
                    Answer.SonstigeInvestitionen[0] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeInvestitionenJahr0);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal SonstigeInvestitionenJahr1
        {
            get { return Answer.SonstigeInvestitionen[1]; }
            set
            {
                if (Answer.SonstigeInvestitionen[1] != value)
                {
                    Answer.SonstigeInvestitionen[1] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeInvestitionenJahr1);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal SonstigeInvestitionenJahr2
        {
            get { return Answer.SonstigeInvestitionen[2]; }
            set
            {
                if (Answer.SonstigeInvestitionen[2] != value)
                {
                    Answer.SonstigeInvestitionen[2] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeInvestitionenJahr2);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal SonstigeInvestitionenJahr3
        {
            get { return Answer.SonstigeInvestitionen[3]; }
            set
            {
                if (Answer.SonstigeInvestitionen[3] != value)
                {
                    Answer.SonstigeInvestitionen[3] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeInvestitionenJahr3);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public decimal SonstigeInvestitionenJahr4
        {
            get { return Answer.SonstigeInvestitionen[4]; }
            set
            {
                if (Answer.SonstigeInvestitionen[4] != value)
                {
                    Answer.SonstigeInvestitionen[4] = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SonstigeInvestitionenJahr4);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        #region CtrlObjectVisibiltyQuery
        /// <summary>
        /// Equals "Collapsed", if there is neither an additional query 
        /// nor a help text and equals "Visible" otherwise.
        /// </summary>
        public string VisibilityQuery
        {
            get
            {
                // Both conditions must hold to collapse. An empty Query with HelpIsVisible true
                // still yields "Visible", and so does a non-empty Query with help hidden.
                if (string.IsNullOrEmpty(Query) && !HelpIsVisible)
                    return "Collapsed";

                return "Visible";

            } //get
        }
        #endregion

        /// <summary>
        /// jahr0 becomes the first column's year; the remaining four columns follow from it inside
        /// the answer.
        /// </summary>
        public AusmassBereicheJahreTable(int jahr0, String tableTitle)
        {
            // Writes the inherited answer field directly and creates five zero-filled rows. The
            // cell properties therefore have data as soon as construction finishes.
            answer = new AusmassBereicheJahreAnswer(jahr0);
            this.TableTitle = tableTitle;
        }

    }

    /// <summary>
    /// The data behind the table. It has one starting year and five parallel lists in which
    /// position i of every list belongs to year Jahr0 + i.
    /// </summary>
    public class AusmassBereicheJahreAnswer : Element
    {
        /// <summary>
        /// The only stored year; Jahr1 to Jahr4 are computed from it on every read.
        /// </summary>
        private int jahr0;
        public int Jahr0
        {
            get
            {
                return jahr0;
            }
            set
            {
                // Comparing through the getter gives the same result as comparing the field,
                // because the getter returns the field unchanged.
                if (Jahr0 != value)
                {
                    jahr0 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        // Jahr1 to Jahr4 have no setters of their own and change only through
                        // Jahr0, so all five are announced together. Without this, displays of the
                        // later years would keep showing stale values.
                        RaisePropertyChanged(() => Jahr0);
                        RaisePropertyChanged(() => Jahr1);
                        RaisePropertyChanged(() => Jahr2);
                        RaisePropertyChanged(() => Jahr3);
                        RaisePropertyChanged(() => Jahr4);
                    }
                }
            }
        }

        /// <summary>
        /// Derived on each read: a Jahr0 of 100 gives 101 here, and 102, 103 and 104 for Jahr2 to
        /// Jahr4.
        /// </summary>
        public int Jahr1
        {
            get
            {
                return Jahr0 + 1;
            }
        }

        public int Jahr2
        {
            get
            {
                return Jahr0 + 2;
            }
        }

        public int Jahr3
        {
            get
            {
                return Jahr0 + 3;
            }
        }

        public int Jahr4
        {
            get
            {
                return Jahr0 + 4;
            }
        }

        /// <summary>
        /// The five rows are kept parallel by position. The constructor gives each list five
        /// entries, but the public setters allow any list, including null, to be assigned later.
        /// </summary>
        public IList<decimal> Wohnbau { get; set; }
        public IList<decimal> SonstigeBauInvestitionen { get; set; }
        public IList<decimal> Ausruestung { get; set; }
        public IList<decimal> Fahrzeuge { get; set; }
        public IList<decimal> SonstigeInvestitionen { get; set; }

        public AusmassBereicheJahreAnswer(int jahr)
        {
            // Assigned before the flag is switched on further down, so whether this first
            // assignment raises anything depends on the flag's value inherited from Element.
            Jahr0 = jahr;
            // Five entries per row match the five year columns Jahr0 to Jahr4 and the cell
            // properties indexed 0 to 4.
            Wohnbau = new List<decimal> { 0.0m, 0.0m, 0.0m, 0.0m, 0.0m };
            SonstigeBauInvestitionen = new List<decimal> { 0.0m, 0.0m, 0.0m, 0.0m, 0.0m };
            Ausruestung = new List<decimal> { 0.0m, 0.0m, 0.0m, 0.0m, 0.0m };
            Fahrzeuge = new List<decimal> { 0.0m, 0.0m, 0.0m, 0.0m, 0.0m };
            SonstigeInvestitionen = new List<decimal> { 0.0m, 0.0m, 0.0m, 0.0m, 0.0m };
            // Switched on last, after all five lists exist, so that later edits through the
            // setters can notify.
            ReadyToRaiseModelPropertyChangedEvent = true;
        }

        /// <summary>
        /// True only when all values in all five rows are zero. A table that was filled in and then
        /// reset to zeros therefore counts as empty again.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // The loop length is taken from Wohnbau alone, and the other four lists are
                // indexed with the same i. They must have at least as many entries as Wohnbau, or
                // the read throws.
                for (int i = 0; i < Wohnbau.Count; i++)
                {
                    // Returns at the first non-zero value found. For example, only Fahrzeuge[3] =
                    // 0.5m is enough to return false when i reaches 3, without checking the
                    // remaining slots.
                    if (Wohnbau[i] != decimal.Zero ||
                        SonstigeBauInvestitionen[i] != decimal.Zero ||
                        Ausruestung[i] != decimal.Zero ||
                        Fahrzeuge[i] != decimal.Zero ||
                        SonstigeInvestitionen[i] != decimal.Zero)
                        return false;
                }
                // Reached only after every position in every row compared equal to decimal.Zero.
                // Values like 0.00m pass, because decimal equality ignores scale.
                return true;
            }
        }
    }
}
