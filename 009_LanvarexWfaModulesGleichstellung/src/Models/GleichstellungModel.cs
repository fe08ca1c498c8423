/*
 * Builds and maintains the module's data tree and reacts to answer changes. InitializeModel fills
 * the inherited Data.Children in a fixed order: general data, then six criteria (each followed by
 * the sections it governs), then a section for other impacts and finally a cover sheet. Every
 * criterion's change event goes to one handler, which enables or disables that criterion's
 * sections and raises an availability notification. HandleBaseDataChanged stores three nullable
 * flags from base-data answers, recomputes each criterion's enabled state and raises the same
 * notification. InitializeModel must run before InitializeBaseData, because the fields stay null
 * until then.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Events;
using Lanvarex.Wfa.Modules.Gleichstellung.Rendering;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using DocumentFormat.OpenXml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models
{
    public class GleichstellungModel : WfaModuleModel, IWfaModuleRenderDocx
    {
        /// <summary>
        /// These fields are null until InitializeModel assigns them. Each section object is also
        /// added to Data.Children, so the field and the tree entry are the same instance.
        /// </summary>
        public AllgemeineDaten AllgemeineDaten;
        /// <summary>
        /// Keyed by criterion ID, such as "WES_Gesundheit". InitializeModel registers six entries,
        /// and both the change handler and HandleBaseDataChanged look criteria up here by ID.
        /// </summary>
        public Dictionary<string, WesentlichkeitsKriterium> WesentlichkeitsKriterien;
        public NatuerlichePersonen NatuerlichePersonen;
        public JuristischePersonen JuristischePersonen;
        public Erwerbstaetigkeit Erwerbstaetigkeit;
        public Bildung Bildung;
        public Einkommen Einkommen;
        public Arbeit Arbeit;
        public Steuer Steuer;
        public Prozesse Prozesse;
        public Gesundheit Gesundheit;
        /// <summary>
        /// Unlike the other sections, it is created without setting Model, and its help text and
        /// remark are filled in after construction.
        /// </summary>
        public SonstigeWesentlicheAuswirkungen Sonstiges;


        /// <summary>
        /// Leaves every field null; all setup happens in InitializeModel.
        /// </summary>
        public GleichstellungModel()
        {
        }

        public override string Name
        {
            get { return "Gleichstellung"; }
        }

        public override string TypeId
        {
            get { return "4000"; }
        }

        /// <summary>
        /// Writes into AllgemeineDaten, so InitializeModel must have created it first. short.Parse
        /// throws FormatException for empty or non-numeric text and OverflowException for values
        /// outside -32768 to 32767.
        /// </summary>
        public override void InitializeBaseData(IParentElement baseData)
        {
            AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
            AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
            AllgemeineDaten.LaufendesFinanzjahr = short.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
        }

        #region IWfaModuleRenderDocx

        /// <summary>
        /// Hands this model to RenderGleichstellungModel so the renderer reads the fields directly;
        /// the category is passed through unchanged.
        /// </summary>
        public List<OpenXmlElement>[] GetDocumentParts(DataStructures.RenderDocxCategory Category)
        {
            return RenderGleichstellungModel.GetDocumentParts(Category, this);
        }

        #endregion IWfaModuleRenderDocx

        /// <summary>
        /// Set only in HandleBaseDataChanged, from the "Abschaetzung_ModulFinanz" answer. It stays
        /// null until that key appears in a payload, and null counts as false when the availability
        /// event is built.
        /// </summary>
        public bool? BaseModuleQuestionFinanz { get; internal set; }

        /// <summary>
        /// Set from the "Abschaetzung_ModulGleichstellung2" answer, but forced to false whenever
        /// the natural-persons answer is not "True".
        /// </summary>
        public bool? BaseModuleQuestionLeistungVerteilung { get; internal set; }

        /// <summary>
        /// Set from "Abschaetzung_Arbeitnehmer" under the same natural-persons condition. Once any
        /// of the four base keys has been seen, it holds true or false, never null.
        /// </summary>
        public bool? BaseModuleQuestionArbeitnehmer { get; internal set; }

        public ResourceManager ResourceManager { get { return Properties.Resources.ResourceManager; } }

        /// <summary>
        /// True only when no criterion carries content and Sonstiges reports empty. A criterion
        /// counts if it is marked material, or if it is marked as having no material impacts and
        /// has decision text. Because &amp;&amp; binds tighter than ||, the text is required only
        /// in the second case. With an empty dictionary, the result depends on Sonstiges alone.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                bool isEmpty = true;
                foreach (string id in WesentlichkeitsKriterien.Keys)
                {
                    var kriterium = WesentlichkeitsKriterien[id];
                    if (kriterium.IsWesentlich || kriterium.IsKeineWesentlichenAuswirkungen && !string.IsNullOrEmpty(kriterium.EntscheidungText))
                    {
                        isEmpty = false;
                        // One match is enough, so the loop stops early. The Sonstiges check
                        // afterwards can only confirm false.
                        break;
                    }
                }
                if (!Sonstiges.IsEmpty)
                {
                    isEmpty = false;
                }
                return isEmpty;
            }
        }

        #region IModel

        /// <summary>
        /// Data.Children keeps insertion order, so the order of the calls below is the order of the
        /// tree. The dictionary must exist before the first AddWesentlichkeitsKriterium call, which
        /// writes into it.
        /// </summary>
        public override void InitializeModel(object initializationData)
        {
            base.InitializeModel(initializationData);
            WesentlichkeitsKriterien = new Dictionary<string, WesentlichkeitsKriterium>();

            AllgemeineDaten = new AllgemeineDaten(this);
            Data.Children.Add(AllgemeineDaten);

            // Each criterion is added directly before the sections it governs. The two enum
            // arguments name the base questions it depends on; None as the second argument means
            // it depends on only one.
            AddWesentlichkeitsKriterium("WES_DirekteLeistungen", Properties.Resources.DirekteLeistungen, Properties.Resources.DirekteLeistungenEntscheidung, Properties.Resources.DirekteLeistungenEntscheidungInfo, GetOptionInfoDirekteLeistungen, EnumBaseModuleQuestion.Finanzen, EnumBaseModuleQuestion.None);
            NatuerlichePersonen = new NatuerlichePersonen() { Model = this };
            Data.Children.Add(NatuerlichePersonen);
            JuristischePersonen = new JuristischePersonen() { Model = this };
            Data.Children.Add(JuristischePersonen);

            AddWesentlichkeitsKriterium("WES_BildungErwerbEinkommen", Properties.Resources.BildungErwerbEinkommen, Properties.Resources.BildungErwerbEinkommenEntscheidung, Properties.Resources.BildungErwerbEinkommenEntscheidungInfo, GetOptionInfoBildungErwerbEinkommen, EnumBaseModuleQuestion.Arbeitnehmer, EnumBaseModuleQuestion.LeistungVerteilung);
            Erwerbstaetigkeit = new Erwerbstaetigkeit() { Model = this };
            Data.Children.Add(Erwerbstaetigkeit);
            Bildung = new Bildung() { Model = this };
            Data.Children.Add(Bildung);
            Einkommen = new Einkommen() { Model = this };
            Data.Children.Add(Einkommen);

            AddWesentlichkeitsKriterium("WES_UnbezahlteArbeit", Properties.Resources.UnbezahlteArbeit, Properties.Resources.UnbezahlteArbeitEntscheidung, Properties.Resources.UnbezahlteArbeitEntscheidungInfo, GetOptionInfoUnbezahlteArbeit, EnumBaseModuleQuestion.LeistungVerteilung, EnumBaseModuleQuestion.None);
            Arbeit = new Arbeit() { Model = this };
            Data.Children.Add(Arbeit);

            AddWesentlichkeitsKriterium("WES_OeffentlicheEinnahmen", Properties.Resources.OeffentlicheEinnahmen, Properties.Resources.OeffentlicheEinnahmenEntscheidung, Properties.Resources.OeffentlicheEinnahmenEntscheidungInfo, GetOptionInfoOeffentlicheEinnahmen, EnumBaseModuleQuestion.Finanzen, EnumBaseModuleQuestion.None);
            Steuer = new Steuer() { Model = this };
            Data.Children.Add(Steuer);

            AddWesentlichkeitsKriterium("WES_Entscheidungsprozesse", Properties.Resources.Entscheidungsprozesse, Properties.Resources.EntscheidungsprozesseEntscheidung, Properties.Resources.EntscheidungsprozesseEntscheidungInfo, GetOptionInfoEntscheidungsprozesse, EnumBaseModuleQuestion.LeistungVerteilung, EnumBaseModuleQuestion.None);
            Prozesse = new Prozesse() { Model = this };
            Data.Children.Add(Prozesse);

            AddWesentlichkeitsKriterium("WES_Gesundheit", Properties.Resources.Gesundheit, Properties.Resources.GesundheitEntscheidung, Properties.Resources.GesundheitEntscheidungInfo, GetOptionInfoGesundheit, EnumBaseModuleQuestion.LeistungVerteilung, EnumBaseModuleQuestion.None);
            Gesundheit = new Gesundheit() { Model = this };
            Data.Children.Add(Gesundheit);

            Sonstiges = new SonstigeWesentlicheAuswirkungen();
            // The cast throws InvalidCastException if a child with this ID exists but is not a
            // TextQuestion. If no child has the ID, the help text and remark are simply left
            // unset.
            var sonstigesTextQuestion = (TextQuestion)Sonstiges.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Txt");
            if (sonstigesTextQuestion != null)
            {
                sonstigesTextQuestion.HelpText = Properties.Resources.Sonstige_Auswirkungen_Tab_HelpText;
                sonstigesTextQuestion.Remark = Properties.Resources.Sonstige_Auswirkungen_Txt_Remark;
            }

            Data.Children.Add(Sonstiges);

            // Added last, and given the whole model rather than a single section.
            Data.Children.Add(new Vorblatt(this));
        }
        #region Events

        /// <summary>
        /// Does nothing unless the tree already holds an AllgemeineDaten child, which happens only
        /// after InitializeModel. The type comparison is exact, so subclasses do not count.
        /// </summary>
        public override void HandleBaseDataChanged(IBaseDataChangedEventPayload payload)
        {
            var parentModul = Data.ChildIParentElements.FirstOrDefault(item => item.GetType() == typeof(AllgemeineDaten));
            if (parentModul != null)
            {
                bool containsBaseModuleQuestionFinanz = false;
                bool containsBaseModuleQuestionNatuerlichPersonen = false;
                bool containsBaseModuleQuestionArbeitnehmer = false;
                bool containsBaseModuleQuestionLeistungVerteilung = false;

                // Each of the four cases sets containsBaseModuleQuestionFinanz, so a payload
                // carrying any one of these keys triggers the update below. The other three locals
                // hold the answer value, not whether the key was present.
                foreach (var item in payload.BaseDataAnswers)
                {
                    switch (item.Key)
                    {
                        case "Abschaetzung_ModulFinanz":
                            BaseModuleQuestionFinanz = item.Value.Text == "True";
                            containsBaseModuleQuestionFinanz = true;
                            break;

                        case "Abschaetzung_NatuerlichePersonen":
                            // An answer is true only for the exact text "True"; the comparison is
                            // case-sensitive, so "true" counts as false.
                            containsBaseModuleQuestionNatuerlichPersonen = item.Value.Text == "True";
                            containsBaseModuleQuestionFinanz = true;
                            break;

                        case "Abschaetzung_Arbeitnehmer":
                            containsBaseModuleQuestionArbeitnehmer = item.Value.Text == "True";
                            containsBaseModuleQuestionFinanz = true;
                            break;

                        case "Abschaetzung_ModulGleichstellung2":
                            containsBaseModuleQuestionLeistungVerteilung = item.Value.Text == "True";
                            containsBaseModuleQuestionFinanz = true;
                            break;
                    }
                }

                if (containsBaseModuleQuestionFinanz)
                {
                    // If the natural-persons answer is missing or not "True", both dependent flags
                    // become false regardless of their own answers. For example, Arbeitnehmer
                    // "True" with NatuerlichePersonen "False" yields false.
                    if (!containsBaseModuleQuestionNatuerlichPersonen)
                    {
                        BaseModuleQuestionArbeitnehmer = false;
                        BaseModuleQuestionLeistungVerteilung = false;
                    }
                    else
                    {
                        BaseModuleQuestionArbeitnehmer = containsBaseModuleQuestionArbeitnehmer;
                        BaseModuleQuestionLeistungVerteilung = containsBaseModuleQuestionLeistungVerteilung;
                    }

                    // Must follow the flag assignments above, because ModelHelper decides each
                    // criterion's enabled state from this model's current flags.
                    foreach (string id in WesentlichkeitsKriterien.Keys)
                    {
                        WesentlichkeitsKriterien[id].IsEnabled = ModelHelper.IsEnabledWesentlichkeitskriterium(this, id);
                    }

                    // X.HasValue && (X ?? true) is true only when X is true. Worked cases: null
                    // gives false, false gives false, true gives true.
                    OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(new MainStructureChangedEventArgs(BaseModuleQuestionFinanz.HasValue && (BaseModuleQuestionFinanz ?? true), BaseModuleQuestionArbeitnehmer.HasValue && (BaseModuleQuestionArbeitnehmer ?? true), BaseModuleQuestionLeistungVerteilung.HasValue && (BaseModuleQuestionLeistungVerteilung ?? true)), this));
                }
            }
        }

        #endregion Events

        #endregion IModel

        #region Wesentlichkeitskriterium

        /// <summary>
        /// The int values 0 to 3 follow declaration order and are what BaseQuestions stores, so
        /// reordering members changes the meaning of stored numbers. Only the second argument of
        /// AddWesentlichkeitsKriterium is checked against None.
        /// </summary>
        public enum EnumBaseModuleQuestion
        {
            Finanzen,
            Arbeitnehmer,
            LeistungVerteilung,
            None
        }

        /// <summary>
        /// Reacts only to the material-impacts option type; other option types change nothing and
        /// raise no event. e.Exists becomes the IsEnabled state of every section under that
        /// criterion; for example, "WES_BildungErwerbEinkommen" switches three sections together.
        /// </summary>
        private void wesentlicheitsKriterium_AuswirkungenExistsChangedEvent(object sender, Lanvarex.Wfa.WfaModuleBase.Events.EssentialCriterionChangedEventArgs e)
        {
            if (e.OptionType == WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen)
            {
                if (e.ID == "WES_DirekteLeistungen")
                {
                    NatuerlichePersonen.IsEnabled = e.Exists;
                    JuristischePersonen.IsEnabled = e.Exists;
                }
                else if (e.ID == "WES_BildungErwerbEinkommen")
                {
                    Erwerbstaetigkeit.IsEnabled = e.Exists;
                    Bildung.IsEnabled = e.Exists;
                    Einkommen.IsEnabled = e.Exists;
                }
                else if (e.ID == "WES_UnbezahlteArbeit")
                {
                    Arbeit.IsEnabled = e.Exists;
                }
                else if (e.ID == "WES_OeffentlicheEinnahmen")
                {
                    Steuer.IsEnabled = e.Exists;
                }
                else if (e.ID == "WES_Entscheidungsprozesse")
                {
                    Prozesse.IsEnabled = e.Exists;
                }
                else if (e.ID == "WES_Gesundheit")
                {
                    Gesundheit.IsEnabled = e.Exists;
                }

                // Raised for any ID of this option type, even one with no matching branch above.
                // The lookup throws KeyNotFoundException if e.ID was never registered.
                OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, WesentlichkeitsKriterien[e.ID]));
            }
        }

        /// <summary>
        /// Registers a criterion in three places: its base-question list, the dictionary used for
        /// lookups, and Data.Children for tree order. Dictionary.Add throws ArgumentException on a
        /// duplicate ID. The option-info method is passed as a delegate, not as its result.
        /// </summary>
        private void AddWesentlichkeitsKriterium(string id, string name, string query, string remark, Func<ObservableCollection<string>> optionsRemark, EnumBaseModuleQuestion baseQuestion1, EnumBaseModuleQuestion baseQuestion2)
        {
            var wesentlicheitsKriterium = new WesentlichkeitsKriterium(id, name, query, remark, optionsRemark);
            wesentlicheitsKriterium.BaseQuestions.Add((int)baseQuestion1);
            if (baseQuestion2 != EnumBaseModuleQuestion.None) wesentlicheitsKriterium.BaseQuestions.Add((int)baseQuestion2);
            // Without this subscription, choosing the material-impacts option would not enable
            // this criterion's sections.
            wesentlicheitsKriterium.EssentialCriterionChangedEvent += wesentlicheitsKriterium_AuswirkungenExistsChangedEvent;
            WesentlichkeitsKriterien.Add(id, wesentlicheitsKriterium);
            Data.Children.Add(wesentlicheitsKriterium);
        }

        protected ObservableCollection<string> GetOptionInfoDirekteLeistungen()
        {
            return GetOptionInfo(Properties.Resources.DirekteLeistungenEntscheidungOptionsInfo);
        }

        protected ObservableCollection<string> GetOptionInfoBildungErwerbEinkommen()
        {
            return GetOptionInfo(Properties.Resources.BildungErwerbEinkommenEntscheidungOptionsInfo);
        }

        protected ObservableCollection<string> GetOptionInfoUnbezahlteArbeit()
        {
            return GetOptionInfo(Properties.Resources.UnbezahlteArbeitEntscheidungOptionsInfo);
        }

        protected ObservableCollection<string> GetOptionInfoOeffentlicheEinnahmen()
        {
            return GetOptionInfo(Properties.Resources.OeffentlicheEinnahmenEntscheidungOptionsInfo);
        }

        protected ObservableCollection<string> GetOptionInfoEntscheidungsprozesse()
        {
            return GetOptionInfo(Properties.Resources.EntscheidungsprozesseEntscheidungOptionsInfo);
        }

        protected ObservableCollection<string> GetOptionInfoGesundheit()
        {
            return GetOptionInfo(Properties.Resources.GesundheitEntscheidungOptionsInfo);
        }

        /// <summary>
        /// Splits the resource text at '~' into one entry per option. A non-empty piece that does
        /// not already contain the WPF presentation namespace is wrapped in a Section holding one
        /// Paragraph and Run; a piece that does passes through unchanged. Empty pieces stay as
        /// empty strings, so positions are kept. Example: "A~~B" gives wrapped A, "", wrapped B.
        /// Null or empty input gives an empty collection.
        /// </summary>
        protected ObservableCollection<string> GetOptionInfo(string ressource)
        {
            var result = new ObservableCollection<string>();
            var ressourceString = ressource;
            if (!string.IsNullOrEmpty(ressourceString))
            {
                var optionsRemark = ressourceString.Split('~');
                foreach (var info in optionsRemark)
                {
                    var r = info;
                    if (!string.IsNullOrEmpty(info) && (!info.Contains("http://schemas.microsoft.com/winfx/2006/xaml/presentation")))
                    {
                        r = string.Format(@"<Section xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xml:space=""preserve"" xml:lang=""en-us"" FontStyle=""Normal"" FontWeight=""Normal"" FontStretch=""Normal"" Foreground=""#FF000000""><Paragraph><Run xml:lang=""de-at"">{0}</Run></Paragraph></Section>", info);
                    }
                    result.Add(r);
                }
            }
            return result;
        }

        #endregion Wesentlichkeitskriterium
    }
}
