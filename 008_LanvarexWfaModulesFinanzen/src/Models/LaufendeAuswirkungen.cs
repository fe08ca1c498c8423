/*
 * Builds the questionnaire section for ongoing financial effects and keeps its parts in step. The
 * constructor adds the child questions, two matrices, a selection list and seven AEG groups, and
 * subscribes to their events. A change to an answer reaches a handler, which updates Dauer,
 * RepraesentativesJahr or LangfristigeAuswirkungen. The handler then enables or disables the AEG
 * groups and matrix rows through SetAegsAvailability and raises this class's own event.
 * Calculation events from the groups push per-year sums into AegMatrix. The handlers read
 * Children[0] and Children[1] by position, so the constructor's order of Children.Add calls must
 * stay fixed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using YesNoUndefined = Lanvarex.Wfa.Modules.Finanzen.Util.YesNoUndefined;
using YesNoUnknownQuestion = Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.YesNoUnknownQuestion;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    /// <summary>
    /// Fragebogen zu den Laufenden Auswirkungen
    /// </summary>
    public class LaufendeAuswirkungen : ParentElement
    {
        /// <summary>
        /// Prüft, ob das Element aktiviert ist und gibt eine leere Zeichenfolge zurück, wenn nicht.
        /// Andernfalls wird die CheckConsistency-Methode der Basisklasse aufgerufen.
        /// </summary>
        /// <returns>Eine Zeichenfolge, die das Ergebnis der Konsistenzprüfung darstellt.</returns>
        public override String CheckConsistency()
        {
            // While the section is disabled, the base check is skipped and an empty string is
            // returned.
            if (!IsEnabled)
            {
                return "";
            }
            return base.CheckConsistency();
        }

        /// <summary>
        /// Ruft den Namen der Laufenden Auswirkungen ab.
        /// </summary>
        public override string Name
        {
            get
            {
                return Resources.LaufendeAuswirkungen;
            }
        }

        /// <summary>
        /// Raised by OnAegAuswahlChanged after a selection toggle has already been applied to the
        /// matching AEG group.
        /// </summary>
        public delegate void AegAuswahlChangedEventHandler(object sender, Lanvarex.Wfa.Modules.Finanzen.Events.AegAuswahlChangedEventArgs e);
        public event AegAuswahlChangedEventHandler AegAuswahlChangedEvent;

        /// <summary>
        /// Raised at the end of the duration handler and carries the current Dauer, which may be
        /// unchanged if the answer was not numeric.
        /// </summary>
        public delegate void AuswirkungsdauerChangedEventHandler(object sender, Lanvarex.Wfa.Modules.Finanzen.Events.AuswirkungsdauerChangedEventArgs e);
        public event AuswirkungsdauerChangedEventHandler AuswirkungsdauerChangedEvent;

        /// <summary>
        /// Its yes/no children have IDs of the form "Aeg" + AEG ID, which the handlers use to find
        /// them. SetAegAuswahlListeAvailability also reaches children 4 and 6 by index.
        /// </summary>
        public AegAuswahlListe AegAuswahlListe;

        /// <summary>
        /// Receives the per-year sums from the AEG calculation events. The handlers return early
        /// while it is null.
        /// </summary>
        public AegMatrix AegMatrix;

        /// <summary>
        /// Created last in the constructor. It gets year availability from SetAegsAvailability and
        /// is told to recompute investments after a duration change.
        /// </summary>
        public AegMatrix2 AegMatrix2;

        /// <summary>
        /// Kept as Children[1]. RepraesentativesJahrFrage_PropertyChanged reads it by that index
        /// rather than through this field.
        /// </summary>
        public YesNoUnknownQuestion RepraesentativesJahrFrage;

        /// <summary>
        /// Mirrors the answer of the long-term question. The setter raises PropertyChanged only on
        /// a real change and only when ReadyToRaiseModelPropertyChangedEvent is set.
        /// </summary>
        private YesNoUndefined _langfristigeAuswirkungen;
        /// <summary>
        /// Ruft ab oder legt fest,ob die laufenden Auswirkungen langfristig sind.
        /// </summary>
        public YesNoUndefined LangfristigeAuswirkungen
        {
            get { return _langfristigeAuswirkungen; }

            set
            {
                if (_langfristigeAuswirkungen != value)
                {
                    _langfristigeAuswirkungen = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => LangfristigeAuswirkungen);
                    }
                }
            }
        }

        /// <summary>
        /// LangfristigeAuswirkungenChangedEvent is raised on every Answer notification of the
        /// long-term question, even when the mirrored value did not change.
        /// </summary>
        public delegate void LangfristigeAuswirkungenChangedEventHandler(object sender, LangfristigeAuswirkungenChangedEventArgs e);
        public event LangfristigeAuswirkungenChangedEventHandler LangfristigeAuswirkungenChangedEvent;

        /// <summary>
        /// Yes leads to AutomatischAktivieren and No to NichtRepraesentativesJahr. NotDefined makes
        /// SetAegsAvailability leave the AEG groups untouched.
        /// </summary>
        protected YesNoUndefined repraesentativesJahr;
        /// <summary>
        /// Ruft ab oder legt fest, ob das aktuelle Jahr representativ ist.
        /// </summary>
        public YesNoUndefined RepraesentativesJahr
        {
            get { return repraesentativesJahr; }

            set
            {
                if (repraesentativesJahr != value)
                {
                    repraesentativesJahr = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => RepraesentativesJahr);
                    }
                }
            }
        }

        public delegate void RepraesentativesJahrChangedEventHandler(object sender, RepraesentativesJahrChangedEventArgs e);
        public event RepraesentativesJahrChangedEventHandler RepraesentativesJahrChangedEvent;

        /// <summary>
        /// Number of affected years. It stays 0 until a numeric duration answer arrives, and while
        /// it is 0 both availability methods do nothing.
        /// </summary>
        protected int dauer;
        /// <summary>
        /// Ruft ab oder legt fest, wie viele Jahre von den laufenden Auswirkungen betroffen sind.
        /// </summary>
        public int Dauer
        {
            get { return dauer; }
            set
            {
                if (dauer != value)
                {
                    dauer = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Dauer);
                    }
                }
            }
        }

        /// <summary>
        /// Das erste laufende Finanzjahr.
        /// </summary>
        public int LaufendesFinanzjahr;

        /// <summary>
        /// Die vom Finanzjahr abhängige Maximaldauer der Auswirkungen.
        /// </summary>
        public int MaximaleDauer;

        /// <summary>
        /// Kept as Children[0] and read by that index in its handler. Its answer list comes from
        /// GetMoeglicheDauern.
        /// </summary>
        public AuswirkungsdauerFrage AuswirkungsdauerFrage;

        /// <summary>
        /// Each group is also stored in Aegs. The first four groups also go into
        /// AegsMitAufwendungen and EoVT goes into AegsMitErtraegen. Investitionen and Sonstige go
        /// into neither list.
        /// </summary>
        public Personalaufwand Personalaufwand;
        public BetrieblicherSachaufwand BetrieblicherSachaufwand;
        public Werkleistungen Werkleistungen;
        public Transferaufwendungen Transferaufwand;
        public Investitionen Investitionen;
        public EoVT EoVT;
        public Sonstige Sonstige;

        /// <summary>
        /// The availability methods walk Aegs in insertion order: Personalaufwand first, Sonstige
        /// last.
        /// </summary>
        public List<AegBase> Aegs = new List<AegBase>();
        public List<AegBase> AegsMitAufwendungen = new List<AegBase>();
        public List<AegBase> AegsMitErtraegen = new List<AegBase>();

        /// <summary>
        /// The order of the Children.Add calls is part of the contract: the duration question must
        /// be index 0 and the representative-year question index 1. Both matrices receive this
        /// instance, and the section starts disabled.
        /// </summary>
        public LaufendeAuswirkungen(int laufendesFinanzjahr, int maximaleDauer, bool isProject)
        {
            ID = "LaufendeAuswirkungen";
            UserFriendlyName = "Laufende Auswirkungen";

            LaufendesFinanzjahr = laufendesFinanzjahr;
            MaximaleDauer = maximaleDauer;

            // The question takes GetMoeglicheDauern as a delegate, so the options follow
            // MaximaleDauer; for example, MaximaleDauer 3 yields "1", "2" and "3".
            AuswirkungsdauerFrage = new AuswirkungsdauerFrage(GetMoeglicheDauern) { ID = "Auswirkungsdauer", Query = Resources.Auswirkungsdauer_Dauer, HelpText = Hilfe.Help4 };
            AuswirkungsdauerFrage.PropertyChanged += AuswirkungsdauerFrage_PropertyChanged;
            Children.Add(AuswirkungsdauerFrage);

            RepraesentativesJahrFrage = new YesNoUnknownQuestion() { ID = "Repraesentatives_Jahr", Query = Resources.Auswirkungsdauer_Repraesentatives_Jahr, HelpText = Hilfe.Help5 };
            RepraesentativesJahrFrage.PropertyChanged += RepraesentativesJahrFrage_PropertyChanged;
            Children.Add(RepraesentativesJahrFrage);

            // This question is not kept in a field. LangfristigeAuswirkungenFrage_PropertyChanged
            // finds it again by the ID "Langfr_Ausw_Exist".
            LangfristigeAuswirkungenQuestion langfristigeAuswirkungenFrage = new LangfristigeAuswirkungenQuestion()
            {
                ID = "Langfr_Ausw_Exist",
                IsMandatory = true,
                Query = Resources.Groessenordnung_Langfristige_Auswirkungen,
                HelpText = Hilfe.Help3
            };
            langfristigeAuswirkungenFrage.PropertyChanged += LangfristigeAuswirkungenFrage_PropertyChanged;
            Children.Add(langfristigeAuswirkungenFrage);
         
            AegMatrix = new AegMatrix(laufendesFinanzjahr, this, false);
            Children.Add(AegMatrix);

            AegAuswahlListe = new AegAuswahlListe();
            // The list is observed through ModelPropertyChangedEvent rather than PropertyChanged;
            // each event identifies the changed yes/no question through e.Model.
            AegAuswahlListe.ModelPropertyChangedEvent += AegAuswahlListe_ModelPropertyChangedEvent;
            Children.Add(AegAuswahlListe);

            // The four cost groups and EoVT get a short code string as the last argument;
            // Investitionen and Sonstige are built without one.
            Personalaufwand = new Personalaufwand(LaufendesFinanzjahr, MaximaleDauer, isProject, "Per");
            Children.Add(Personalaufwand);
            Aegs.Add(Personalaufwand);
            AegsMitAufwendungen.Add(Personalaufwand);
            Personalaufwand.CalculationResultChangedEvent += Personalaufwand_CalculationResultChangedEvent;
            
            BetrieblicherSachaufwand = new BetrieblicherSachaufwand(LaufendesFinanzjahr, MaximaleDauer, isProject, "bSA");
            Children.Add(BetrieblicherSachaufwand);
            Aegs.Add(BetrieblicherSachaufwand);
            AegsMitAufwendungen.Add(BetrieblicherSachaufwand);
            BetrieblicherSachaufwand.CalculationResultChangedEvent += BetrieblicherSachaufwand_CalculationResultChangedEvent;
            
            Werkleistungen = new Werkleistungen(LaufendesFinanzjahr, MaximaleDauer, isProject, "Wkl");
            Children.Add(Werkleistungen);
            Aegs.Add(Werkleistungen);
            AegsMitAufwendungen.Add(Werkleistungen);
            Werkleistungen.CalculationResultChangedEvent += Werkleistungen_CalculationResultChangedEvent;
            
            Transferaufwand = new Transferaufwendungen(LaufendesFinanzjahr, MaximaleDauer, isProject, "Tfa");
            Children.Add(Transferaufwand);
            Aegs.Add(Transferaufwand);
            AegsMitAufwendungen.Add(Transferaufwand);
            Transferaufwand.CalculationResultChangedEvent += Transferaufwand_CalculationResultChangedEvent;
            
            // Investitionen reports a change in its item count as well as calculation results, and
            // each event has its own handler.
            Investitionen = new Investitionen(LaufendesFinanzjahr, MaximaleDauer, isProject);
            Children.Add(Investitionen);
            Aegs.Add(Investitionen);
            Investitionen.AegItemBaseCountChangedEvent += Investitionen_AegItemBaseCountChangedEvent;
            Investitionen.CalculationResultChangedEvent += Investitionen_CalculationResultChangedEvent;
            
            EoVT = new EoVT(LaufendesFinanzjahr, MaximaleDauer, isProject, "EoVT");
            Children.Add(EoVT);
            Aegs.Add(EoVT);
            AegsMitErtraegen.Add(EoVT);
            EoVT.CalculationResultChangedEvent += EoVT_CalculationResultChangedEvent;
            
            // Like Investitionen, Sonstige has a count handler and a calculation handler.
            Sonstige = new Sonstige(LaufendesFinanzjahr, MaximaleDauer, isProject);
            Children.Add(Sonstige);
            Aegs.Add(Sonstige);
            Sonstige.AegItemBaseCountChangedEvent += Sonstige_AegItemBaseCountChangedEvent;
            Sonstige.CalculationResultChangedEvent += Sonstige_CalculationResultChangedEvent;
            
            // Two free-text questions, each limited to 50000 characters and shown with 8 rows.
            Children.Add(new TextQuestionTextTop { ID = "Anmerkung", MaxLength = 50000, Query = Resources.Anmerkung, Rows = 8 });
            Children.Add(new TextQuestionTextTop { ID = "Erlaeuterung", MaxLength = 50000, Query = Resources.Erlaeuterung, Rows = 8 });

            AegMatrix2 = new AegMatrix2(laufendesFinanzjahr, this, false);
            Children.Add(AegMatrix2);

            // The section starts disabled, so CheckConsistency returns an empty string until it is
            // enabled. Users cannot add child elements to it.
            IsEnabled = false;
            UserMayAddChildIParentElements = false;
        }

        /// <summary>
        /// Forwards one year's amount: the sender's AegId, the year Number from e.Source and
        /// e.Amount. e.Source must be an AegJahrBase, because the as-cast gives null otherwise.
        /// </summary>
        private void BetrieblicherSachaufwand_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAegSum((sender as AegBase).AegId, (e.Source as AegJahrBase).Number, e.Amount);
        }

        /// <summary>
        /// Same single-year forwarding as the cost groups, used for the EoVT group.
        /// </summary>
        private void EoVT_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAegSum((sender as AegBase).AegId, (e.Source as AegJahrBase).Number, e.Amount);
        }

        /// <summary>
        /// Passes 0 as the year number and the item count as the value, so the matrix is updated
        /// with how many Investitionen items exist.
        /// </summary>
        private void Investitionen_AegItemBaseCountChangedEvent(object sender, AegItemBaseCountChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAegSum((sender as AegBase).AegId, 0, e.NumberOfAegItems);
        }

        /// <summary>
        /// An Investitionen result change recalculates every sum in the matrix rather than one
        /// year.
        /// </summary>
        private void Investitionen_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAllCalculatedSums();
        }

        /// <summary>
        /// Same single-year forwarding for Personalaufwand.
        /// </summary>
        private void Personalaufwand_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAegSum((sender as AegBase).AegId, (e.Source as AegJahrBase).Number, e.Amount);
        }

        /// <summary>
        /// Like the Investitionen count handler: year 0 and the number of Sonstige items.
        /// </summary>
        private void Sonstige_AegItemBaseCountChangedEvent(object sender, AegItemBaseCountChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAegSum((sender as AegBase).AegId, 0, e.NumberOfAegItems);
        }

        /// <summary>
        /// A Sonstige result change also recalculates all matrix sums.
        /// </summary>
        private void Sonstige_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAllCalculatedSums();
        }

        /// <summary>
        /// Same single-year forwarding for Transferaufwand.
        /// </summary>
        private void Transferaufwand_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAegSum((sender as AegBase).AegId, (e.Source as AegJahrBase).Number, e.Amount);
        }

        /// <summary>
        /// Same single-year forwarding for Werkleistungen.
        /// </summary>
        private void Werkleistungen_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            if (AegMatrix == null) return;

            AegMatrix.UpdateAegSum((sender as AegBase).AegId, (e.Source as AegJahrBase).Number, e.Amount);
        }
        /// <summary>
        /// Event Handler for Change of AEG selection
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void AegAuswahlListe_ModelPropertyChangedEvent(object sender, ModelPropertyChangedEventArgs e)
        {
            // Aeg mit ID aus YesNoQuestion ID herausfiltern "Aeg"+ID
            AegBase aeg = (AegBase)ChildIParentElements.First(item => item.ID == e.Model.ID.Substring(3));
            // The matching yes/no answer becomes the group's IsEnabled; for example, a question ID
            // "AegXyz" targets the child with ID "Xyz". Unlike the availability methods, the
            // section's own IsEnabled is not combined in here. First throws if no child matches.
            aeg.IsEnabled = ((YesNoQuestion)AegAuswahlListe.Children.First(item => item.ID == e.Model.ID)).Answer;
            // Year availability is reapplied at once with the current Dauer and
            // RepraesentativesJahr, so a newly enabled group shows the right year fields.
            aeg.SetJahrAvailability(Dauer, RepraesentativesJahr);

            OnAegAuswahlChanged(new AegAuswahlChangedEventArgs(aeg));
        }

        /// <summary>
        /// Event Handler for Change of Auswirkungsdauer
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        public virtual void AuswirkungsdauerFrage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Answer notifications matter; other property notifications from the question are
            // ignored.
            if (e.PropertyName == "Answer")
            {
                int n;
                // Read by position: this relies on the duration question being added first in the
                // constructor.
                AuswirkungsdauerFrage auswirkungsdauerFrage = (AuswirkungsdauerFrage)Children[0];
                // A non-numeric answer leaves Dauer unchanged, but availability, matrix sums and
                // the event below still run.
                if (int.TryParse(auswirkungsdauerFrage.Answer, out n))
                {
                    Dauer = Int32.Parse(auswirkungsdauerFrage.Answer);
                }

                // Order matters here: availability first, then the matrix sums for the now-enabled
                // years, then the event, then the AegMatrix2 investment recompute.
                SetAegsAvailability();

                AegMatrix.UpdateAllCalculatedSums();

                OnAuswirkungsdauerChanged(new AuswirkungsdauerChangedEventArgs(Dauer));
                // Called directly with Investitionen as the sender and null event arguments.
                AegMatrix2.Investitionen_CalculationResultChangedEvent(Investitionen, null);

            }
        }

        private void LangfristigeAuswirkungenFrage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged ist auch für Änderungen des Models. Diese müssen nicht interessieren

            if (e.PropertyName == "Answer")
            {
                // Looked up by ID because the question has no field; First throws if it is
                // missing.
                var langfristigeAuswirkungenFrage = (LangfristigeAuswirkungenQuestion)Children.First(item => item.ID == "Langfr_Ausw_Exist");
                // true maps to Yes and false to No; any other answer, such as no answer, maps to
                // NotDefined.
                if (langfristigeAuswirkungenFrage.Answer == true)
                {
                    LangfristigeAuswirkungen = YesNoUndefined.Yes;
                }
                else if (langfristigeAuswirkungenFrage.Answer == false)
                {
                    LangfristigeAuswirkungen = YesNoUndefined.No;
                }
                else
                {
                    LangfristigeAuswirkungen = YesNoUndefined.NotDefined;
                }
                // Raised after every Answer notification, whether or not LangfristigeAuswirkungen
                // changed.
                OnLangfristigeAuswirkungenChanged(new LangfristigeAuswirkungenChangedEventArgs(LangfristigeAuswirkungen));
            }
        }
        /// <summary>
        /// Raises the <see cref="E:AegAuswahlChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="AegAuswahlChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnAegAuswahlChanged(AegAuswahlChangedEventArgs e)
        {
            // With no subscribers the event is null and nothing is raised.
            if (AegAuswahlChangedEvent != null)
            {
                AegAuswahlChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:AuswirkungsdauerChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="AuswirkungsdauerChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnAuswirkungsdauerChanged(AuswirkungsdauerChangedEventArgs e)
        {
            // With no subscribers the event is null and nothing is raised.
            if (AuswirkungsdauerChangedEvent != null)
            {
                AuswirkungsdauerChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:LangfristigeAuswirkungenChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="LangfristigeAuswirkungenChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnLangfristigeAuswirkungenChanged(LangfristigeAuswirkungenChangedEventArgs e)
        {
            // With no subscribers the event is null and nothing is raised.
            if (LangfristigeAuswirkungenChangedEvent != null)
            {
                LangfristigeAuswirkungenChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:RepraesentativesJahrChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="RepraesentativesJahrChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnRepraesentativesJahrChanged(RepraesentativesJahrChangedEventArgs e)
        {
            // With no subscribers the event is null and nothing is raised.
            if (RepraesentativesJahrChangedEvent != null)
            {
                RepraesentativesJahrChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Event Handler for change of "Repräsentativ Jahr"
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        public virtual void RepraesentativesJahrFrage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Answer notifications from the representative-year question are handled.
            if (e.PropertyName == "Answer")
            {
                // Read by position: this relies on the representative-year question being added
                // second in the constructor.
                YesNoUnknownQuestion repraesentativesJahrQuestion = (YesNoUnknownQuestion)Children[1];

                if (repraesentativesJahrQuestion.Answer == true)
                {
                    RepraesentativesJahr = YesNoUndefined.Yes;
                    // The selection list is adjusted only for Yes or No. For NotDefined it stays
                    // as it was, and SetAegsAvailability below then does nothing either.
                    SetAegAuswahlListeAvailability();
                }
                else if (repraesentativesJahrQuestion.Answer == false)
                {
                    RepraesentativesJahr = YesNoUndefined.No;
                    SetAegAuswahlListeAvailability();
                }
                else
                {
                    RepraesentativesJahr = YesNoUndefined.NotDefined;
                }
                // Runs for every answer, after RepraesentativesJahr is set, so the AEG groups see
                // the new value.
                SetAegsAvailability();
                OnRepraesentativesJahrChanged(new RepraesentativesJahrChangedEventArgs(RepraesentativesJahr));
            }
        }

        /// <summary>
        /// Gets the moegliche dauern.
        /// </summary>
        /// <returns>An <see cref="ObservableCollection{String}"/>.</returns>
        protected virtual ObservableCollection<String> GetMoeglicheDauern()
        {
            // Builds the labels "1" to MaximaleDauer; with MaximaleDauer 0 the collection stays
            // empty.
            var moeglicheDauern = new ObservableCollection<String>();

            for (int i = 0; i < MaximaleDauer; i++)
            {
                moeglicheDauern.Add((i + 1).ToString());
            }

            return moeglicheDauern;
        }

        /// <summary>
        /// Setsthe AEGs availability.
        /// </summary>
        protected internal virtual void SetAegsAvailability()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
            // Both a positive duration and a defined representative year are needed; otherwise
            // nothing is changed.
            if (Dauer > 0)
            {
                if (RepraesentativesJahr != YesNoUndefined.NotDefined)
                {
                    if (RepraesentativesJahr == YesNoUndefined.Yes)
                    {
                        AutomatischAktivieren();
                    }
                    else
                    {
                        NichtRepraesentativesJahr();
                    }

                    // Skipped while AegMatrix2 is still null. Otherwise the field dauer and the
                    // current representative-year value are passed on.
                    if (AegMatrix2 != null)
                    {
                        AegMatrix2.SetYearsAvailability(dauer, RepraesentativesJahr);
                    }
                }
            }
        }

        /// <summary>
        /// Non-representative year: every group, Investitionen and Sonstige included, follows its
        /// selection question.
        /// </summary>
        private void NichtRepraesentativesJahr()
        {
            foreach (AegBase aeg in Aegs)
            {
                // A group is enabled only if its "Aeg" + ID question is answered yes and the
                // section itself is enabled. First throws if that question is missing.
                aeg.IsEnabled = ((YesNoQuestion)AegAuswahlListe.Children.First(item => item.ID == "Aeg" + aeg.ID)).Answer && IsEnabled;
                aeg.SetJahrAvailability(Dauer, RepraesentativesJahr); // Weitere (gesperrte) TextBoxen
                // Recalculates after availability is set, so disabled years do not keep stale
                // values.
                aeg.UpdateCalculations();
            }

            if (AegMatrix != null)
            {
                // Passes false, unlike AutomatischAktivieren, and also limits the matrix year rows
                // to dauer.
                AegMatrix.UpdateAegMatrixesAvailability(false);
                AegMatrix.SetYearRowAvailability(dauer);
            }
        }

        /// <summary>
        /// Representative year: Investitionen and Sonstige are forced off, and the other groups
        /// follow their selection questions.
        /// </summary>
        private void AutomatischAktivieren()
        {
            foreach (AegBase aeg in Aegs)
            {
                // The exact type is compared, so a subclass of Sonstige or Investitionen would
                // take the else branch.
                if (aeg.GetType() == typeof(Sonstige) || aeg.GetType() == typeof(Investitionen))
                {
                    aeg.IsEnabled = false;
                    aeg.SetJahrAvailability(Dauer, RepraesentativesJahr);
                    aeg.UpdateCalculations();
                }
                else
                {
                    // A group is enabled only if its selection question is answered yes and the
                    // section is enabled.
                    aeg.IsEnabled = ((YesNoQuestion)AegAuswahlListe.Children.First(item => item.ID == "Aeg" + aeg.ID)).Answer && IsEnabled;  
                    aeg.SetJahrAvailability(Dauer, RepraesentativesJahr); // Weitere (gesperrte) TextBoxen
                    aeg.UpdateCalculations();
                }
            }

            if (AegMatrix != null)
            {
                // Passes true; unlike the non-representative path, the year rows are not limited
                // to dauer here.
                AegMatrix.UpdateAegMatrixesAvailability(true);
            }
        }

        /// <summary>
        /// Setsthe AEG auswahl list availability.
        /// </summary>
        protected internal virtual void SetAegAuswahlListeAvailability()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
            // With Dauer 0, or RepraesentativesJahr NotDefined, the selection list is left
            // unchanged.
            if (Dauer > 0)
            {
                // Yes locks the selection questions at indexes 4 and 6, matching the groups that
                // AutomatischAktivieren forces off; No unlocks them. These indexes depend on the
                // child order inside AegAuswahlListe.
                if (RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    //Investitionen
                    AegAuswahlListe.Children[4].IsEnabled = false;
                    //Sonstiges
                    AegAuswahlListe.Children[6].IsEnabled = false;
                }
                else if (RepraesentativesJahr == YesNoUndefined.No)
                {
                    //Investitionen
                    AegAuswahlListe.Children[4].IsEnabled = true;
                    //Sonstiges
                    AegAuswahlListe.Children[6].IsEnabled = true;
                }
            }
        }
    }
}
