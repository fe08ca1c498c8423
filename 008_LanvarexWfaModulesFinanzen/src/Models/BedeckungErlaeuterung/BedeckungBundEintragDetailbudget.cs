/*
 * Extends the entry with a seventh, free-text child and two flags that follow the selected option.
 * The constructor stores the detail budget number and subscribes to AnswerChanged on the selection
 * question at position 0. It then appends the text question after the six base children. Each
 * answer change runs SetEinsparungenProperty, which recomputes both flags. The flag setters raise
 * PropertyChanged only when the value actually changes, so reassigning the same value stays
 * silent.
 */
using System.ComponentModel;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class BedeckungBundEintragDetailbudget : BedeckungBundEintrag
    {
        private bool areEinsparungenSelected;
        private bool areUmschichtungenSelected;
        /// <summary>
        /// Set once from the constructor argument.
        /// </summary>
        internal int Detailbudget;

        /// <summary>
        /// Uses the same test as the base class and also requires the text question at position 6
        /// to have no value.
        /// </summary>
        internal override bool IsEmpty => string.IsNullOrEmpty(Questions[0].Value) && Questions[1].Value == "0" && Questions[2].Value == "0" && Questions[3].Value == "0" && Questions[4].Value == "0" && Questions[5].Value == "0" && string.IsNullOrEmpty(Questions[6].Value);

        public override string Name => string.Format(Resources.Bedeckung, Number);

        public bool AreEinsparungenSelected
        {
            get { return areEinsparungenSelected; }
            set
            {
                if (areEinsparungenSelected != value)
                {
                    areEinsparungenSelected = value;
                    RaisePropertyChanged(() => AreEinsparungenSelected);
                }
            }
        }
        public bool AreUmschichtungenSelected
        {
            get { return areUmschichtungenSelected; }
            set
            {
                if (areUmschichtungenSelected != value)
                {
                    areUmschichtungenSelected = value;
                    RaisePropertyChanged(() => AreUmschichtungenSelected);
                }
            }
        }

        public BedeckungBundEintragDetailbudget(int number, int detailbudget) : base(number)
        {
            Detailbudget = detailbudget;
            ((TextSingularSelectionQuestion)Questions[0]).AnswerChanged += BedeckungsartQuestion_AnswerChanged;
            // The base constructor has already added six children when this runs, so this question
            // lands at position 6, which IsEmpty reads.
            Children.Add(new TextQuestion
            {
                ID = "Detailbudget",
                Query = "Detailbudget",
                MaxLength = 1000
            });
        }

        private void BedeckungsartQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            SetEinsparungenProperty();
        }

        /// <summary>
        /// Can be called directly to bring the flags in line with the current selection, because
        /// the handler runs only when AnswerChanged is raised.
        /// </summary>
        internal void SetEinsparungenProperty()
        {
            // Both tests are exact, case-sensitive comparisons. Any other value, including null or
            // empty, clears the flag, and at most one of the two flags can be true at a time.
            if (Questions[0].Value == "durch Einsparungen/reduzierte Auszahlungen *) in")
            {
                AreEinsparungenSelected = true;
            }
            else
            {
                AreEinsparungenSelected = false;
            }
            if (Questions[0].Value == "durch Umschichtungen aus")
            {
                AreUmschichtungenSelected = true;
            }
            else
            {
                AreUmschichtungenSelected = false;
            }
        }
    }
}
