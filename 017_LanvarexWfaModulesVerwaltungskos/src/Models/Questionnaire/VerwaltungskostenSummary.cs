/*
 * Computes the cost result for one Gruppierung from the rows of its VerwaltungskostenTable. It
 * takes the cost per case, scales it by case and company counts, and then reduces it by the share
 * of costs that arise anyway. Frequenz, Fallzahl, Unternehmenszahl and Berechnungsart are read
 * from the parent, which is cast to Gruppierung. Only the percentage is stored in the answer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire
{
    public class VerwaltungskostenSummary : Question<VerwaltungskostenSummaryAnswer>
    {
        private VerwaltungskostenTable _table;

        public int SowiesoKostenAnteil
        {
            get { return Answer.SowiesoKostenAnteil; }
            set
            {
                if (Answer.SowiesoKostenAnteil != value)
                {
                    Answer.SowiesoKostenAnteil = value;
                    // The value is stored either way; change events are raised only once the model
                    // is ready for them.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SowiesoKostenAnteil);
                        RaisePropertyChanged(() => Verwaltungslasten);
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public string ErgebnisBezeichnung
        {
            get
            {
                if (Parent != null)
                {
                    // The handler on the parent's Berechnungsart is attached once, on the first
                    // read that has a parent, so the label follows later answer changes.
                    // AnswerIndex 1 selects the per-company-per-year label.
                    if (!berechnungsartHandlerAdded)
                    {
                        ((Gruppierung)Parent).Berechnungsart.AnswerChanged += (s, e) => { RaisePropertyChanged(() => ErgebnisBezeichnung); };
                        berechnungsartHandlerAdded = true;
                    }
                    if (((Gruppierung)Parent).Berechnungsart.AnswerIndex == 1) return "Verwaltungskosten pro Unternehmen pro Jahr";
                }

                return "Verwaltungskosten pro Fall";
            }
        }

        private bool berechnungsartHandlerAdded = false;

        public decimal KostenProFall
        {
            get
            {
                decimal frequenz = ((Gruppierung)Parent).Frequenz;
                // Only personnel cost is multiplied by the frequency. Example: Personalkosten 60,
                // frequency 2, external 10 and purchase 5 give 60×2+10+5 = 135 for that row.
                return _table.Answer.Sum(a => a.Personalkosten*frequenz + a.ExterneKosten + a.Anschaffungskosten);
            }
        }

        public decimal Verwaltungskosten
        {
            get
            {
                return KostenProFall * ((Gruppierung)Parent).Fallzahl * ((Gruppierung)Parent).Unternehmenszahl;
            }
        }

        public decimal Verwaltungslasten
        {
            // SowiesoKostenAnteil is a percentage: costs of 20,000 with a share of 25 give 20,000
            // − 5,000 = 15,000.
            get { return Verwaltungskosten - Verwaltungskosten*SowiesoKostenAnteil/100; }
        }

        public override bool HasDefaultValue
        {
            get
            {
                return Answer.SowiesoKostenAnteil == 0;
            }
        }

        public VerwaltungskostenSummary(VerwaltungskostenTable table)
        {
            // Sets the backing field directly and keeps the table whose rows feed KostenProFall.
            answer = new VerwaltungskostenSummaryAnswer();
            _table = table;
        }

        public void Update()
        {
            RaisePropertyChanged(() => KostenProFall);
            RaisePropertyChanged(() => Verwaltungskosten);
            RaisePropertyChanged(() => Verwaltungslasten);
        }
    }

    public class VerwaltungskostenSummaryAnswer
    {
        public int SowiesoKostenAnteil { get; set; }
    }
}
