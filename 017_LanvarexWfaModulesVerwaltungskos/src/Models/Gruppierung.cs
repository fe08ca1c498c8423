/*
 * A numbered questionnaire page for one group of cases whose administrative costs are calculated.
 * The answer chosen in Berechnungsart decides which of the three numeric inputs is enabled, and
 * which of them the Fallzahl, Unternehmenszahl and Frequenz properties read. A change to
 * Berechnungsart or to any of those inputs calls UpdateSummary, which refreshes the summary built
 * on the cost table. The page's total is read back from that summary. A change to the description
 * raises a ShortName change so the page label follows it.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models
{
    public class Gruppierung: NumberedPage
    {
        TextQuestion bezeichnung;
        public RadioButtonListQuestion Berechnungsart;
        DecimalQuestion fallzahl;
        PositiveIntegerQuestion unternehmenszahl;
        DecimalQuestion frequenz;
        public VerwaltungskostenTable verwaltungskostenTable;
        public VerwaltungskostenSummary verwaltungskostenSummary;

        public override string ShortName
        {
            get
            {
                // The label is the page number, a colon and the shortened description, e.g. number
                // 3 gives "3: " followed by Shorten's result; the setter only stores into the
                // base, and this getter ignores that stored value.
                return (string.Format("{0}: {1}", this.Number, this.Shorten(this.Bezeichnung)));
            }
            set
            {
                base.ShortName = value;
            }
        }

        public string Bezeichnung { get { return bezeichnung.Answer; } set { bezeichnung.Answer = value; } }
        public decimal Fallzahl
        {
            get
            {
                // Index 0 returns the entered case count, index 1 counts one case per company, and
                // no selection or any other index returns 0.
                switch (Berechnungsart.AnswerIndex)
                {
                    case 0: return fallzahl.Answer;
                    case 1: return (decimal)1;
                    default: return (decimal)0;
                }
            }
        }
        public long Unternehmenszahl
        {
            get
            {
                // Index 0 assumes a single company, index 1 takes the entered count converted to
                // long, and no selection gives 0.
                switch (Berechnungsart.AnswerIndex)
                {
                    case 0: return (long)1;
                    case 1: return (long)unternehmenszahl.Answer;
                    default: return (long)0;
                }
            }
        }
        public decimal Frequenz
        {
            get
            {
                // Only index 1 reads the entered frequency; index 0 and no selection both give 1.
                switch (Berechnungsart.AnswerIndex)
                {
                    case 0: return (decimal)1;
                    case 1: return (decimal)frequenz.Answer;
                    default: return (decimal)1;
                }
            }
        }
        /// <summary>
        /// The value is only read from the summary, so it reflects the last Update call rather than
        /// being recalculated here.
        /// </summary>
        public decimal VerwaltungslastenGruppierung
        {
         get { return verwaltungskostenSummary.Verwaltungslasten; }

        }



    public Gruppierung(int number): base(number)
        {
            if (ID == null) ID = "Gruppierung"; // for old -ncm file compatibility
            this.Name = "Gruppierung";
            this.UserMayDeleteThisElement = true;
            this.Number = number;

            bezeichnung = new TextQuestionTextTop
            {
                ID = "Bezeichnung_Txt",
                IsMandatory = true,
                MaxLength = 5000,
                Rows = 2
            };
            Children.Add(bezeichnung);
            // Only this question's changes refresh the label, because ShortName depends on nothing
            // else that can change after construction.
            bezeichnung.AnswerChanged += new System.ComponentModel.PropertyChangedEventHandler(this.bezeichnungChanged);
            
            Berechnungsart = new RadioButtonListQuestion
            {
                ID = "Berechnungsart_Ent",
                Remark = ""
            };
            Children.Add(Berechnungsart);

            fallzahl = new DecimalQuestion(9, 1)
            {
                ID = "Fallzahl_pro_Jahr",
                IsEnabled = false,
                IsMandatory = true
            };
            Children.Add(fallzahl);

            unternehmenszahl = new PositiveIntegerQuestionTextTop(6)
            {
                ID = "Anzahl_Unternehmen",
                IsEnabled = false,
                IsMandatory = true
            };
            Children.Add(unternehmenszahl);

            frequenz = new DecimalQuestionTextTop(9, 3)
            {
                ID = "Frequenz_pro_Jahr",
                IsEnabled = false,
                IsMandatory = true
            };
            Children.Add(frequenz);

            // The enabled flags match the properties above: index 0 enables only the case count,
            // index 1 enables company count and frequency, and with no selection all three stay
            // disabled.
            Berechnungsart.AnswerChanged += delegate
            {
                fallzahl.IsEnabled = Berechnungsart.AnswerIndex == 0;
                unternehmenszahl.IsEnabled = Berechnungsart.AnswerIndex == 1;
                frequenz.IsEnabled = Berechnungsart.AnswerIndex == 1;
                UpdateSummary();
            };
            
            fallzahl.AnswerChanged += delegate
            {
                UpdateSummary();
            };

            unternehmenszahl.AnswerChanged += delegate
            {
                UpdateSummary();
            };

            frequenz.AnswerChanged += delegate
            {
                UpdateSummary();
            };
            
            #region Quellenangabe

            Children.Add(new TextQuestionTextTopWithRemark
            {
                ID = "Quellenangabe_Txt",
                IsMandatory = true,
                MaxLength = 5000,
                Rows = 2
            });
            #endregion

            verwaltungskostenTable = new VerwaltungskostenTable
            {
                ID = "Verwaltungstaetigkeiten_Tab"
            };
            Children.Add(verwaltungskostenTable);
            
            // The summary receives the table, so it must be built after it; the handlers
            // registered above call UpdateSummary, which needs this field to be assigned before
            // any of those answers change.
            verwaltungskostenSummary = new VerwaltungskostenSummary(verwaltungskostenTable) { ID = "Berechnung_Tab" };
            Children.Add(verwaltungskostenSummary);

            #region Methodenbeschreibung

            Children.Add(new TextQuestionTextTop
            {
                ID = "KalkulationsErlaeuterung_Txt",
                Rows = 8,
                MaxLength = 50000
            });
            #endregion
        }

        /// <summary>
        /// Shared entry point for every calculation input's handler; it hands the whole
        /// recalculation to the summary.
        /// </summary>
        public void UpdateSummary()
        {
            verwaltungskostenSummary.Update();
        }

        /// <summary>
        /// Only announces the ShortName change; the label itself is rebuilt when ShortName is next
        /// read.
        /// </summary>
        void bezeichnungChanged(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => ShortName);
        }
    }
}
