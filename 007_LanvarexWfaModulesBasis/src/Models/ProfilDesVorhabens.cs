/*
 * Builds the "Profil des Vorhabens" questionnaire section. The constructor creates its child
 * questions and sub-sections and subscribes to changes on the type, financial-year and Art WFA
 * questions and on the Abschaetzung section. The read-only properties read current answers back by
 * question ID through GetQuestionNonRecursive, so they depend on the IDs set in the constructor.
 * The handlers keep IsSpecialVorhaben, the current item of MoeglicheLaufendeFinanzjahre and ArtWfa
 * in step with the answers, and ArtWfa changes are passed on through ArtWfaChangedEvent.
 * CheckChildrenConsistency walks the enabled questions and returns one text line for each
 * inconsistent one.
 */
namespace Lanvarex.Wfa.Modules.Basis.Models
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using Lanvarex.Wfa.DataStructures;
    using Lanvarex.Wfa.DataStructures.ClassicEvents;
    using Lanvarex.Wfa.Infrastructure;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Basis.Events;
    using Lanvarex.Wfa.Modules.Basis.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Basis.Util;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    #endregion

    public class ProfilDesVorhabens : ParentElement
    {
        #region Fields

        private string alteVorhabensart;
        internal string AlteVorhabensartTemp;

        /// <summary>
        /// Backing field for IsSpecialVorhaben; write it through the property so change
        /// notification still runs.
        /// </summary>
        private bool isSpecialVorhaben;
        /// <summary>
        /// Kept as a field so the year handler can read its Answer without a lookup by ID.
        /// </summary>
        internal YearQuestion LaufendesFinanzjahrQuestion;
        /// <summary>
        /// Source list behind the MoeglicheLaufendeFinanzjahre view; the year handler looks up
        /// answer positions in this list, not in the view.
        /// </summary>
        private ObservableCollection<short> moeglicheLaufendeFinanzjahre;
        internal VorhabensartQuestion VorhabensartQuestion;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// basisModel is used only to build the Abschaetzung child; every other child is created
        /// without it.
        /// </summary>
        public ProfilDesVorhabens(BasisModel basisModel)
        {
// ReSharper disable ExplicitCallerInfoArgument
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
// ReSharper restore ExplicitCallerInfoArgument
            ID = "ProfilDesVorhabens";
            UserFriendlyName = "Profil des Vorhabens";
            // The IDs given to children here are the keys the property getters below pass to
            // GetQuestionNonRecursive, so changing an ID breaks the matching getter.
            Children.Add(
                new TextQuestionLockable
                    {
                        Category = ModelCategory.Inputs,
                        ID = "Vorhabensbezeichnung",
                        IsMandatory = true,
                        MaxLength = 5000,
                        Query = Properties.Resources.AllgemeineDaten_Vorhabensbezeichnung,
                        Rows = 2
                    });

            VorhabensartQuestion = new VorhabensartQuestion
                {
                    Category = ModelCategory.Inputs,
                    ID = "Vorhabensart",
                    IsMandatory = true,
                    Query = Properties.Resources.AllgemeineDaten_Vorhabensart,
                    HelpText = Properties.Hilfe.Vorhabensart_HelpText
                };
            VorhabensartQuestion.AnswerChanged += VorhabensartQuestion_AnswerChanged;
            Children.Add(VorhabensartQuestion);
            Children.Add(
                new TextQuestionLockable
                    {
                        Category = ModelCategory.Inputs,
                        ID = "Einbringende_Stelle",
                        IsMandatory = true,
                        Query = Properties.Resources.AllgemeineDaten_Einbringende_Stelle,
                        Rows = 2,
                        MaxLength = 5000
                    });

            // The SQL check accepts 1 through 9999 for x, which matches the four-digit rule in the
            // error text only from 1000 upward.
            LaufendesFinanzjahrQuestion = new YearQuestion
                {
                    ErrorText = "Das Jahr muss größer als Null sein und 4 Stellen haben.",
                    Category = ModelCategory.Inputs,
                    ID = "Laufendes_Finanzjahr",
                    IsMandatory = true,
                    Query = Properties.Resources.AllgemeineDaten_Laufendes_Finanzjahr,
                    SqlValidationStatement = "x > 0 AND x < 10000",
                    ValidInputDescription = "Das Jahr muss größer als Null sein und 4 Stellen haben.",
                    HelpText = Properties.Hilfe.Laufendes_Finanzjahr_HelpText
                };
            LaufendesFinanzjahrQuestion.AnswerChanged += LaufendesFinanzjahrQuestion_AnswerChanged;

            Children.Add(LaufendesFinanzjahrQuestion);

            moeglicheLaufendeFinanzjahre = new ObservableCollection<short>();
            // The loop runs while i is below 2031, so it adds 26 years, 2005 through 2030.
            for (short i = 2005; i < 2031; i++)
            {
                moeglicheLaufendeFinanzjahre.Add(i);
            }

            MoeglicheLaufendeFinanzjahre = CollectionViewSource.GetDefaultView(moeglicheLaufendeFinanzjahre);

            // The cast to short is needed because the list holds boxed shorts, and a boxed int
            // would not equal any of them.
            MoeglicheLaufendeFinanzjahre.MoveCurrentTo((short)DateTime.Now.Year);

            // Unlike the next question, this year question is not mandatory.
            Children.Add(
                new OptionalYearQuestion
                    {
                        Category = ModelCategory.Inputs,
                        ID = "Jahr_Begutachtung",
                        Query = Properties.Resources.AllgemeineDaten_Jahr_Begutachtung,
                        HelpText = Properties.Hilfe.BASIS_JAHR_BEGUTACHTUNG
                    });
            Children.Add(
                new OptionalYearQuestion
                    {
                        Category = ModelCategory.Inputs,
                        ID = "Jahr_Inkrafttretung",
                        IsMandatory = true,
                        Query = Properties.Resources.AllgemeineDaten_Jahr_Inkrafttretung,
                        HelpText = Properties.Hilfe.Jahr_Inkrafttretung_HelpText
                    });

            AngabenZurWirkungsorientierung = new AngabenZurWirkungsorientierung();
            Children.Add(AngabenZurWirkungsorientierung);

            BeitraegeZurWirkungsziel = new BeitraegeZuWirkungsziel();
            Children.Add(BeitraegeZurWirkungsziel);

            Abschaetzung = new Abschaetzung(basisModel);
            Children.Add(Abschaetzung);
            // Notifications are enabled only after the section is added as a child, and the
            // handler below passes its model events up through this section.
            Abschaetzung.ReadyToRaiseModelPropertyChangedEvent = true;
            Abschaetzung.ModelPropertyChangedEvent += Abschaetzung_ModelPropertyChangedEvent;

            ArtWfaQuestion = new ArtWfaQuestion { ID = "ArtWfa", IsMandatory = true, Query = Properties.Resources.ProfilDesVorhabensArtWfa };
            Children.Add(ArtWfaQuestion);
            // PropertyChanged fires for every property, so the handler filters on the name
            // "Answer".
            ArtWfaQuestion.PropertyChanged += ArtWfa_PropertyChanged;
        }

        #endregion

        /// <summary>
        /// Returns an empty string when every checked question is consistent. Otherwise it returns
        /// one line per question in the form breadcrumb, name or ID, " &gt; ", error text.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            string inconsistentQuestions = "";

// ReSharper disable PossibleMultipleEnumeration
            foreach (IQuestion q in Questions.Where(q => q.IsEnabled))
            {
// ReSharper restore PossibleMultipleEnumeration

                var optionalJahr = q as OptionalYearQuestion;
                if (optionalJahr != null)
                {
                    // Year questions marked as not available are skipped entirely and are never
                    // reported.
                    if (optionalJahr.IsAvailable == false)
                        continue;
                }

                if (q.IsMandatory)
                {
                    // A mandatory question still holding its default value is flagged, except the
                    // Art WFA question itself. When ArtWfa is Both, no question is flagged by this
                    // rule.
                    if (q.HasDefaultValue && q != ArtWfaQuestion && ArtWfa != ArtWfa.Both)
                    {
                        q.IsConsistent = false;
                        q.ErrorText = Properties.Resources.MandatoryField;
                    }
                }

                // This reports both questions flagged just above and questions already
                // inconsistent from their own validation, and turns on their error display.
                if (q.IsConsistent != true)
                {
                    q.DisplayConsistencyError = true;
                    inconsistentQuestions += q.GetBreadCrumb() + (q.UserFriendlyName ?? q.ID) +
                                             " > " + q.ErrorText +
                                             Environment.NewLine;
                }
            }

            return inconsistentQuestions;
        }

        #region Properties

        public override string Name
        {
            get { return Properties.Resources.ProfilDesVorhabens; }
        }

        public int HashID
        {
            // Sums the hash codes of the five main answers and takes the absolute value.
            // Jahr_Begutachtung is not part of it, and LaufendesFinanzjahr parses the year answer
            // on each read.
            get { return Math.Abs(Vorhabensbezeichnung.GetHashCode() + Vorhabensart.GetHashCode() + EinbringendeStelle.GetHashCode() + LaufendesFinanzjahr.GetHashCode() + JahrInkrafttretung.GetHashCode()); }
        }

        public ArtWfaQuestion ArtWfaQuestion { get; set; }

        public delegate void ArtWfaChangedEventHandler(object sender, ArtWfaChangedEventArgs e);

        public event ArtWfaChangedEventHandler ArtWfaChangedEvent;

        /// <summary>
        /// The handler below assigns only WfaLight, Wfa, WfaBuendelung or NotDefined. Both can only
        /// come through this public setter.
        /// </summary>
        public ArtWfa ArtWfa { get; set; }

        public bool WfaAndWfaLightHaveValues { get; set; }

        internal Abschaetzung Abschaetzung { get; set; }

        internal string AlteVorhabensart
        {
            get { return alteVorhabensart; }
            set { alteVorhabensart = value; }
        }

        internal AngabenZurWirkungsorientierung AngabenZurWirkungsorientierung { get; set; }

        internal BeitraegeZuWirkungsziel BeitraegeZurWirkungsziel { get; set; }

        /// <summary>
        /// The getters here cast the child to its concrete question type, so they rely on the types
        /// created in the constructor.
        /// </summary>
        public string EinbringendeStelle
        {
            get { return ((TextQuestionLockable)GetQuestionNonRecursive("Einbringende_Stelle")).Value; }
        }

        public bool IgnoreVorhabensChange { get; set; }

        public bool IsEUVorhaben
        {
            get
            {
                // An empty or null type is never treated as EU.
                if (String.IsNullOrEmpty(Vorhabensart))
                    return false;

                return VorhabensartQuestion.GetEUVorhabensarten().Contains(Vorhabensart);
            }
        }

        public bool IsNonVorblattVorhaben
        {
            get
            {
                if (String.IsNullOrEmpty(Vorhabensart))
                    return false;

                // Covers the EU types plus the §58, §59 and §60 types. The set differs from
                // IsSpecialVorhaben and IsExclusiveVorhaben, which leave out §58.
                return
                    (VorhabensartQuestion.GetEUVorhabensarten().Contains(Vorhabensart) ||
                      Vorhabensart == Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_58 ||
                      Vorhabensart == Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_59) ||
                    Vorhabensart == Properties.Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60;
            }
        }

        public bool IsSpecialVorhaben
        {
            get { return isSpecialVorhaben; }
            set
            {
                // The value is stored even while notifications are off. The event is raised only
                // for a real change and only when ReadyToRaiseModelPropertyChangedEvent is true.
                if (isSpecialVorhaben != value)
                {
                    isSpecialVorhaben = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => IsSpecialVorhaben);
                }
            }
        }

        public string JahrBegutachtung
        {
            get { return ((OptionalYearQuestion)GetQuestionNonRecursive("Jahr_Begutachtung")).Value; }
        }

        public string JahrInkrafttretung
        {
            get { return ((OptionalYearQuestion)GetQuestionNonRecursive("Jahr_Inkrafttretung")).Value; }
        }

        public int LaufendesFinanzjahr
        {
            // Int32.Parse throws when the year answer is empty or not numeric, so reading this
            // before the question is answered fails.
            get { return Int32.Parse(((YearQuestion)GetQuestionNonRecursive("Laufendes_Finanzjahr")).Value); }
        }

        public ICollectionView MoeglicheLaufendeFinanzjahre { get; set; }

        public string Vorhabensart
        {
            // The property name matches the question ID "Vorhabensart" given in the constructor.
            get { return ((VorhabensartQuestion)GetQuestionNonRecursive(() => Vorhabensart)).Value; }
        }

        public string Vorhabensbezeichnung
        {
            get { return ((TextQuestionLockable)GetQuestionNonRecursive(() => Vorhabensbezeichnung)).Value; }
        }
        #endregion

        #region Protected Behaviors

        protected void Abschaetzung_ModelPropertyChangedEvent(
            object sender,
            ModelPropertyChangedEventArgs e)
        {
            // Passes Abschaetzung's events on unchanged, keeping the original sender rather than
            // this section.
            RaiseModelPropertyChanged(
                sender,
                e
            );
        }
        #endregion

        #region Other Methods

        private void LaufendesFinanzjahrQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // An answer of 2010 is at index 5, so the view moves to 2010. An answer outside
            // 2005–2030 gives index -1, which places the view before its first item with no
            // current year.
            MoeglicheLaufendeFinanzjahre.MoveCurrentToPosition(moeglicheLaufendeFinanzjahre.IndexOf(LaufendesFinanzjahrQuestion.Answer));
        }

        private void VorhabensartQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Marks EU, §59 and §60 types as special, the same rule as IsExclusiveVorhaben, but
            // without its empty-string check.
            if (VorhabensartQuestion.GetEUVorhabensarten().Contains(Vorhabensart) || Vorhabensart == Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_59 || Vorhabensart == Properties.Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60)
            {
                IsSpecialVorhaben = true;
            }
            else
            {
                IsSpecialVorhaben = false;
            }
        }

        /// <summary>
        /// Returns a new collection Q1 to Q4 on each call, so callers do not share one instance.
        /// </summary>
        protected ObservableCollection<string> GetQuartale()
        {
            var liste = new System.Collections.Generic.List<string>();
            liste.AddRange(new[] { "Q1", "Q2", "Q3", "Q4" });

            return new ObservableCollection<string>(liste);
        }

        /// <summary>
        /// Static form of the special-type rule, for callers that have only the type text and no
        /// instance.
        /// </summary>
        internal static bool IsExclusiveVorhaben(string vorhabensart)
        {
            if (String.IsNullOrEmpty(vorhabensart))
                return false;

            if (VorhabensartQuestion.GetEUVorhabensarten().Contains(vorhabensart) || vorhabensart == Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_59 || vorhabensart == Properties.Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60)
            {
                return true;
            }
            return false;
        }
        private void ArtWfa_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Answer")
            {
                // Maps the displayed answer text to the enum. Any other text, including null,
                // gives NotDefined.
                if ((string)ArtWfaQuestion.Answer == "Vereinfachte WFA")
                {
                    ArtWfa = ArtWfa.WfaLight;
                    
                }
                else if ((string)ArtWfaQuestion.Answer == "Vollinhaltliche WFA")
                {
                    ArtWfa = ArtWfa.Wfa;
                   
                }
                else if ((string)ArtWfaQuestion.Answer == "Vollinhaltliche WFA Bündelung")
                {
                    ArtWfa = ArtWfa.WfaBuendelung;
                }
                else
                {
                    ArtWfa = ArtWfa.NotDefined;
                }
                // Raised on every Answer change, even when ArtWfa ends up with the same value as
                // before.
                OnArtWfaChanged(new ArtWfaChangedEventArgs(this.ArtWfa));
            }
            
        }


        internal virtual void OnArtWfaChanged(Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs e)
        {
            // The event is copied to a local before the null check, so the call uses the same
            // delegate that was checked.
            var handler = this.ArtWfaChangedEvent as ArtWfaChangedEventHandler;
            if (handler != null) handler(this, e);
        }

        #endregion

    }
}
