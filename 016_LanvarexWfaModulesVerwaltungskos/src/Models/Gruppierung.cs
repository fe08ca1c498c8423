/*
 * Models one numbered grouping page of administrative cost data, made up of a required name, a
 * required case count, a required sources field, a cost table and an explanation text. The private
 * question fields are exposed as plain properties that read and write the questions' answers
 * directly. The case-count question is handed to the cost table, and the time and direct-cost
 * totals are read back from that table's grand sums. Editing the name raises a change for
 * ShortName, which combines the page number with the shortened name.
 */
using System.Linq.Expressions;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models
{
    public class Gruppierung : NumberedPage
    {
        private TextQuestion bezeichnung;

        private DecimalQuestionTextTop fallzahl;

        private TextQuestion quellenangaben;

        public VerwaltungskostenTable verwaltungskostenTable;

        public override string ShortName
        {
            // For example, number 3 with name "Meldung" yields "3: " followed by
            // Shorten("Meldung").
            get { return string.Format("{0}: {1}", Number, Shorten(Bezeichnung)); }
            set { base.ShortName = value; }
        }

        public string Bezeichnung
        {
            get { return bezeichnung.Answer; }
            set { bezeichnung.Answer = value; }
        }

        public decimal Fallzahl
        {
            get { return fallzahl.Answer; }
            set { fallzahl.Answer = value; }
        }

        public string Quellenangaben
        {
            get { return quellenangaben.Answer; }
            set { quellenangaben.Answer = value; }
        }

        /// <summary>
        /// TotalHours turns the summed TimeSpan into fractional hours, so 90 minutes gives 1.5.
        /// </summary>
        public double ZeitaufwandGruppierung { get { return verwaltungskostenTable.GesamtSummeZeit.TotalHours; } }
        public decimal DirekteKostenGruppierung { get { return verwaltungskostenTable.GesamtSummeKosten; } }

        public Gruppierung(int number) : base (number)
        {
            // Keeps an ID that is already set and falls back to "Gruppierung" only when it is
            // null.
            ID = ID ?? "Gruppierung";
            Name = "Gruppierung";
            UserMayDeleteThisElement = true;
            Number = number;

            this.bezeichnung = new TextQuestionTextTopWithRemark
            {
                ID = "Bezeichnung_Txt",
                IsMandatory = true,
                MaxLength = 5000,
                Rows = 2
            };
            Children.Add(bezeichnung);
            // Raising a change for ShortName on each name edit makes anything bound to it read the
            // new title.
            bezeichnung.AnswerChanged += (s, e) => RaisePropertyChanged(() => ShortName);
            this.fallzahl = new DecimalQuestionTextTop(9, 1)
            {
                ID = "Fallzahl_Txt",
                IsMandatory = true
            };
            Children.Add(fallzahl);

            this.quellenangaben = new TextQuestionTextTopWithRemark
            {
                ID = "Quellenangaben_Txt",
                IsMandatory = true,
                Rows = 2,
                MaxLength = 5000
            };
            Children.Add(quellenangaben);

            // The table gets the case-count question object itself rather than a decimal snapshot
            // of its answer.
            this.verwaltungskostenTable = new VerwaltungskostenTable(fallzahl)
            {
                ID = "Berechnung_Tab"
            };
            Children.Add(this.verwaltungskostenTable);

            var question = new TextQuestionTextTop
            {
                ID = "KalkulationsErlaeuterung_Txt",
                Rows = 8,
                MaxLength = 50000
            };
            Children.Add(question);
        }
    }
}
