/*
 * A question whose answer is one of a fixed list of resource strings: eight national kinds of
 * measure followed by four EU kinds. Options is the default collection view over PossibleAnswers
 * and starts with no current item, and HasDefaultValue stays true until something is selected in
 * that view. When the base Answer changes, it is copied into UIValue, which raises UIValueChanged,
 * and a non-empty answer marks the question consistent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
 
namespace Lanvarex.Wfa.Modules.Basis.Models.Questionnaire
{
    public class VorhabensartQuestion : Question<string>
    {
        private ICollectionView options;
        private ObservableCollection<string> possibleAnswers;

        private string uIValue;

        /// <summary>
        /// Position -1 means the view has no current item, so nothing has been chosen yet.
        /// </summary>
        public override bool HasDefaultValue { get { return Options.CurrentPosition == -1; } }

        public ICollectionView Options
        {
            get { if (options == null) InitializeOptions(); return options; }
            protected set { options = value; }
        }

        public virtual ObservableCollection<string> PossibleAnswers
        {
            get { return possibleAnswers; }
            set { possibleAnswers = value; }
        }

        public string UIValue
        {
            get { return uIValue; }
            // The event is raised without a null check, and only when the value really differs.
            // The handler attached in the constructor keeps the event from being null.
            set { if (uIValue != value) { uIValue = value; UIValueChanged(value); } }
        }

        public event Action<string> UIValueChanged;

        public VorhabensartQuestion()
        {
            // PossibleAnswers must be set before InitializeOptions runs, because the view is built
            // over that collection.
            PossibleAnswers = GetVorhabensarten();
            InitializeOptions();
            base.AnswerChanged += VorhabensartQuestion_AnswerChanged;
            UIValueChanged += VorhabensartQuestion_UIValueChanged;
        }

        private void VorhabensartQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            UIValue = Answer;
            // A null or empty answer leaves IsConsistent as it was rather than setting it to
            // false.
            if (!string.IsNullOrEmpty(Answer))
            {
                IsConsistent = true;
            }
        }

        void VorhabensartQuestion_UIValueChanged(string obj)
        {
        }

        internal static List<string> GetEUVorhabensarten()
        {
                return new List<string>
                {
                    Resources.Vorhabensart_EU_Verordnung,
                    Resources.Vorhabensart_EU_Richtlinie,
                    Resources.Vorhabensart_EU_Beschluss,
                    Resources.Vorhabensart_EU_Sonstiges_Vorhaben,
                };
        }

        internal static ObservableCollection<string> GetVorhabensarten()
        {
            var list = new List<string>();
            list.AddRange(new[]
                              {
                                  Resources.Vorhabensart_Bundesgesetz,
                                  Resources.Vorhabensart_Verordnung,
                                  Resources.Vorhabensart_Ueber_Oder_Zwischenstaatliche_Vereinbarung,
                                  Resources.Vorhabensart_Vereinbarung_Gemäß_Artikel_15,
                                  Resources.Vorhabensart_Sonstige_Rechtsetzende_Massnahme_gemaess_Paragraph_16,
                                  Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_58,
                                  Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_59,
                                  Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60,
                              });
            // The EU kinds are appended after the eight national ones, so they take positions 8 to
            // 11.
            list.AddRange(GetEUVorhabensarten());
            return new ObservableCollection<string>(list);
        }

        public virtual void InitializeOptions()
        {
            // Replacing PossibleAnswers later does not update this view until InitializeOptions is
            // called again.
            Options = CollectionViewSource.GetDefaultView(PossibleAnswers);
            Options.MoveCurrentToPosition(-1);
        }
    }
}
