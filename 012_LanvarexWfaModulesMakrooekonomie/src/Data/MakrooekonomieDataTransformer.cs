/*
 * Converts the Makrooekonomie module between XML text, the MakrooekonomieXmlModel and the
 * questionnaire model MakrooekonomieModel. Deserialize and Serialize move between text and the XML
 * model. GetIWfaModuleModelFromXmlModel and GetXmlModelFromIWfaModuleModel map the XML model to
 * and from the questionnaire, one section at a time and in the same order: Allgemeine Daten,
 * Nachfrage, Angebot, Arbeitsmarkt, StandortEffekte, SonstigeWesentlicheAuswirkungen and Vorblatt.
 * Questions are found by fixed IDs or by child position, and year tables and affected-group tables
 * go through shared helpers at the end. On reading, detail answers behind a yes/no decision are
 * filled only when that decision is true; on writing, most values depend on IsEnabled or on a
 * section's Exists flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Xml;
using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Data
{
    /// <summary>
    /// Klasse zur Transformierung der Xml-Modelle der einzelnen Module in Module-Models und umgekehrt
    /// </summary>
    public partial class MakrooekonomieDataTransformer : WfaModuleDataTransformer
    {
        /// <summary>
        /// The controller is passed to the base class, which exposes it as WfaModuleController;
        /// GetIWfaModuleModelFromXmlModel later uses it to create empty module model instances.
        /// </summary>
        public MakrooekonomieDataTransformer(IWfaModuleController moduleController)
            : base(moduleController)
        {
        }


        #region xmlModel Deserialize/Serialize

        /// <summary>
        /// Deserialisierung des Xml-Input-Strings zum Modul-Xml-Model
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        public override XmlModel Deserialize(string xmlString)
        {
            // A new serializer for MakrooekonomieXmlModel is built on each call. The reader
            // prohibits DTD processing and has no XmlResolver, so input with a DTD makes
            // deserialization fail and no external resources are loaded.
            XmlSerializer serializer = new XmlSerializer(typeof(MakrooekonomieXmlModel));
            // The cast relies on the serializer producing a MakrooekonomieXmlModel. Malformed XML
            // or an unexpected root element raises an exception from Deserialize; it does not
            // return null.
            MakrooekonomieXmlModel model = (MakrooekonomieXmlModel)serializer.Deserialize(new XmlTextReader(new StringReader(xmlString)) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            return model;
        }

        /// <summary>
        /// Serialisierung des Modul-Xml-Models zum Xml-Output-Stream
        /// </summary>
        /// <param name="xmlModel"></param>
        /// <param name="writer"></param>
        public override void Serialize(XmlModel xmlModel, XmlWriter writer)
        {
            // The serializer comes from the base class helper, which builds it from the model
            // instance that is about to be written.
            XmlSerializer serializer = CreateXmlSerializer(xmlModel);

            // Keine Namenspace-Schemabezeichnungen in den Tags verwenden
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to this namespace makes it the default namespace. Elements
            // are then written without a prefix, and the serializer leaves out the xsi and xsd
            // declarations it would add on its own.
            ns.Add("", "Gesamtwirtschaft");
            serializer.Serialize(writer, xmlModel, ns);
        }

        #endregion

        #region Transformation between Models

        /// <summary>
        /// TransformXmlToModuleModel
        /// </summary>
        /// <param name="xmlModuleModel"></param>
        /// <returns></returns>
        public override IWfaModuleModel GetIWfaModuleModelFromXmlModel(XmlModel xmlModuleModel)
        {
            // If the argument is null or a different XmlModel type, the method returns null
            // instead of throwing.
            MakrooekonomieXmlModel model = xmlModuleModel as MakrooekonomieXmlModel;
            if (model == null)
                return null;

            // The instance comes from the controller. InitializeModel runs before any answer is
            // set because every reader below looks up questions among the model's children by ID
            // or position.
            MakrooekonomieModel moduleModel = (MakrooekonomieModel)WfaModuleController.CreateIWfaModuleModelInstance();
            moduleModel.InitializeModel(null);
            // Guid.Parse throws if ExportId is missing or not a valid GUID string, so a file
            // without a usable ID is rejected here before any section is read.
            moduleModel.ExportId = Guid.Parse(model.ExportId);

            //Eingabedaten aus dem Xml lesen
            AllgemeineDatenXmlModelToModel(moduleModel, model);
            // The current financial year comes from the Allgemeine Daten just read and is applied
            // before the other sections are read. The year tables read later take their first year
            // from the Jahr0 of their answers.
            moduleModel.SetLaufendesJahr(moduleModel.AllgemeineDaten.LaufendesFinanzjahr);

            // Each section reader only sets answers in its own group and does not read what the
            // others wrote, so the order among these five does not matter for their values.
            NachfrageXmlModelToModel(moduleModel, model);
            AngebotXmlModelToModel(moduleModel, model);
            ArbeitsmarktXmlModelToModel(moduleModel, model);
            StandortEffekteXmlModelToModel(moduleModel, model);
            SonstigeWesentlicheAuswirkungenXmlModelToModel(moduleModel, model);

            // Vorblatt is read last, after all content sections, and like the others it only
            // assigns its own text question.
            VorblattXmlModelToModel(moduleModel, model);

            // Called only after every section has been filled, so all answers assigned during
            // loading are already in place when the handler is switched on.
            moduleModel.ActivateModelPropertyChangedEventHandler();
            return moduleModel;
        }

        /// <summary>
        /// TransformModuleModelToXmlModel
        /// </summary>
        /// <param name="moduleModel"></param>
        /// <returns></returns>
        public override XmlModel GetXmlModelFromIWfaModuleModel(IWfaModuleModel moduleModel)
        {
            // A fresh XML model is built on each call, so the collections that the helpers append
            // to begin as that constructor leaves them, and nothing from an earlier export
            // remains.
            MakrooekonomieXmlModel moduleXmlModel = new MakrooekonomieXmlModel();
            // The header fields below are read through the interface, while the section writers
            // receive this cast value.
            MakrooekonomieModel model = moduleModel as MakrooekonomieModel;

            // Guid.ToString writes the standard hyphenated form, which Guid.Parse accepts when the
            // file is read back.
            moduleXmlModel.ExportId = moduleModel.ExportId.ToString();
            moduleXmlModel.Name = moduleModel.Name;
            moduleXmlModel.TypeId = moduleModel.TypeId;

            //Eingabedaten in Xml schreiben
            AllgemeineDatenModelToXmlModel(model, moduleXmlModel);

            // The writers run in the same section order as the readers, and each fills only its
            // own group of XML properties.
            NachfrageModelToXmlModel(model, moduleXmlModel);
            AngebotModelToXmlModel(model, moduleXmlModel);
            ArbeitsmarktModelToXmlModel(model, moduleXmlModel);
            StandortEffekteModelToXmlModel(model, moduleXmlModel);
            SonstigeWesentlicheAuswirkungenModelToXmlModel(model, moduleXmlModel);

            VorblattModelToXmlModel(model, moduleXmlModel);

            return moduleXmlModel;
        }

        #endregion

        #region Transformations methods

        #region Allgemeine Daten

        /// <summary>
        /// Copies the three general fields straight from the XML strings into the AllgemeineDaten
        /// properties.
        /// </summary>
        private void AllgemeineDatenXmlModelToModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            model.AllgemeineDaten.Vorhabensbezeichnung = xmlModel.Vorhabensbezeichnung;
            model.AllgemeineDaten.Vorhabensart = xmlModel.Vorhabensart;
            // short.Parse throws if the year is empty, not numeric or outside -32768..32767, and
            // that aborts the whole load.
            model.AllgemeineDaten.LaufendesFinanzjahr = short.Parse(xmlModel.Laufendes_Finanzjahr);
        }

        /// <summary>
        /// Writes by child position rather than by property. Children 0, 1 and 2 of AllgemeineDaten
        /// must stay in the order Vorhabensbezeichnung, Vorhabensart, Laufendes_Finanzjahr, or the
        /// values end up in the wrong XML elements.
        /// </summary>
        private void AllgemeineDatenModelToXmlModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            xmlModel.Vorhabensbezeichnung = model.AllgemeineDaten.Children[0].Value;
            xmlModel.Vorhabensart = model.AllgemeineDaten.Children[1].Value;
            // The year is written as the child's Value string; when the file is read back,
            // short.Parse turns it into a number again.
            xmlModel.Laufendes_Finanzjahr = model.AllgemeineDaten.Children[2].Value;
        }

        #endregion

        #region Nachfrage-Fragen

        /// <summary>
        /// Fills the Nachfrage criterion and the Investitionen, Konsum, Exporte and
        /// GesamtwirtschaftlicheEffekte groups. Each group's decision is always set. Its details
        /// are read only when that decision is true, so with false or null the detail questions
        /// keep the values InitializeModel gave them.
        /// </summary>
        private void NachfrageXmlModelToModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            // Nachfrage:
            var nachfrageWesNachfrage = (EssentialCriterionSelectionQuestion)model.WesentlichkeitsKriterien["Nachfrage"].Children[0];
            // The criterion's children are taken by position: index 0 must be the selection
            // question and index 1 the text question, or the casts throw.
            nachfrageWesNachfrage.Answer = nachfrageWesNachfrage.ConvertAnswerXmlToModel(xmlModel.Nachfrage_Wes);

            var nachfrageTxtNachfrage = (TextQuestion)model.WesentlichkeitsKriterien["Nachfrage"].Children[1];
            // The Nachfrage text is read regardless of the criterion selection.
            nachfrageTxtNachfrage.Answer = xmlModel.Nachfrage_Txt;

            // Investitionen:
            bool? investitionEntscheidung = GetNullableBoolFromString(xmlModel.Investitionen_Ent);
            // Questions are looked up by ID. If an ID is missing, FirstOrDefault returns null and
            // the assignment on the next line throws.
            var entscheidungInvestitionen = (YesNoUnknownQuestion)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_Entscheidung");
            entscheidungInvestitionen.Answer = investitionEntscheidung;
            // Only a true decision loads the kind selection, the texts and the tables. A null or
            // false decision skips all of them.
            if (investitionEntscheidung.HasValue && investitionEntscheidung.Value)
            {
                // These flags record which kinds were selected, so that only the matching text and
                // table are read below.
                bool aktivArtOeffentlich = false;
                bool aktivArtPrivat = false;
                var investitionenArt = (TextMultipleSelectionQuestionTextTop)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_Art");
                bool? inv_art_oeff = GetNullableBoolFromString(xmlModel.Inv_Art_Oeff);
                if (inv_art_oeff.HasValue && inv_art_oeff.Value)
                {
                    // Options are matched by ChoiceText against the resource strings, the same
                    // ones the writer compares with, so reading and writing depend on identical
                    // option texts.
                    var itemArtOeffentlich = investitionenArt.PossibleAnswers.FirstOrDefault(item => item.ChoiceText == Resources.InvestitionenArtOptionOeffentlich);
                    itemArtOeffentlich.IsSelected = true;
                    aktivArtOeffentlich = true;
                }
                bool? inv_art_priv = GetNullableBoolFromString(xmlModel.Inv_Art_Priv);
                if (inv_art_priv.HasValue && inv_art_priv.Value)
                {
                    var itemArtPrivat = investitionenArt.PossibleAnswers.FirstOrDefault(item => item.ChoiceText == Resources.InvestitionenArtOptionPrivat);
                    itemArtPrivat.IsSelected = true;
                    aktivArtPrivat = true;
                }

                if (aktivArtOeffentlich)
                {
                    var investitionenOffentlich = (TextQuestion)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_OeffentlichText");
                    investitionenOffentlich.Answer = xmlModel.Inv_Oeff_Txt;

                    var itemOeffentlich = (AusmassBereicheJahreTable)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_OeffentlichAusmass");
                    // Investments use the multi-area table. Its answer holds one value list per
                    // area, while the XML keeps every area's entries together in one collection.
                    AusmassBereicheJahreTabelleXmlModelToModel(itemOeffentlich.Answer, xmlModel.Inv_Oeff_Ausmass);
                }
                if (aktivArtPrivat)
                {
                    var investitionenPrivat = (TextQuestion)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_PrivatText");
                    investitionenPrivat.Answer = xmlModel.Inv_Priv_Txt;

                    var itemPrivat = (AusmassBereicheJahreTable)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_PrivatAusmass");
                    AusmassBereicheJahreTabelleXmlModelToModel(itemPrivat.Answer, xmlModel.Inv_Priv_Ausmass);
                }
            }

            // Konsum:
            bool? konsumEntscheidung = GetNullableBoolFromString(xmlModel.Konsum_Ent);
            var entscheidungKonsum = (YesNoUnknownQuestion)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_Entscheidung");
            entscheidungKonsum.Answer = konsumEntscheidung;
            if (konsumEntscheidung.HasValue && konsumEntscheidung.Value)
            {
                bool aktivArtOeffentlich = false;
                bool aktivArtPrivat = false;
                // Konsum follows the same pattern as Investitionen, with its own IDs and option
                // resources.
                var konsumArt = (TextMultipleSelectionQuestionTextTop)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_Art");
                bool? kon_art_oeff = GetNullableBoolFromString(xmlModel.Kon_Art_Oeff);
                if (kon_art_oeff.HasValue && kon_art_oeff.Value)
                {
                    var itemArtOeffentlich = konsumArt.PossibleAnswers.FirstOrDefault(item => item.ChoiceText == Resources.KonsumArtOptionOeffentlich);
                    itemArtOeffentlich.IsSelected = true;
                    aktivArtOeffentlich = true;
                }
                bool? kon_art_priv = GetNullableBoolFromString(xmlModel.Kon_Art_Priv);
                if (kon_art_priv.HasValue && kon_art_priv.Value)
                {
                    var itemArtPrivat = konsumArt.PossibleAnswers.FirstOrDefault(item => item.ChoiceText == Resources.KonsumArtOptionPrivat);
                    itemArtPrivat.IsSelected = true;
                    aktivArtPrivat = true;
                }

                if (aktivArtOeffentlich)
                {
                    var konsumOffentlich = (TextQuestion)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_OeffentlichText");
                    konsumOffentlich.Answer = xmlModel.Kon_Oeff_Txt;

                    var ausmassKonsumOeffentlich = (AusmassJahreTable)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_OeffentlichAusmass");
                    // Konsum uses the single-row AusmassJahreTable. Its Werte list is filled from
                    // the entries whose Bereich is the KonsumOeffentlich resource, starting at the
                    // answer's Jahr0.
                    AusmassBereicheJahreEintragTabelleXmlModelToModel(xmlModel.Kon_Oeff_Ausmass, Resources.AusmassBereicheJahre_KonsumOeffentlich, ausmassKonsumOeffentlich.Answer.Jahr0, ausmassKonsumOeffentlich.Answer.Werte);
                }
                if (aktivArtPrivat)
                {
                    var investitionenPrivat = (TextQuestion)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_PrivatText");
                    investitionenPrivat.Answer = xmlModel.Kon_Priv_Txt;

                    var ausmassKonsumPrivat = (AusmassJahreTable)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_PrivatAusmass");
                    // The private Konsum table is read the same way, filtered by the KonsumPrivat
                    // area resource.
                    AusmassBereicheJahreEintragTabelleXmlModelToModel(xmlModel.Kon_Priv_Ausmass, Resources.AusmassBereicheJahre_KonsumPrivat, ausmassKonsumPrivat.Answer.Jahr0, ausmassKonsumPrivat.Answer.Werte);
                }
            }

            // Exporte:
            bool? exportEntscheidung = GetNullableBoolFromString(xmlModel.Exporte_Ent);
            var entscheidungExporte = (YesNoUnknownQuestion)model.Exporte.Children.FirstOrDefault(item => item.ID == "EX_Entscheidung");
            entscheidungExporte.Answer = exportEntscheidung;
            // Exporte has no kind selection, so a true decision reads its text and single-row
            // table directly.
            if (exportEntscheidung.HasValue && exportEntscheidung.Value)
            {
                var exporteBeeinflussung = (TextQuestion)model.Exporte.Children.FirstOrDefault(item => item.ID == "EX_Beeinflussung");
                exporteBeeinflussung.Answer = xmlModel.Exporte_Txt;

                var ausmassExporte = (AusmassJahreTable)model.Exporte.Children.FirstOrDefault(item => item.ID == "EX_Ausmass");
                // The Exporte entries are matched by the Exporte area resource, with years counted
                // from the table's own Jahr0.
                AusmassBereicheJahreEintragTabelleXmlModelToModel(xmlModel.Exporte_Ausmass, Resources.AusmassBereicheJahre_Exporte, ausmassExporte.Answer.Jahr0, ausmassExporte.Answer.Werte);
            }

            // Gesamtwirtschaftliche Effekte:
            var gesamtwirtschaftlicheEffekte = (TextQuestion)model.GesamtwirtschaftlicheEffekte.Children.FirstOrDefault(item => item.ID == "GE_Auswirkungen");
            // The GesamtwirtschaftlicheEffekte text is read whatever any decision says.
            gesamtwirtschaftlicheEffekte.Answer = xmlModel.GesEffekte_Auswirkungen_Txt;
        }

        /// <summary>
        /// Writes the same groups back. Unlike the reader, it checks IsEnabled on groups and
        /// questions rather than the decision values, so disabled parts leave their XML properties
        /// as the new XML model has them.
        /// </summary>
        private void NachfrageModelToXmlModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            // Nachfrage:
            xmlModel.Nachfrage_Wes = (model.WesentlichkeitsKriterien["Nachfrage"].Children[0] as EssentialCriterionSelectionQuestion).ConvertAnswerModelToXml();
            var nachfrageTxtNachfrage = (TextQuestion)model.WesentlichkeitsKriterien["Nachfrage"].Children[1];
            if (nachfrageTxtNachfrage.IsEnabled)
            {
                xmlModel.Nachfrage_Txt = nachfrageTxtNachfrage.Value;
            }

            // Investitionen:
            if (model.Investitionen.IsEnabled)
            {
                var entscheidungInvestitionen = (YesNoUnknownQuestion)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_Entscheidung");
                // The decision's AnswerXml is written whenever the Investitionen group is enabled,
                // even if no details follow.
                xmlModel.Investitionen_Ent = entscheidungInvestitionen.AnswerXml;

                var investitionenArt = (TextMultipleSelectionQuestionTextTop)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_Art");
                if (investitionenArt.IsEnabled)
                {
                    var selectedInvestitionenArt = investitionenArt.SelectedAnswers;
                    // Each selected kind sets its own flag to "J". Kinds that are not selected
                    // leave their property untouched, and selected options with any other text are
                    // ignored.
                    if (selectedInvestitionenArt != null && selectedInvestitionenArt.Count > 0)
                    {
                        foreach (var investition in selectedInvestitionenArt)
                        {
                            if (investition.ChoiceText.Equals(Resources.InvestitionenArtOptionOeffentlich))
                            {
                                xmlModel.Inv_Art_Oeff = "J";
                            }
                            else if (investition.ChoiceText.Equals(Resources.InvestitionenArtOptionPrivat))
                            {
                                xmlModel.Inv_Art_Priv = "J";
                            }
                        }
                    }
                }

                var investitionenOffentlich = (TextQuestion)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_OeffentlichText");
                // Each text and table below is checked on its own IsEnabled, independently of the
                // kind selection above.
                if (investitionenOffentlich.IsEnabled)
                {
                    xmlModel.Inv_Oeff_Txt = investitionenOffentlich.Answer;
                }

                var itemOeffentlich = (AusmassBereicheJahreTable)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_OeffentlichAusmass");
                if (itemOeffentlich.IsEnabled)
                {
                    // The helper adds one entry per year for each of the five areas; with three
                    // years that is fifteen entries in Inv_Oeff_Ausmass.
                    AusmassBereicheJahreTabelleModelToXmlModel(itemOeffentlich.Answer, xmlModel.Inv_Oeff_Ausmass);
                }

                var investitionenPrivat = (TextQuestion)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_PrivatText");
                if (investitionenPrivat.IsEnabled)
                {
                    xmlModel.Inv_Priv_Txt = investitionenPrivat.Answer;
                }

                var itemPrivat = (AusmassBereicheJahreTable)model.Investitionen.Children.FirstOrDefault(item => item.ID == "INV_PrivatAusmass");
                if (itemPrivat.IsEnabled)
                {
                    // The private investment table goes into its own collection, Inv_Priv_Ausmass,
                    // using the same five areas.
                    AusmassBereicheJahreTabelleModelToXmlModel(itemPrivat.Answer, xmlModel.Inv_Priv_Ausmass);
                }
            }

            // Konsum:
            if (model.Konsum.IsEnabled)
            {
                var entscheidungKonsum = (YesNoUnknownQuestion)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_Entscheidung");
                // As with Investitionen, the Konsum decision is written whenever the group is
                // enabled.
                xmlModel.Konsum_Ent = entscheidungKonsum.AnswerXml;

                var konsumArt = (TextMultipleSelectionQuestionTextTop)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_Art");
                if (konsumArt.IsEnabled)
                {
                    var selectedKonsumArt = konsumArt.SelectedAnswers;
                    if (selectedKonsumArt != null && selectedKonsumArt.Count > 0)
                    {
                        foreach (var konsum in selectedKonsumArt)
                        {
                            if (konsum.ChoiceText.Equals(Resources.KonsumArtOptionOeffentlich))
                            {
                                xmlModel.Kon_Art_Oeff = "J";
                            }
                            else if (konsum.ChoiceText.Equals(Resources.KonsumArtOptionPrivat))
                            {
                                xmlModel.Kon_Art_Priv = "J";
                            }
                        }
                    }
                }

                var konsumOffentlich = (TextQuestion)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_OeffentlichText");
                if (konsumOffentlich.IsEnabled)
                {
                    xmlModel.Kon_Oeff_Txt = konsumOffentlich.Answer;
                }

                var investitionenOffentlich = (AusmassJahreTable)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_OeffentlichAusmass");
                if (investitionenOffentlich.IsEnabled)
                {
                    var investitionOffentlichAnswer = investitionenOffentlich.Answer;
                    // The table is written under the same KonsumOeffentlich area resource that the
                    // reader filters by, so its entries can be found again.
                    AusmassBereicheJahreEintragTabelleModelToXmlModel(xmlModel.Kon_Oeff_Ausmass, Resources.AusmassBereicheJahre_KonsumOeffentlich, investitionOffentlichAnswer.Jahr0, investitionOffentlichAnswer.Werte);
                }

                var investitionenPrivat = (TextQuestion)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_PrivatText");
                if (investitionenPrivat.IsEnabled)
                {
                    xmlModel.Kon_Priv_Txt = investitionenPrivat.Answer;
                }

                var itemPrivat = (AusmassJahreTable)model.Konsum.Children.FirstOrDefault(item => item.ID == "KON_PrivatAusmass");
                if (itemPrivat.IsEnabled)
                {
                    var itemPrivatAnswer = itemPrivat.Answer;
                    // The private Konsum table uses the KonsumPrivat area resource, as the reader
                    // does.
                    AusmassBereicheJahreEintragTabelleModelToXmlModel(xmlModel.Kon_Priv_Ausmass, Resources.AusmassBereicheJahre_KonsumPrivat, itemPrivatAnswer.Jahr0, itemPrivatAnswer.Werte);
                }
            }

            // Exporte:
            if (model.Exporte.IsEnabled)
            {
                var entscheidungExporte = (YesNoUnknownQuestion)model.Exporte.Children.FirstOrDefault(item => item.ID == "EX_Entscheidung");
                // The Exporte decision is written whenever the group is enabled.
                xmlModel.Exporte_Ent = entscheidungExporte.AnswerXml;

                var exporteBeeinflussung = (TextQuestion)model.Exporte.Children.FirstOrDefault(item => item.ID == "EX_Beeinflussung");
                if (exporteBeeinflussung.IsEnabled)
                {
                    // Here the Exporte table is written inside the text question's IsEnabled
                    // check, so the text and table are exported together. The reader ties both to
                    // the decision instead.
                    xmlModel.Exporte_Txt = exporteBeeinflussung.Answer;

                    var ausmassExporte = (AusmassJahreTable)model.Exporte.Children.FirstOrDefault(item => item.ID == "EX_Ausmass");
                    var ausmassExporteAnswer = ausmassExporte.Answer;
                    AusmassBereicheJahreEintragTabelleModelToXmlModel(xmlModel.Exporte_Ausmass, Resources.AusmassBereicheJahre_Exporte, ausmassExporteAnswer.Jahr0, ausmassExporteAnswer.Werte);
                }
            }

            // Gesamtwirtschaftliche Effekte:
            var gesamtwirtschaftlicheEffekte = (TextQuestion)model.GesamtwirtschaftlicheEffekte.Children.FirstOrDefault(item => item.ID == "GE_Auswirkungen");
            if (model.GesamtwirtschaftlicheEffekte.IsEnabled)
            {
                xmlModel.GesEffekte_Auswirkungen_Txt = gesamtwirtschaftlicheEffekte.Answer;
            }
        }

        #endregion

        #region Angebot-Fragen

        /// <summary>
        /// Fills the Angebot criterion and the Kapital, Arbeit and Produktivitaetsfaktoren groups.
        /// Each group has one decision and one text, and the text is read only when the decision is
        /// true.
        /// </summary>
        private void AngebotXmlModelToModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            // Rahmenbedingungen:
            var rahmenbedingungWes = (EssentialCriterionSelectionQuestion)model.WesentlichkeitsKriterien["Angebot"].Children[0];
            // As for Nachfrage, the criterion's selection and text are taken from child positions
            // 0 and 1 of the Angebot entry.
            rahmenbedingungWes.Answer = rahmenbedingungWes.ConvertAnswerXmlToModel(xmlModel.Rahmenbedingung_Wes);

            var rahmenbedingungTxt = (TextQuestion)model.WesentlichkeitsKriterien["Angebot"].Children[1];
            rahmenbedingungTxt.Answer = xmlModel.Rahmenbedingung_Txt;

            // Kapital:
            bool? kapitalEntscheidung = GetNullableBoolFromString(xmlModel.Kapital_Ent);
            var entscheidungKapital = (YesNoUnknownQuestion)model.Kapital.Children.FirstOrDefault(item => item.ID == "KA_Entscheidung");
            entscheidungKapital.Answer = kapitalEntscheidung;
            // A null or false decision leaves the Kapital text as initialised.
            if (kapitalEntscheidung.HasValue && kapitalEntscheidung.Value)
            {
                var kapitalInvestition = (TextQuestion)model.Kapital.Children.FirstOrDefault(item => item.ID == "KA_BeeinflussungText");
                kapitalInvestition.Answer = xmlModel.Kapital_Txt;
            }

            // Arbeit:
            bool? arbeitEntscheidung = GetNullableBoolFromString(xmlModel.Arbeit_Ent);
            var entscheidungArbeit = (YesNoUnknownQuestion)model.Arbeit.Children.FirstOrDefault(item => item.ID == "AR_Entscheidung");
            entscheidungArbeit.Answer = arbeitEntscheidung;
            if (arbeitEntscheidung.HasValue && arbeitEntscheidung.Value)
            {
                var arbeitInvestition = (TextQuestion)model.Arbeit.Children.FirstOrDefault(item => item.ID == "AR_BeeinflussungText");
                arbeitInvestition.Answer = xmlModel.Arbeit_Txt;
            }

            // Produktivitätsfaktoren:
            bool? faktorenEntscheidung = GetNullableBoolFromString(xmlModel.Produktivitaetsfaktoren_Ent);
            var entscheidungProduktivitaetsfaktoren = (YesNoUnknownQuestion)model.Produktivitaetsfaktoren.Children.FirstOrDefault(item => item.ID == "PF_Entscheidung");
            entscheidungProduktivitaetsfaktoren.Answer = faktorenEntscheidung;
            if (faktorenEntscheidung.HasValue && faktorenEntscheidung.Value)
            {
                var faktorenBeeinflussung = (TextQuestion)model.Produktivitaetsfaktoren.Children.FirstOrDefault(item => item.ID == "PF_BeeinflussungText");
                // The Produktivitaetsfaktoren text comes from the XML property Faktoren_Txt.
                faktorenBeeinflussung.Answer = xmlModel.Faktoren_Txt;
            }
        }

        /// <summary>
        /// Mirrors the reader. The criterion selection is always written and its text only when
        /// enabled. Each group's decision is written when the group is enabled, and its text only
        /// when the text question is enabled too.
        /// </summary>
        private void AngebotModelToXmlModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            //  Rahmenbedingungen:
            xmlModel.Rahmenbedingung_Wes = (model.WesentlichkeitsKriterien["Angebot"].Children[0] as EssentialCriterionSelectionQuestion).ConvertAnswerModelToXml();
            var rahmenbedingungTxt = (TextQuestion)model.WesentlichkeitsKriterien["Angebot"].Children[1];
            if (rahmenbedingungTxt.IsEnabled)
            {
                xmlModel.Rahmenbedingung_Txt = rahmenbedingungTxt.Value;
            }

            // Kapital:
            if (model.Kapital.IsEnabled)
            {
                var entscheidungKapital = (YesNoUnknownQuestion)model.Kapital.Children.FirstOrDefault(item => item.ID == "KA_Entscheidung");
                xmlModel.Kapital_Ent = entscheidungKapital.AnswerXml;

                var kapitalInvestition = (TextQuestion)model.Kapital.Children.FirstOrDefault(item => item.ID == "KA_BeeinflussungText");
                if (kapitalInvestition.IsEnabled)
                {
                    xmlModel.Kapital_Txt = kapitalInvestition.Answer;
                }
            }

            // Arbeit:
            if (model.Arbeit.IsEnabled)
            {
                var entscheidungArbeit = (YesNoUnknownQuestion)model.Arbeit.Children.FirstOrDefault(item => item.ID == "AR_Entscheidung");
                xmlModel.Arbeit_Ent = entscheidungArbeit.AnswerXml;

                var arbeitInvestition = (TextQuestion)model.Arbeit.Children.FirstOrDefault(item => item.ID == "AR_BeeinflussungText");
                if (arbeitInvestition.IsEnabled)
                {
                    xmlModel.Arbeit_Txt = arbeitInvestition.Answer;
                }
            }

            // Produktivitätsfaktoren:
            if (model.Produktivitaetsfaktoren.IsEnabled)
            {
                var entscheidungProduktivitaetsfaktoren = (YesNoUnknownQuestion)model.Produktivitaetsfaktoren.Children.FirstOrDefault(item => item.ID == "PF_Entscheidung");
                xmlModel.Produktivitaetsfaktoren_Ent = entscheidungProduktivitaetsfaktoren.AnswerXml;

                var faktorenBeeinflussung = (TextQuestion)model.Produktivitaetsfaktoren.Children.FirstOrDefault(item => item.ID == "PF_BeeinflussungText");
                if (faktorenBeeinflussung.IsEnabled)
                {
                    xmlModel.Faktoren_Txt = faktorenBeeinflussung.Answer;
                }
            }
        }

        #endregion

        #region Arbeitsmarkt-Fragen

        /// <summary>
        /// Reads the Arbeitsmarkt group. The AnzahlAuslaender text and table are loaded
        /// unconditionally, while the BeschaeftigungFrauMann and Arbeitslose text and table pairs
        /// each depend on their own decision.
        /// </summary>
        private void ArbeitsmarktXmlModelToModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            var arbeitsmarktTxt = (TextQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_AnzahlAuslaenderText");
            arbeitsmarktTxt.Answer = xmlModel.Arbeit_Anz_Ausl_Txt;

            var itemTabelleAuslaender = (FlexibleThreeColumnTable)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_AuswirkungAuslaenderTabelle");
            // Tables go through BetroffeneTabelleXmlModelToModel. The local variables are reused
            // below for the other two text and table pairs.
            BetroffeneTabelleXmlModelToModel(itemTabelleAuslaender.Answer, xmlModel.Arbeit_Ausl);

            // BeschaeftigungFrauMann
            bool? arbeitBeschaeftigungFrauMannEnt = GetNullableBoolFromString(xmlModel.Arbeit_BeschFrauMann_Ent);
            var entscheidungBeschaeftigungFrauMann = (YesNoUnknownQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannEntscheidung");
            entscheidungBeschaeftigungFrauMann.Answer = arbeitBeschaeftigungFrauMannEnt;
            // Only a true decision loads the BeschaeftigungFrauMann pair; otherwise it keeps its
            // initial values.
            if (arbeitBeschaeftigungFrauMannEnt.HasValue && arbeitBeschaeftigungFrauMannEnt.Value)
            {
                arbeitsmarktTxt = (TextQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannAnzahlText");
                arbeitsmarktTxt.Answer = xmlModel.Arbeit_BeschFrauMann_Txt;

                itemTabelleAuslaender = (FlexibleThreeColumnTable)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannAnzahlTabelle");
                BetroffeneTabelleXmlModelToModel(itemTabelleAuslaender.Answer, xmlModel.Arbeit_BeschFrauMann);
            }

            // Arbeitslose
            bool? arbeitslosEnt = GetNullableBoolFromString(xmlModel.Arbeitslose_Ent);
            var entscheidungArbeitslose = (YesNoUnknownQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseEntscheidung");
            entscheidungArbeitslose.Answer = arbeitslosEnt;
            // The Arbeitslose pair follows the same rule with its own decision.
            if (arbeitslosEnt.HasValue && arbeitslosEnt.Value)
            {
                arbeitsmarktTxt = (TextQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseText");
                arbeitsmarktTxt.Answer = xmlModel.Arbeitslose_Txt;

                itemTabelleAuslaender = (FlexibleThreeColumnTable)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseTabelle");
                BetroffeneTabelleXmlModelToModel(itemTabelleAuslaender.Answer, xmlModel.Arbeitslose);
            }
        }

        /// <summary>
        /// Writing is gated by ArbeitsmarktExists rather than IsEnabled. Inside it, the first text
        /// and table and both decisions are always written, and each later pair only when its text
        /// question is enabled.
        /// </summary>
        private void ArbeitsmarktModelToXmlModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            if (model.ArbeitsmarktExists)
            {
                xmlModel.Arbeit_Anz_Ausl_Txt = ((TextQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_AnzahlAuslaenderText")).Answer;

                var itemTabelleAuslaender = (FlexibleThreeColumnTable)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_AuswirkungAuslaenderTabelle");
                BetroffeneTabelleModelToXmlModel(itemTabelleAuslaender.Answer, xmlModel.Arbeit_Ausl);
                xmlModel.Arbeit_BeschFrauMann_Ent = ((YesNoUnknownQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannEntscheidung")).AnswerXml;
                // The text question's IsEnabled alone decides whether both the text and its table
                // are written.
                if (model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannAnzahlText").IsEnabled)
                {
                    xmlModel.Arbeit_BeschFrauMann_Txt = ((TextQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannAnzahlText")).Answer;

                    itemTabelleAuslaender = (FlexibleThreeColumnTable)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_BeschaeftigungFrauMannAnzahlTabelle");
                    BetroffeneTabelleModelToXmlModel(itemTabelleAuslaender.Answer, xmlModel.Arbeit_BeschFrauMann);
                }
                xmlModel.Arbeitslose_Ent = ((YesNoUnknownQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseEntscheidung")).AnswerXml;
                // Same rule for the Arbeitslose pair: the IsEnabled of the text question also
                // covers its table.
                if (model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseText").IsEnabled)
                {
                    xmlModel.Arbeitslose_Txt = ((TextQuestion)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseText")).Answer;

                    itemTabelleAuslaender = (FlexibleThreeColumnTable)model.Arbeitsmarkt.Children.FirstOrDefault(item => item.ID == "AM_ArbeitsloseTabelle");
                    BetroffeneTabelleModelToXmlModel(itemTabelleAuslaender.Answer, xmlModel.Arbeitslose);
                }
            }
        }

        #endregion

        #region Standort-Fragen

        /// <summary>
        /// Reads the StandortEffekte decision and, when it is true, the Beeinflussung text. The
        /// null comparison here does the same job as HasValue elsewhere.
        /// </summary>
        private void StandortEffekteXmlModelToModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            bool? standortEffekteEnt = GetNullableBoolFromString(xmlModel.Standorteffekte_Ent);
            var entStandorteffekte = (YesNoUnknownQuestion)model.StandortEffekte.Children.FirstOrDefault(item => item.ID == "SE_Entscheidung");
            entStandorteffekte.Answer = standortEffekteEnt;
            if (standortEffekteEnt != null && standortEffekteEnt.Value)
            {
                var standorteffekteTxt = (TextQuestion)model.StandortEffekte.Children.FirstOrDefault(item => item.ID == "SE_Beeinflussung");
                standorteffekteTxt.Answer = xmlModel.Standorteffekte_Txt;
            }
        }

        /// <summary>
        /// Gated by StandortEffekteExists. The decision is written whenever that flag holds, and
        /// the text only when its question is enabled.
        /// </summary>
        private void StandortEffekteModelToXmlModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            if (model.StandortEffekteExists)
            {
                xmlModel.Standorteffekte_Ent = ((YesNoUnknownQuestion)model.StandortEffekte.Children.FirstOrDefault(item => item.ID == "SE_Entscheidung")).AnswerXml;
                if (model.StandortEffekte.Children.FirstOrDefault(item => item.ID == "SE_Beeinflussung").IsEnabled)
                {
                    xmlModel.Standorteffekte_Txt = ((TextQuestion)model.StandortEffekte.Children.FirstOrDefault(item => item.ID == "SE_Beeinflussung")).Answer;
                }
            }
        }

        #endregion

        #region Sonstige Effekte

        private void SonstigeWesentlicheAuswirkungenXmlModelToModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            // SonstigeWesentlicheAuswirkungen is found among the top-level Data children by ID.
            // Its text and table are read without any decision or enablement check.
            var sonstigeWesentlicheAuswirkungen = model.Data.Children.FirstOrDefault(item => item.ID == "SonstigeWesentlicheAuswirkungen") as SonstigeWesentlicheAuswirkungen;
            var auswirkungenTxt = (TextQuestion)sonstigeWesentlicheAuswirkungen.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Txt");
            auswirkungenTxt.Answer = xmlModel.Sonstige_Auswirkungen_Txt;

            var ausmassBetroffene = (FlexibleThreeColumnTable)sonstigeWesentlicheAuswirkungen.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Tab");
            // The table is loaded from the XML part Sonstige_Auswirkungen_Tab with the shared
            // affected-group helper.
            BetroffeneTabelleXmlModelToModel(ausmassBetroffene.Answer, xmlModel.Sonstige_Auswirkungen_Tab);
        }

        private void SonstigeWesentlicheAuswirkungenModelToXmlModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            var sonstigeWesentlicheAuswirkungen = model.Data.Children.FirstOrDefault(item => item.ID == "SonstigeWesentlicheAuswirkungen") as SonstigeWesentlicheAuswirkungen;
            // Both the text and the table are written only when the
            // SonstigeWesentlicheAuswirkungen node itself is enabled.
            if (sonstigeWesentlicheAuswirkungen.IsEnabled)
            {
                var auswirkungenTxt = (TextQuestion)sonstigeWesentlicheAuswirkungen.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Txt");
                xmlModel.Sonstige_Auswirkungen_Txt = auswirkungenTxt.Answer;

                var ausmassBetroffene = (FlexibleThreeColumnTable)sonstigeWesentlicheAuswirkungen.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Tab");
                BetroffeneTabelleModelToXmlModel(ausmassBetroffene.Answer, xmlModel.Sonstige_Auswirkungen_Tab);
            }
        }

        #endregion

        #region Vorblatt-Frage

        private void VorblattXmlModelToModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            // Vorblatt is found among the Data children by ID, and its text is read
            // unconditionally.
            var vorblatt = model.Data.Children.FirstOrDefault(item => item.ID == "Vorblatt") as Vorblatt;
            var vorblattTxt = (TextQuestion)vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_Txt");
            vorblattTxt.Answer = xmlModel.Vorblatt_Txt;
        }

        private void VorblattModelToXmlModel(MakrooekonomieModel model, MakrooekonomieXmlModel xmlModel)
        {
            var vorblatt = model.Data.Children.FirstOrDefault(item => item.ID == "Vorblatt") as Vorblatt;
            var vorblattTxt = vorblatt.Children.FirstOrDefault(item => item.ID == "Vorblatt_Txt") as TextQuestion;
            // The text is written only when a Vorblatt_Txt child of type TextQuestion exists and
            // is enabled; otherwise the XML property stays unset.
            if (vorblattTxt != null && vorblattTxt.IsEnabled)
            {
                xmlModel.Vorblatt_Txt = vorblattTxt.Answer;
            }
        }

        #endregion

        #region Ausmaß über Bereiche und Jahre

        /// <summary>
        /// Spreads one flat XML collection over the five area lists of an investment answer. Each
        /// call picks out the entries whose Bereich equals one area resource, with years counted
        /// from the answer's Jahr0.
        /// </summary>
        private void AusmassBereicheJahreTabelleXmlModelToModel(AusmassBereicheJahreAnswer model, ObservableCollection<XmlAusmassBereicheJahre> xmlModel)
        {
            // With a null or empty collection nothing is touched, and the lists keep their values.
            // Otherwise the helper resets every value of every area to zero before matching.
            if (xmlModel != null && xmlModel.Count > 0)
            {
                AusmassBereicheJahreEintragTabelleXmlModelToModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenWohnbau, model.Jahr0, model.Wohnbau);
                AusmassBereicheJahreEintragTabelleXmlModelToModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenSonstigerBau, model.Jahr0, model.SonstigeBauInvestitionen);
                AusmassBereicheJahreEintragTabelleXmlModelToModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenAusruestung, model.Jahr0, model.Ausruestung);
                AusmassBereicheJahreEintragTabelleXmlModelToModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenFahrzeuge, model.Jahr0, model.Fahrzeuge);
                AusmassBereicheJahreEintragTabelleXmlModelToModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenSonstige, model.Jahr0, model.SonstigeInvestitionen);
            }
        }

        /// <summary>
        /// Writes the five area lists into one collection in the fixed order Wohnbau, SonstigerBau,
        /// Ausruestung, Fahrzeuge, Sonstige. With four years that gives twenty appended entries.
        /// </summary>
        private void AusmassBereicheJahreTabelleModelToXmlModel(AusmassBereicheJahreAnswer model, ObservableCollection<XmlAusmassBereicheJahre> xmlModel)
        {
            AusmassBereicheJahreEintragTabelleModelToXmlModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenWohnbau, model.Jahr0, model.Wohnbau);
            AusmassBereicheJahreEintragTabelleModelToXmlModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenSonstigerBau, model.Jahr0, model.SonstigeBauInvestitionen);
            AusmassBereicheJahreEintragTabelleModelToXmlModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenAusruestung, model.Jahr0, model.Ausruestung);
            AusmassBereicheJahreEintragTabelleModelToXmlModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenFahrzeuge, model.Jahr0, model.Fahrzeuge);
            AusmassBereicheJahreEintragTabelleModelToXmlModel(xmlModel, Resources.AusmassBereicheJahre_InvestitionenSonstige, model.Jahr0, model.SonstigeInvestitionen);
        }

        /// <summary>
        /// Fills a fixed-length value list from the entries of one area: index i is matched to the
        /// entry whose Jahr text equals jahr0 + i. For example, with jahr0 = 7 and three values,
        /// Jahr "7", "8" and "9" are looked up. The list length never changes, so entries for years
        /// outside that range are ignored.
        /// </summary>
        private void AusmassBereicheJahreEintragTabelleXmlModelToModel(ObservableCollection<XmlAusmassBereicheJahre> xmlModel, string bereich, int jahr0, IList<decimal> werte)
        {
            for (int i = 0; i < werte.Count; i++)
            {
                // Resetting first means a year without an entry ends up as zero instead of keeping
                // an earlier value.
                werte[i] = 0.0m;
                // The year is compared as text against the integer's ToString. If several entries
                // share the same area and year, the first one wins.
                var eintrag = xmlModel.FirstOrDefault(xmlEintrag => xmlEintrag.Bereich == bereich && xmlEintrag.Jahr.Equals((jahr0 + i).ToString()));
                if (eintrag != null)
                {
                    // Convert.ToDecimal follows the current culture, and text it cannot parse
                    // throws and aborts the load.
                    werte[i] = Convert.ToDecimal(eintrag.Wert);
                }
            }
        }

        /// <summary>
        /// Appends one entry per value and never clears the collection, so calling it twice for the
        /// same area and collection duplicates entries.
        /// </summary>
        private void AusmassBereicheJahreEintragTabelleModelToXmlModel(ObservableCollection<XmlAusmassBereicheJahre> xmlModel, string bereich, int jahr0, IList<decimal> werte)
        {
            for (int i = 0; i < werte.Count; i++)
            {
                XmlAusmassBereicheJahre newEintragItem = new XmlAusmassBereicheJahre();
                // Every entry also carries jahr0 as laufendes_Finanzjahr, while Jahr holds jahr0 +
                // i; the reader matches only on Bereich and Jahr.
                newEintragItem.laufendes_Finanzjahr = jahr0.ToString();
                newEintragItem.Bereich = bereich;
                newEintragItem.Jahr = (jahr0 + i).ToString();
                // decimal.ToString uses the current culture, so the decimal separator in the file
                // follows the culture in effect when exporting, just as parsing does on import.
                newEintragItem.Wert = werte[i].ToString();
                xmlModel.Add(newEintragItem);
            }
        }

        #endregion

        #region Betroffene

        /// <summary>
        /// Copies an affected-group table from XML. If the XML part is null, the answer is left
        /// unchanged. Otherwise the four header texts are always taken over, and the rows only when
        /// there is at least one.
        /// </summary>
        private void BetroffeneTabelleXmlModelToModel(FlexibleThreeColumnAnswer model, XmlBetroffene xmlModel)
        {
            if (xmlModel != null)
            {
                model.Header = xmlModel.Header_Titel;
                model.Spalte1 = xmlModel.Header_Gruppe;
                model.Spalte2 = xmlModel.Header_Anzahl;
                model.Spalte3 = xmlModel.Header_Quelle;

                // With no rows, the answer's existing Details are kept. With rows, Details is
                // replaced by a new collection, not merged.
                if (xmlModel.Auswirkungen != null && xmlModel.Auswirkungen.Count > 0)
                {
                    model.Details = new ObservableCollection<FlexibleThreeColumnDetailAnswer>();
                    foreach (var xmlTabelle in xmlModel.Auswirkungen)
                    {
                        var tabelle = new FlexibleThreeColumnDetailAnswer();
                        tabelle.Spalte1 = xmlTabelle.Gruppe;
                        // Convert.ToInt64 turns the Anzahl text into the row's count, and a
                        // non-numeric value throws.
                        tabelle.Spalte2 = Convert.ToInt64(xmlTabelle.Anzahl);
                        tabelle.Spalte3 = xmlTabelle.Quelle;
                        model.Details.Add(tabelle);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the header texts, then the rows. Rows whose IsFilled is false are skipped, so a
        /// partly empty table exports only its completed lines.
        /// </summary>
        private void BetroffeneTabelleModelToXmlModel(FlexibleThreeColumnAnswer model, XmlBetroffene xmlModel)
        {
            xmlModel.Header_Titel = model.Header;
            xmlModel.Header_Gruppe = model.Spalte1;
            // Header_Anzahl receives the answer's Spalte2 caption, while in each row Spalte2 is
            // the numeric count written as text.
            xmlModel.Header_Anzahl = model.Spalte2;
            xmlModel.Header_Quelle = model.Spalte3;

            if (model.Details != null)
            {
                for (int i = 0; i < model.Details.Count; i++)
                {
                    if (model.Details[i].IsFilled)
                    {
                        XmlBetroffeneAuswirkungen xmlTabelle = new XmlBetroffeneAuswirkungen();
                        xmlTabelle.Gruppe = model.Details[i].Spalte1;
                        xmlTabelle.Anzahl = model.Details[i].Spalte2.ToString();
                        xmlTabelle.Quelle = model.Details[i].Spalte3;
                        // Rows are appended to the Auswirkungen collection already present on the
                        // XML part; nothing here creates or clears it.
                        xmlModel.Auswirkungen.Add(xmlTabelle);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
