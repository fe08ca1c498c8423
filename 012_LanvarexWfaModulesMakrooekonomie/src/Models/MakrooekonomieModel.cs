/*
 * Holds the macroeconomic assessment module and drives which of its sections are enabled.
 * InitializeModel builds the section tree into Data.Children, and from then on two essentiality
 * criteria, Nachfrage and Angebot, control the sections. A change on either criterion switches its
 * own group of sections, then re-derives whether Arbeitsmarkt and StandortEffekte exist; the same
 * derivation runs when Arbeit reports its deeper-estimate decision. Changes in availability are
 * reported through OnModelComponentsAvailabilityChanged. The financial year from AllgemeineDaten
 * is copied into the year tables whenever its answer changes. The constructor creates nothing, so
 * every section field is null until InitializeModel runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Xml.Serialization;
using System.ComponentModel;
using Lanvarex.Wfa.Modules.Makrooekonomie.Events;
using Lanvarex.Wfa.Modules.Makrooekonomie.Util;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.Modules.Makrooekonomie.Rendering;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Xml;
using Lanvarex.Wfa.Modules.Makrooekonomie.Views;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models
{
    public class MakrooekonomieModel : WfaModuleModel, IWfaModuleRenderDocx
    {

        #region Fields

        /// <summary>
        /// Keyed by criterion ID. The handlers below index "Nachfrage" and "Angebot" directly, so
        /// both keys must be present before any event fires.
        /// </summary>
        public Dictionary<string, WesentlichkeitsKriterium> WesentlichkeitsKriterien;
        public AllgemeineDaten AllgemeineDaten;
        public Investitionen Investitionen;
        public Konsum Konsum;
        public Exporte Exporte;
        public GesamtwirtschaftlicheEffekte GesamtwirtschaftlicheEffekte;
        public Kapital Kapital;
        public Arbeit Arbeit;
        public Produktivitaetsfaktoren Produktivitaetsfaktoren;
        public Arbeitsmarkt Arbeitsmarkt;
        public StandortEffekte StandortEffekte;
        /// <summary>
        /// Mirrors whether Arbeitsmarkt and StandortEffekte are currently switched on by
        /// Arbeit_VertiefendeAbschaetzungChangedEvent. Both start as false.
        /// </summary>
        private bool arbeitsmarktExists;
        private bool standortEffekteExists;
        public SonstigeWesentlicheAuswirkungen Sonstiges;

        #endregion

         #region Public Properties

        public override string Name
        {
            get { return "Gesamtwirtschaft"; }
        }

        public override string TypeId
        {
            get { return "6000"; }
        }

        /// <summary>
        /// Setting the same value does nothing. Setting a different value always stores it, but the
        /// getter of the Arbeitsmarkt field is dereferenced, so a change before InitializeModel
        /// throws a NullReferenceException.
        /// </summary>
        public bool ArbeitsmarktExists
        {
            get { return arbeitsmarktExists; }
            set
            {
                if (arbeitsmarktExists != value)
                {
                    arbeitsmarktExists = value;

                    // The property change is announced only when the Arbeitsmarkt section's own
                    // ready flag is set. Otherwise the new value is stored silently.
                    if (Arbeitsmarkt.ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => ArbeitsmarktExists);
                }
            }
        }

        /// <summary>
        /// Same pattern as ArbeitsmarktExists, gated on the StandortEffekte section's ready flag.
        /// </summary>
        public bool StandortEffekteExists
        {
            get { return standortEffekteExists; }
            set
            {
                if (standortEffekteExists != value)
                {
                    standortEffekteExists = value;

                    if (StandortEffekte.ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => StandortEffekteExists);
                }
            }
        }

        /// <summary>
        /// Prüft, ob Gesamtwirtschaftliche Effekte vorliegt oder nicht.
        /// </summary>
        public bool IsEmptyGesamtwirtschaftlicheEffekte
        {
            get
            {
                // Any one non-empty answer among the five public/private Ausmass tables of
                // Investitionen, Konsum and Exporte makes the result false.
                if (!Investitionen.AusmassOeffentlich.Answer.IsEmpty ||
                    !Investitionen.AusmassPrivat.Answer.IsEmpty ||
                    !Konsum.AusmassOeffentlich.Answer.IsEmpty ||
                    !Konsum.AusmassPrivat.Answer.IsEmpty ||
                    !Exporte.Ausmass.Answer.IsEmpty)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// A fixed count of 5, independent of the data entered.
        /// </summary>
        public int AusmassJahreCount
        {
            get { return 5; }
        }

        /// <summary>
        /// True only when no criterion counts and Sonstiges is empty. For example, if Nachfrage is
        /// not wesentlich and Angebot is marked "keine wesentlichen Auswirkungen" with an empty
        /// decision text, neither counts; the result then depends on Sonstiges alone.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Prüfen, ob alle nicht wesentlich
                var empty = true;
                foreach (var key in WesentlichkeitsKriterien.Keys)
                {
                    var w = WesentlichkeitsKriterien[key];

                    // A criterion counts if it is wesentlich, or if it is marked as having no
                    // essential effects and a non-empty reason text is given.
                    if (w.IsWesentlich ||
                        (w.IsKeineWesentlichenAuswirkungen && !string.IsNullOrEmpty(w.EntscheidungText)))
                    {
                        empty = false;
                        break;
                    }
                }

                // Wenn Wesentliche Kriterien bereits gegeben, dann brauchen wir nicht weiterprüfen
                if (empty)
                {
                    // Only reached when no criterion counted, so Sonstiges is never read once one
                    // criterion has made the model non-empty.
                    if (!Sonstiges.IsEmpty)
                    {
                        empty = false;
                    }
                }
                return empty;
            }
        }

        #endregion

        #region Constructor
               
        public MakrooekonomieModel()
        {
        }

        /// <summary>
        /// Answers exactly one request string, "Arbeitsmarkt_IsEmpty", compared with ordinal
        /// case-sensitive equality. Any other string, including null, returns null.
        /// </summary>
        public override object GetInformation(string requestString)
        {
            object retValue = null;
            if (requestString == "Arbeitsmarkt_IsEmpty")
            {
                retValue = Arbeitsmarkt.IsEmpty;
            }
            return retValue;
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        /// Needs InitializeModel to have run, because AllgemeineDaten is null before that.
        /// short.Parse throws on a missing value, on non-numeric text, or on a year outside
        /// -32768..32767.
        /// </summary>
        public override void InitializeBaseData(IParentElement baseData)
        {
            AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
            AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
            AllgemeineDaten.LaufendesFinanzjahr = short.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
        }

        public override void InitializeModel(object initializationData)
        {
            base.InitializeModel(initializationData);

            // Must be created before the first AddWesentlichkeitsKriterium call, which adds to it.
            WesentlichkeitsKriterien = new Dictionary<string, WesentlichkeitsKriterium>();
            AllgemeineDaten = new AllgemeineDaten(this as WfaModuleModel);
            AllgemeineDaten.ReadyToRaiseModelPropertyChangedEvent = true;
            // Hooks year changes so that later edits to Laufendes_Finanzjahr reach the year tables
            // through SetLaufendesJahr.
            AllgemeineDaten.ModelPropertyChangedEvent += new Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.ModelBase.ModelPropertyChangedEventHandler(AllgemeineDaten_ModelPropertyChangedEvent);
            // The order of the Data.Children.Add calls is the order of the tree: AllgemeineDaten,
            // the Nachfrage criterion and its four sections, the Angebot criterion and its three
            // sections, then Arbeitsmarkt, StandortEffekte, Sonstiges and Vorblatt.
            Data.Children.Add(AllgemeineDaten);
                                    
            AddWesentlichkeitsKriterium("Nachfrage", Properties.Resources.Nachfrage, Properties.Resources.NachfrageEntscheidung,
                     Properties.Resources.NachfrageEntscheidungInfo, GetOptionInfoNachfrage);

            // These three sections receive the year once, at construction. Later changes only
            // arrive through SetLaufendesJahr.
            Investitionen = new Investitionen(AllgemeineDaten.LaufendesFinanzjahr);
            Data.Children.Add(Investitionen);
            Konsum = new Konsum(AllgemeineDaten.LaufendesFinanzjahr);
            Data.Children.Add(Konsum);
            Exporte = new Exporte(AllgemeineDaten.LaufendesFinanzjahr);
            Data.Children.Add(Exporte);
            GesamtwirtschaftlicheEffekte = new GesamtwirtschaftlicheEffekte(this);
            Data.Children.Add(GesamtwirtschaftlicheEffekte);

            AddWesentlichkeitsKriterium("Angebot", Properties.Resources.Angebot, Properties.Resources.AngebotEntscheidung,
                    Properties.Resources.AngebotEntscheidungInfo, GetOptionInfoAngebot);

            Kapital = new Kapital();
            Data.Children.Add(Kapital);
            Arbeit = new Arbeit();
            // The handler reads both the "Nachfrage" and "Angebot" entries, and both criteria have
            // already been added above. The same method also serves criterion changes.
            Arbeit.VertiefendeAbschaetzungChangedEvent += new Arbeit.VertiefendeAbschaetzungChangedEventHandler(Arbeit_VertiefendeAbschaetzungChangedEvent);
            Data.Children.Add(Arbeit);
            Produktivitaetsfaktoren = new Produktivitaetsfaktoren();
            Data.Children.Add(Produktivitaetsfaktoren);
            Arbeitsmarkt = new Arbeitsmarkt(this);
            Data.Children.Add(Arbeitsmarkt);
            StandortEffekte = new StandortEffekte();
            Data.Children.Add(StandortEffekte);

            //Sonstiges
            Sonstiges = new SonstigeWesentlicheAuswirkungen();
            // Overwrites the help text after construction. GetQuestion must find the ID
            // "Sonstige_Auswirkungen_Txt" in SonstigeWesentlicheAuswirkungen.
            Sonstiges.GetQuestion("Sonstige_Auswirkungen_Txt").HelpText = Properties.Resources.Sonstige_Auswirkungen_Txt_HelpText;
            Data.Children.Add(Sonstiges);
          
            // Vorblatt is added last and kept in no field, so this class only reaches it through
            // Data.Children.
            Data.Children.Add(new Vorblatt(this as WfaModuleModel));
        }

        void AllgemeineDaten_ModelPropertyChangedEvent(object sender, ModelPropertyChangedEventArgs e)
        {
            // Reacts only to an Answer change on the question with ID Laufendes_Finanzjahr. Other
            // questions in AllgemeineDaten are ignored.
            if (e.PropertyName.Equals("Answer"))
            {
                if (e.Model.ID.Equals("Laufendes_Finanzjahr"))
                {
                    SetLaufendesJahr(AllgemeineDaten.LaufendesFinanzjahr);
                }
            }
        }

        void wesentlicheitsKriterium_AuswirkungenExistsChangedEvent(object sender, Lanvarex.Wfa.WfaModuleBase.Events.EssentialCriterionChangedEventArgs e)
        {
            // Changes of any other option type are dropped entirely, and no availability event is
            // raised for them.
            if (e.OptionType == WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen)
            {
                // Auf Nachfrage gesetzt
                if (e.ID == "Nachfrage")
                {
                    // All four demand-side sections follow e.Exists together.
                    Investitionen.IsEnabled = e.Exists;
                    Konsum.IsEnabled = e.Exists;
                    Exporte.IsEnabled = e.Exists;
                    GesamtwirtschaftlicheEffekte.IsEnabled = e.Exists;

                    // The handler does not read its arguments. It re-reads both criteria from the
                    // dictionary, so this call just re-derives Arbeitsmarkt and StandortEffekte
                    // after the change.
                    Arbeit_VertiefendeAbschaetzungChangedEvent(this,
                        new VertiefendeAbschaetzungChangedEventArgs(e.Exists, null));
                }
                // Auf Angebot gesetzt
                else if (e.ID == "Angebot")
                {
                    Kapital.IsEnabled = e.Exists;
                    Arbeit.IsEnabled = e.Exists;
                    Produktivitaetsfaktoren.IsEnabled = e.Exists;

                    Arbeit_VertiefendeAbschaetzungChangedEvent(this,
                        new VertiefendeAbschaetzungChangedEventArgs(null, e.Exists));
                }

                // Raised for every WesentlicheAuswirkungen change, carrying the original arguments
                // and the criterion looked up by e.ID. The lookup throws KeyNotFoundException for
                // an ID not in the dictionary.
                OnModelComponentsAvailabilityChanged(
                    new ModelComponentsAvailabilityChangedEventArgs(e, WesentlichkeitsKriterien[e.ID]));

            }
        }

        /// <summary>
        /// Derives the two dependent sections from current state. Arbeitsmarkt exists when
        /// Nachfrage is wesentlich, or when Angebot is wesentlich and AR_Entscheidung is answered
        /// true. StandortEffekte exists when either criterion is wesentlich. For example, with
        /// Angebot wesentlich, AR_Entscheidung answered No and Nachfrage not wesentlich,
        /// Arbeitsmarkt is off and StandortEffekte is on.
        /// </summary>
        void Arbeit_VertiefendeAbschaetzungChangedEvent(object sender, VertiefendeAbschaetzungChangedEventArgs e)
        {
            bool raise = false;

            bool nachfrage = WesentlichkeitsKriterien["Nachfrage"].IsWesentlich;
            // Only an AR_Entscheidung answer equal to true counts. Any other answer leaves angebot
            // false for the Arbeitsmarkt decision.
            bool angebot = WesentlichkeitsKriterien["Angebot"].IsWesentlich && ((YesNoUnknownQuestion)Arbeit.Children.FirstOrDefault(item => item.ID == "AR_Entscheidung")).Answer == true;
              
            //Arbeitsmarkt
            if ((nachfrage || angebot) && !ArbeitsmarktExists)
            {
                Arbeitsmarkt.IsEnabled = true;
                ArbeitsmarktExists = true;
                raise = true;
            }
            else if (!nachfrage && !angebot && ArbeitsmarktExists)
            {
                Arbeitsmarkt.IsEnabled = false;
                ArbeitsmarktExists = false;
                raise = true;
            }

            // Re-read without the AR_Entscheidung condition, because StandortEffekte depends on
            // the criteria alone.
            angebot = WesentlichkeitsKriterien["Angebot"].IsWesentlich;
            nachfrage = WesentlichkeitsKriterien["Nachfrage"].IsWesentlich;

            // Standorteffekte
            if ((angebot || nachfrage) && !StandortEffekteExists)
            {
                StandortEffekte.IsEnabled = true;
                StandortEffekteExists = true;
                raise = true;
            }
            else if (!angebot && !nachfrage && StandortEffekteExists)
            {
                StandortEffekte.IsEnabled = false;
                StandortEffekteExists = false;
                raise = true;
            }


            // One combined event carries both current flags, even when only one of them changed.
            if (raise)
            {
                OnModelComponentsAvailabilityChanged(
                    new ModelComponentsAvailabilityChangedEventArgs(
                        new VertiefendeAbschaetzungChangedEventArgs(ArbeitsmarktExists, StandortEffekteExists), null));
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a duplicate id before the element is added
        /// to Data.Children, so a failed call leaves the tree unchanged. New criteria start enabled
        /// and are wired to the criterion-change handler.
        /// </summary>
        private void AddWesentlichkeitsKriterium(string id, string name, string query, string remark, Func<ObservableCollection<string>> optionsRemark)
        {
            WesentlichkeitsKriterium element = new WesentlichkeitsKriterium(id, name, query, remark, optionsRemark);
            element.IsEnabled = true;
            element.EssentialCriterionChangedEvent += wesentlicheitsKriterium_AuswirkungenExistsChangedEvent;
            WesentlichkeitsKriterien.Add(id, element);
            Data.Children.Add(element);
        }

        protected ObservableCollection<string> GetOptionInfoAngebot()
        {
             // Three entries, where the first two are null, so only the third position carries an
             // info text. A new list is built on each call.
             return new ObservableCollection<string> {
                            null,
                            null,
                            Properties.Resources.AngebotEntscheidungOptionsInfo  };
                        
        }

        protected ObservableCollection<string> GetOptionInfoNachfrage()
        {
             return new ObservableCollection<string> {
                            null,
                            null,
                            Properties.Resources.NachfrageEntscheidungOptionsInfo  };
        }

        /// <summary>
        /// Writes the year into Jahr0 of the seven year tables in Investitionen, Konsum, Exporte,
        /// GesamtwirtschaftlicheEffekte and Arbeitsmarkt. Any section not listed here is not
        /// touched.
        /// </summary>
        public void SetLaufendesJahr(short jahr)
        {
            Investitionen.AusmassOeffentlich.Answer.Jahr0 = jahr;
            Investitionen.AusmassPrivat.Answer.Jahr0 = jahr;
            Konsum.AusmassOeffentlich.Answer.Jahr0 = jahr;
            Konsum.AusmassPrivat.Answer.Jahr0 = jahr;
            Exporte.Ausmass.Answer.Jahr0 = jahr;
            GesamtwirtschaftlicheEffekte.Ausmass.Answer.Jahr0 = jahr;
            Arbeitsmarkt.AuswirkungenBeschaeftigung.Answer.Jahr0 = jahr;
        }

        #endregion


        #region RenderDocx (Format support)


        /// <summary>
        /// Delegates all Word output for the given category to RenderMakrooekonomieModel, passing
        /// this model.
        /// </summary>
        public List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category)
        {
            return RenderMakrooekonomieModel.GetDocumentParts(Category, this);
        }

        #endregion
    }
}
