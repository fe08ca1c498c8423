/*
 * Holds a question whose answer is an EntryBase chosen from a value-range list. It starts on a
 * default entry and shows the answer's Bezeichnung as its Value. It counts as empty while the
 * answer is still that default entry.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    using System;

    using Lanvarex.Wfa.DataStructures.Wertebereichslisten;

    /// <summary>
    /// Ein ViewModel, bei dem als Frageinhalt Einträge aus Wertebereichslisten gewählt werden können
    /// </summary>
    [Serializable]
    public class WertebereichslistenQuestion : Question<EntryBase>
    {
        public override EntryBase Answer
        {
            get { return base.Answer; }
            set { base.Answer = value; }
        }

        public override string Value
        {
            get
            {
                // With no entry selected, the base Value is shown.
                return Answer != null
                    ? Answer.Bezeichnung
                    : base.Value;
            }
        }

        public EntryBase DefaultEntry { get; set; }
        /// <summary>
        /// The answer is compared with DefaultEntry using ==. SetDefaultEntry makes this true
        /// again.
        /// </summary>
        public virtual bool IsEmpty { get { return Answer == DefaultEntry; } }

        public WertebereichslistenQuestion(EntryBase defaultEntryBase)
        {
            this.DefaultEntry = defaultEntryBase;
            this.Answer = defaultEntryBase;
        }

        public void SetDefaultEntry()
        {
            Answer = DefaultEntry;
        }
    }
}
