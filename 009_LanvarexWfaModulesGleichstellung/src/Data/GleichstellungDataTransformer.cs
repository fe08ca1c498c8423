/*
 * Converts the Gleichstellung questionnaire between its XML exchange form and the in-memory module
 * model, in both directions. Deserialize and Serialize move text to and from a
 * GleichstellungXmlModel with XmlSerializer. GetIWfaModuleModelFromXmlModel and
 * GetXmlModelFromIWfaModuleModel then copy field by field between that XML model and a
 * GleichstellungModel, calling one section method per questionnaire area in the same fixed order.
 * Most sections first decide whether their essential criterion is enabled, then locate child
 * elements by string IDs such as "NP_Entscheidung" or by position, so those IDs and positions must
 * match the model's structure. Helpers at the end turn "J"/"N" flags and numeric strings into
 * values and copy the tax and three-column tables.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Data
{
    public partial class GleichstellungDataTransformer : WfaModuleDataTransformer
    {
        /// <summary>
        /// Declares no fields in this class; the controller goes straight to the base constructor,
        /// and every method below works only on the models passed to it.
        /// </summary>
        public GleichstellungDataTransformer(IWfaModuleController moduleController)
            : base(moduleController)
        {
        }

        #region Serialize / Deserialize

        /// <summary>
        /// Parses a complete XML string into a GleichstellungXmlModel and returns it typed as the
        /// base XmlModel. Malformed XML, or XML whose elements do not fit the model's serialization
        /// attributes, makes XmlSerializer throw an InvalidOperationException instead of returning
        /// a partial model.
        /// </summary>
        public override XmlModel Deserialize(string xmlString)
        {
            // A serializer is built for the concrete type on every call here, whereas Serialize
            // obtains its serializer from CreateXmlSerializer with the model instance.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(GleichstellungXmlModel));
            // DtdProcessing.Prohibit makes the reader throw an XmlException as soon as the input
            // contains a DOCTYPE declaration, so no document type definition or entity from the
            // input is expanded. The cast cannot fail for a returned result because the serializer
            // was built for exactly this type.
            GleichstellungXmlModel xmlModel = (GleichstellungXmlModel)xmlSerializer.Deserialize(new XmlTextReader(new StringReader(xmlString)) { DtdProcessing = DtdProcessing.Prohibit });

            return xmlModel;
        }

        /// <summary>
        /// Writes the XML model to the writer supplied by the caller; the caller owns that writer
        /// and decides its settings and when it is flushed or closed.
        /// </summary>
        public override void Serialize(XmlModel xmlModel, XmlWriter writer)
        {
            // CreateXmlSerializer is given the model instance being written, so the serializer is
            // chosen for that object rather than fixed to one type here.
            XmlSerializer xmlSerializer = CreateXmlSerializer(xmlModel);
            // Passing an explicit namespace set stops XmlSerializer from adding its default xsi
            // and xsd declarations, and mapping the empty prefix to "Gleichstellung" lets elements
            // in that namespace be written without a prefix.
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "Gleichstellung");

            xmlSerializer.Serialize(writer, xmlModel, namespaces);
        }

        #endregion

        /// <summary>
        /// Builds a fresh module model from a deserialized XML model. Any XmlModel that is not a
        /// GleichstellungXmlModel gives null, and so does a null argument, because the is test is
        /// false for null.
        /// </summary>
        public override IWfaModuleModel GetIWfaModuleModelFromXmlModel(XmlModel xmlModuleModel)
        {
            if (!(xmlModuleModel is GleichstellungXmlModel)) return null;

            // The controller's new instance must be a GleichstellungModel; any other type makes
            // this cast throw InvalidCastException before anything is copied.
            var result = (GleichstellungModel)WfaModuleController.CreateIWfaModuleModelInstance();
            // Called before any section is copied; the section methods below dereference
            // WesentlichkeitsKriterien, Children and the typed table properties of the model
            // without null checks.
            result.InitializeModel(null);

            GleichstellungXmlModel xmlModel = (GleichstellungXmlModel)xmlModuleModel;

            // Guid.Parse throws ArgumentNullException when ExportId is missing and FormatException
            // when it is not a GUID, so an XML model without a valid id cannot be loaded at all.
            result.ExportId = Guid.Parse(xmlModel.ExportId);

            // Sections are filled one after another in the same order
            // GetXmlModelFromIWfaModuleModel writes them; the general data comes first, so the
            // three BaseModuleQuestion flags are already set when each later section asks
            // ModelHelper whether its essential criterion is enabled.
            AllgemeineDatenXmlModelToModel(result, xmlModel);
            DirekteLeistungenXmlModelToModel(result, xmlModel);
            BildungErwerbEinkommenXmlModelToModel(result, xmlModel);
            UnbezahlteArbeitXmlModelToModel(result, xmlModel);
            OeffentlicheEinnahmenXmlModelToModel(result, xmlModel);
            EntscheidungsprozesseXmlModelToModel(result, xmlModel);
            GesundheitXmlModelToModel(result, xmlModel);
            SonstigeWesentlicheAuswirkungenXmlModelToModel(result, xmlModel);
            VorblattXmlModelToModel(result, xmlModel);

            // Runs after all sections have been assigned, so the handler it activates is switched
            // on only once every loaded value is in place.
            result.ActivateModelPropertyChangedEventHandler();

            return result;
        }

        /// <summary>
        /// Copies a module model into a new GleichstellungXmlModel, the reverse of
        /// GetIWfaModuleModelFromXmlModel. Most sections write a field only when the matching model
        /// element is enabled, so hidden parts of the questionnaire keep whatever value the new XML
        /// model starts with.
        /// </summary>
        public override XmlModel GetXmlModelFromIWfaModuleModel(IWfaModuleModel moduleModel)
        {
            // A new XML model is created on each call, and the section methods append rows to its
            // lists with Add, so rows from one export cannot mix with another.
            var xml = new GleichstellungXmlModel();
            // The next line dereferences the result of this as cast, so the argument has to be a
            // GleichstellungModel.
            var model = moduleModel as GleichstellungModel;
            // ExportId is written with Guid.ToString(), the hyphenated form that Guid.Parse reads
            // back when the file is loaded again.
            xml.ExportId = model.ExportId.ToString();
            xml.Name = model.Name;
            xml.TypeId = model.TypeId;

            AllgemeineDatenModelToXmlModel(model, xml);
            DirekteLeistungenDatenModelToXmlModel(model, xml);
            BildungErwerbEinkommenDatenModelToXmlModel(model, xml);
            UnbezahlteArbeitDatenModelToXmlModel(model, xml);
            OeffentlicheEinnahmenDatenModelToXmlModel(model, xml);
            EntscheidungsprozesseDatenModelToXmlModel(model, xml);
            GesundheitDatenModelToXmlModel(model, xml);
            SonstigeWesentlicheAuswirkungenModelToXmlModel(model, xml);
            VorblattModelToXmlModel(model, xml);

            return xml;
        }

        #region Methoden zur Uebernahme der Daten zwischen Datenmodell und XmlModell

        #region Allgemeine Daten

        /// <summary>
        /// Copies the project description, the financial year and the three BaseModuleQuestion
        /// answers from the XML root into the model.
        /// </summary>
        private void AllgemeineDatenXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            model.AllgemeineDaten.Vorhabensbezeichnung = xmlModel.Vorhabensbezeichnung;
            model.AllgemeineDaten.Vorhabensart = xmlModel.Vorhabensart;
            // short.Parse throws FormatException when Laufendes_Finanzjahr is empty or not numeric
            // and OverflowException outside -32768 to 32767, which stops the whole load.
            model.AllgemeineDaten.LaufendesFinanzjahr = short.Parse(xmlModel.Laufendes_Finanzjahr);

            // Each flag goes through GetNullableBoolFromString, so these three model values can be
            // null as well as true or false; the export side writes null back as an empty string.
            model.BaseModuleQuestionFinanz = GetNullableBoolFromString(xmlModel.Abschaetzung_Finanzen);
            model.BaseModuleQuestionLeistungVerteilung = GetNullableBoolFromString(xmlModel.Abschaetzung_Gleichstellung);
            model.BaseModuleQuestionArbeitnehmer = GetNullableBoolFromString(xmlModel.Abschaetzung_Arbeit);
        }

        /// <summary>
        /// Reads the first three children of AllgemeineDaten by position; the load side sets
        /// Vorhabensbezeichnung, Vorhabensart and LaufendesFinanzjahr, so indexes 0 to 2 must keep
        /// that order for the values to round-trip.
        /// </summary>
        private void AllgemeineDatenModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            xmlModel.Vorhabensbezeichnung = model.AllgemeineDaten.Children[0].Value;
            xmlModel.Vorhabensart = model.AllgemeineDaten.Children[1].Value;
            xmlModel.Laufendes_Finanzjahr = model.AllgemeineDaten.Children[2].Value;

            // Nullable flag to text: null becomes an empty string, true becomes "J" and false
            // becomes "N". For example BaseModuleQuestionFinanz = false writes
            // Abschaetzung_Finanzen = "N", and an unanswered question writes "".
            xmlModel.Abschaetzung_Finanzen = model.BaseModuleQuestionFinanz == null ? string.Empty : model.BaseModuleQuestionFinanz.Value == true ? "J" : "N";
            xmlModel.Abschaetzung_Gleichstellung = model.BaseModuleQuestionLeistungVerteilung == null ? string.Empty : model.BaseModuleQuestionLeistungVerteilung.Value == true ? "J" : "N";
            xmlModel.Abschaetzung_Arbeit = model.BaseModuleQuestionArbeitnehmer == null ? string.Empty : model.BaseModuleQuestionArbeitnehmer.Value == true ? "J" : "N";
        }
        #endregion
        #region Direkte Leistungen

        /// <summary>
        /// Loads the direct-benefits section: the essential-criterion selection and text, then the
        /// NatuerlichePersonen and JuristischePersonen parts, each read beyond its decision only
        /// when that decision converts to true.
        /// </summary>
        private void DirekteLeistungenXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            //Aktivierung
            model.WesentlichkeitsKriterien["WES_DirekteLeistungen"].IsEnabled = ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_DirekteLeistungen");
            //Schritte
            if (model.WesentlichkeitsKriterien["WES_DirekteLeistungen"].IsEnabled)
            {
                ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_DirekteLeistungen"]).Children[0]).Answer = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_DirekteLeistungen"]).Children[0]).ConvertAnswerXmlToModel(xmlModel.Leistung_Wes);
                ((TextQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_DirekteLeistungen"]).Children[1]).Answer = xmlModel.Leistung_Txt;

                // The decision answer is stored even when it is false or null; only a true value
                // leads into the Zielgruppen, Inanspruchnahme, Sonderbestimmung and Gleichstellung
                // fields below.
                bool? directLeistungNatPersEntAntwortJaNein = GetNullableBoolFromString(xmlModel.Leistung_nat_Pers_Ent);
                ((YesNoUnknownQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Entscheidung")).Answer = directLeistungNatPersEntAntwortJaNein;

                // HasValue guards the Value access; false and null both leave every dependent NP
                // question at the value the initialised model gave it.
                if (directLeistungNatPersEntAntwortJaNein.HasValue && directLeistungNatPersEntAntwortJaNein.Value)
                {
                    ((TextQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Zielgruppen")).Answer = xmlModel.Zielgruppe_Txt;
                    // The header of the Zielgruppen table goes to the element with ID
                    // NP_ZielgruppenTabelle, while the rows further down are appended through the
                    // typed NatuerlichePersonen.Zielgruppen property.
                    ZielgruppenAnswer zielgruppenAnswer = (((ZielgruppenTable)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_ZielgruppenTabelle"))).Answer;
                    // xmlModel.Zielgruppen is dereferenced here, so an XML file whose NP decision
                    // is true must contain the Zielgruppen element.
                    zielgruppenAnswer.Titel = xmlModel.Zielgruppen.Titel;
                    zielgruppenAnswer.Bereich = xmlModel.Zielgruppen.Bereich;
                    zielgruppenAnswer.Quelle = xmlModel.Zielgruppen.Quelle;
                    // Rows are appended without clearing first, so they follow any rows the
                    // initialised model already holds; an absent or empty Details list adds none.
                    if (xmlModel.Zielgruppen != null && xmlModel.Zielgruppen.Details != null && xmlModel.Zielgruppen.Details.Count > 0)
                    {
                        foreach (var xmlZielgruppe in xmlModel.Zielgruppen.Details)
                        {
                            ZielgruppenDetailAnswer zielgruppenModel = new ZielgruppenDetailAnswer();
                            zielgruppenModel.Bereich = xmlZielgruppe.Bereich;
                            // GetNullableLongFromString turns a blank count into 0, so an empty
                            // women's or men's cell loads as 0 rather than failing.
                            zielgruppenModel.FrauenAnzahl = GetNullableLongFromString(xmlZielgruppe.Anzahl_Frauen);
                            zielgruppenModel.MaennerAnzahl = GetNullableLongFromString(xmlZielgruppe.Anzahl_Maenner);
                            zielgruppenModel.Quelle = xmlZielgruppe.Quelle;
                            model.NatuerlichePersonen.Zielgruppen.Answer.Details.Add(zielgruppenModel);
                        }
                    }

                    ((TextQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Inanspruchnahme")).Answer = xmlModel.Inanspruchnahme_Txt;
                    // Unlike the Zielgruppen table, both the Inanspruchnahme header and its rows
                    // go to the Answer object of the typed Inanspruchnahme property.
                    InanspruchnahmeAnswer inanspruchnahmeAnswer = model.NatuerlichePersonen.Inanspruchnahme.Answer;
                    inanspruchnahmeAnswer.TitelBetroffene = xmlModel.Inanspruchnahme.TitelBetroffene;
                    inanspruchnahmeAnswer.TitelBetrag = xmlModel.Inanspruchnahme.TitelBetrag;
                    inanspruchnahmeAnswer.Bereich = xmlModel.Inanspruchnahme.Bereich;
                    inanspruchnahmeAnswer.Quelle = xmlModel.Inanspruchnahme.Quelle;
                    if (xmlModel.Inanspruchnahme != null && xmlModel.Inanspruchnahme.Details != null && xmlModel.Inanspruchnahme.Details.Count > 0)
                    {
                        foreach (var xmlInanspruchnahme in xmlModel.Inanspruchnahme.Details)
                        {
                            InanspruchnahmeDetailAnswer inanspruchnahmeModel = new InanspruchnahmeDetailAnswer();
                            inanspruchnahmeModel.Bereich = xmlInanspruchnahme.Bereich;
                            // Counts and amounts all use GetNullableLongFromString, so an empty
                            // cell becomes 0 while a decimal amount such as "12.5" throws
                            // FormatException.
                            inanspruchnahmeModel.FrauenAnzahl = GetNullableLongFromString(xmlInanspruchnahme.Anz_Frauen);
                            inanspruchnahmeModel.FrauenBetrag = GetNullableLongFromString(xmlInanspruchnahme.Betr_Frauen);
                            inanspruchnahmeModel.MaennerAnzahl = GetNullableLongFromString(xmlInanspruchnahme.Anz_Maenner);
                            inanspruchnahmeModel.MaennerBetrag = GetNullableLongFromString(xmlInanspruchnahme.Betr_Maenner);
                            inanspruchnahmeModel.QuelleBetroffene = xmlInanspruchnahme.QuelleBetroffene;
                            inanspruchnahmeModel.QuelleBetrag = xmlInanspruchnahme.QuelleBetrag;
                            inanspruchnahmeAnswer.Details.Add(inanspruchnahmeModel);
                        }
                    }

                    // A nested decision: the Sonderbestimmung text is loaded only when both this
                    // answer and the NP decision above convert to true.
                    bool? sonderbestimmungEntAntwortJaNein = GetNullableBoolFromString(xmlModel.Sonderbestimmung_Ent);
                    ((YesNoUnknownQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_SonderbestimmungEntscheidung")).Answer = sonderbestimmungEntAntwortJaNein;
                    if (sonderbestimmungEntAntwortJaNein.HasValue && sonderbestimmungEntAntwortJaNein.Value)
                    {
                        ((TextQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Sonderbestimmung")).Answer = xmlModel.Sonderbestimmung_Txt;
                    }

                    ((TextQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Gleichstellung")).Answer = xmlModel.Gleichstellung_Txt;
                }

                // The JuristischePersonen part does not depend on the NatuerlichePersonen answer;
                // it is read whenever the direct-benefits criterion is enabled.
                bool? directLeistungJurPersEntAntwortJaNein = GetNullableBoolFromString(xmlModel.Leistung_jur_Pers_Ent);
                ((YesNoUnknownQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Entscheidung")).Answer = directLeistungJurPersEntAntwortJaNein;
                if (directLeistungJurPersEntAntwortJaNein.HasValue && directLeistungJurPersEntAntwortJaNein.Value)
                {
                    ((TextQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Einkommen")).Answer = xmlModel.Einkommen_jur_Pers_Txt;
                    // Both captions are set on the typed DurchschnittsEinkommen table even if the
                    // XML holds no income rows.
                    DurchschnittsEinkommenTable durchschnittsEinkommenTabellem = model.JuristischePersonen.DurchschnittsEinkommen;
                    durchschnittsEinkommenTabellem.Bereich = xmlModel.Einkommen_jur_Pers_Durchschn_Tab_Cap;
                    durchschnittsEinkommenTabellem.DurchschnittTabCaption = xmlModel.Einkommen_jur_Pers_Durchschn_Cap;
                    // Existing rows are cleared only when the XML supplies at least one row; a
                    // null or empty list keeps whatever rows the initialised model contains.
                    if (xmlModel.Beschaeftigung_Einkommen != null && xmlModel.Beschaeftigung_Einkommen.Count > 0)
                    {
                        model.JuristischePersonen.DurchschnittsEinkommen.Answer.Clear();
                        foreach (var xmlZielgruppe in xmlModel.Beschaeftigung_Einkommen)
                        {
                            // Each row is matched against the Oenaces value list by comparing the
                            // catalogue Id as a string with the XML Id, so "47" matches Id 47 but
                            // "047" or " 47" does not.
                            var oenace = Lanvarex.Wfa.Modules.Gleichstellung.Util.Wertebereichslisten.Oenaces.Where(x => x.Id.ToString() == xmlZielgruppe.Id).FirstOrDefault();
                            // A catalogue match takes only the selection and Quelle from XML; the
                            // numeric columns of that XML row are not read. A non-empty Id with no
                            // match falls through both branches and adds no row.
                            if (oenace != null)
                            {
                                DurchschnittsEinkommenAnswer durchschnittsEinkommenAnswer = new DurchschnittsEinkommenAnswer();
                                durchschnittsEinkommenAnswer.setSelectedItem(oenace);
                                durchschnittsEinkommenAnswer.Quelle = xmlZielgruppe.Quelle;
                                durchschnittsEinkommenTabellem.Answer.Add(durchschnittsEinkommenAnswer);
                            }
                            else if (xmlZielgruppe.Id == string.Empty)
                            {
                                DurchschnittsEinkommenAnswer durchschnittsEinkommenAnswer = new DurchschnittsEinkommenAnswer()
                                {
                                    DisplayName = xmlZielgruppe.Institution,
                                    DisplayAnzahlFrauen = Convert.ToInt64(xmlZielgruppe.Beschaeftigung_Vbae_Frauen),
                                    DisplayAnzahlMaenner = Convert.ToInt64(xmlZielgruppe.Beschaeftigung_Vbae_Maenner),
                                    DisplayDurchschnittFrauen = Convert.ToDouble(xmlZielgruppe.Einkommen_Frauen),
                                    DisplayDurchschnittMaenner = Convert.ToDouble(xmlZielgruppe.Einkommen_Maenner)
                                };
                                // SelectedItem is set to null explicitly after the initialiser, so
                                // the row carries no catalogue entry and only the display values
                                // above.
                                durchschnittsEinkommenAnswer.SelectedItem = null;
                                durchschnittsEinkommenAnswer.Quelle = xmlZielgruppe.Quelle;
                                durchschnittsEinkommenTabellem.Answer.Add(durchschnittsEinkommenAnswer);
                            }
                        }
                    }

                    ((TextQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Gleichstellungswirkung")).Answer = xmlModel.Gleichstellungswirkung_Txt;
                    ((TextQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Nutzer")).Answer = xmlModel.Nutzer_Txt;
                    // Unlike the Zielgruppen table, the Nutzer caption, Bereich and Quelle are
                    // copied only when the XML table has at least one detail row; rows are
                    // appended to the table's Answer.Details.
                    NutzerTable nutzerTabelle = model.JuristischePersonen.Nutzer;
                    if (xmlModel.Nutzer != null && xmlModel.Nutzer.Details != null && xmlModel.Nutzer.Details.Count > 0)
                    {
                        nutzerTabelle.Titel = xmlModel.Nutzer.Titel;
                        nutzerTabelle.Bereich = xmlModel.Nutzer.Bereich;
                        nutzerTabelle.Quelle = xmlModel.Nutzer.Quelle;
                        foreach (var xmlZielgruppe in xmlModel.Nutzer.Details)
                        {
                            NutzerDetailAnswer nutzerModel = new NutzerDetailAnswer();
                            nutzerModel.Bereich = xmlZielgruppe.Bereich;
                            nutzerModel.FrauenAnzahl = GetNullableLongFromString(xmlZielgruppe.Anzahl_Frauen);
                            nutzerModel.MaennerAnzahl = GetNullableLongFromString(xmlZielgruppe.Anzahl_Maenner);
                            nutzerModel.Quelle = xmlZielgruppe.Quelle;
                            nutzerTabelle.Answer.Details.Add(nutzerModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the direct-benefits section. Where loading tests the decision answers, this
        /// direction tests IsEnabled on each element, so what is exported depends on which
        /// questions the model currently has enabled.
        /// </summary>
        private void DirekteLeistungenDatenModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            // A disabled criterion leaves every direct-benefits field of the XML model as it was
            // created.
            if (model.WesentlichkeitsKriterien["WES_DirekteLeistungen"].IsEnabled)
            {
                xmlModel.Leistung_Wes = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_DirekteLeistungen"]).Children[0]).ConvertAnswerModelToXml();
                // Children[1] is the criterion's text question and is written only while enabled,
                // whereas the selection in Children[0] is written whenever the criterion is on.
                if (((ParentElement)model.WesentlichkeitsKriterien["WES_DirekteLeistungen"]).Children[1].IsEnabled)
                {
                    xmlModel.Leistung_Txt = ((ParentElement)model.WesentlichkeitsKriterien["WES_DirekteLeistungen"]).Children[1].Value;
                }

                // NatuerlichePersonen.IsEnabled gates all NP fields, including the decision answer
                // itself.
                if (model.NatuerlichePersonen.IsEnabled)
                {
                    // AnswerXml gives the string stored in Leistung_nat_Pers_Ent, which the load
                    // side passes to GetNullableBoolFromString.
                    xmlModel.Leistung_nat_Pers_Ent = ((YesNoUnknownQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Entscheidung")).AnswerXml;

                    // The Zielgruppen text, header and rows share the IsEnabled state of
                    // NP_Zielgruppen; FirstOrDefault is dereferenced directly, so every ID looked
                    // up in this method must exist among the children.
                    if (model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Zielgruppen").IsEnabled)
                    {
                        xmlModel.Zielgruppe_Txt = model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Zielgruppen").Value;
                        ZielgruppenTable zielgruppenTabelle = ((ZielgruppenTable)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_ZielgruppenTabelle"));
                        xmlModel.Zielgruppen.Titel = zielgruppenTabelle.Titel;
                        xmlModel.Zielgruppen.Bereich = zielgruppenTabelle.Bereich;
                        xmlModel.Zielgruppen.Quelle = zielgruppenTabelle.Quelle;
                        if (zielgruppenTabelle.Answer != null && zielgruppenTabelle.Answer.Details != null
                            && zielgruppenTabelle.Answer.Details.Count > 0)
                        {
                            // Each model row becomes one XmlZielgruppeDetail; counts are turned
                            // into text with ToString, the form GetNullableLongFromString parses
                            // on load.
                            for (int i = 0; i < zielgruppenTabelle.Answer.Details.Count; i++)
                            {
                                XmlZielgruppeDetail xmlDetail = new XmlZielgruppeDetail();
                                xmlDetail.Bereich = zielgruppenTabelle.Answer.Details[i].Bereich;
                                xmlDetail.Anzahl_Frauen = zielgruppenTabelle.Answer.Details[i].FrauenAnzahl.ToString();
                                xmlDetail.Anzahl_Maenner = zielgruppenTabelle.Answer.Details[i].MaennerAnzahl.ToString();
                                xmlDetail.Quelle = zielgruppenTabelle.Answer.Details[i].Quelle;
                                xmlModel.Zielgruppen.Details.Add(xmlDetail);
                            }
                        }
                    }

                    // Same pattern as the Zielgruppen block: text, four header fields and one XML
                    // detail per row, all gated by NP_Inanspruchnahme.
                    if (model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Inanspruchnahme").IsEnabled)
                    {
                        xmlModel.Inanspruchnahme_Txt = model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Inanspruchnahme").Value;
                        // Here the table is looked up by ID NP_InanspruchnahmeTabelle, whereas
                        // loading writes to the typed Inanspruchnahme property's Answer.
                        InanspruchnahmeTable inanspruchnahmeTabelle = ((InanspruchnahmeTable)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_InanspruchnahmeTabelle"));
                        xmlModel.Inanspruchnahme.TitelBetroffene = inanspruchnahmeTabelle.TitelBetroffene;
                        xmlModel.Inanspruchnahme.TitelBetrag = inanspruchnahmeTabelle.TitelBetrag;
                        xmlModel.Inanspruchnahme.Bereich = inanspruchnahmeTabelle.Bereich;
                        xmlModel.Inanspruchnahme.Quelle = inanspruchnahmeTabelle.Quelle;
                        if (inanspruchnahmeTabelle != null && inanspruchnahmeTabelle.Answer != null
                            && inanspruchnahmeTabelle.Answer.Details != null
                            && inanspruchnahmeTabelle.Answer.Details.Count > 0)
                        {
                            for (int i = 0; i < inanspruchnahmeTabelle.Answer.Details.Count; i++)
                            {
                                XmlInanspruchnahmeDetail xmlDetail = new XmlInanspruchnahmeDetail();
                                xmlDetail.Bereich = inanspruchnahmeTabelle.Answer.Details[i].Bereich;
                                xmlDetail.Anz_Frauen = inanspruchnahmeTabelle.Answer.Details[i].FrauenAnzahl.ToString();
                                xmlDetail.Betr_Frauen = inanspruchnahmeTabelle.Answer.Details[i].FrauenBetrag.ToString();
                                xmlDetail.Anz_Maenner = inanspruchnahmeTabelle.Answer.Details[i].MaennerAnzahl.ToString();
                                xmlDetail.Betr_Maenner = inanspruchnahmeTabelle.Answer.Details[i].MaennerBetrag.ToString();
                                xmlDetail.QuelleBetroffene = inanspruchnahmeTabelle.Answer.Details[i].QuelleBetroffene;
                                xmlDetail.QuelleBetrag = inanspruchnahmeTabelle.Answer.Details[i].QuelleBetrag;

                                xmlModel.Inanspruchnahme.Details.Add(xmlDetail);
                            }
                        }
                    }

                    // Sonderbestimmung_Ent and its text are nested: the text is written only when
                    // both NP_SonderbestimmungEntscheidung and NP_Sonderbestimmung are enabled.
                    if (model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_SonderbestimmungEntscheidung").IsEnabled)
                    {
                        xmlModel.Sonderbestimmung_Ent = ((YesNoUnknownQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_SonderbestimmungEntscheidung")).AnswerXml;

                        if (model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Sonderbestimmung").IsEnabled)
                        {
                            xmlModel.Sonderbestimmung_Txt = model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Sonderbestimmung").Value;
                        }
                    }

                    // NP_Gleichstellung is exported on its own IsEnabled state, independent of the
                    // Sonderbestimmung block above.
                    if (model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Gleichstellung").IsEnabled)
                    {
                        xmlModel.Gleichstellung_Txt = model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Gleichstellung").Value;
                    }
                }

                // The JuristischePersonen block is written under its own IsEnabled state,
                // independent of the NatuerlichePersonen block.
                if (model.JuristischePersonen.IsEnabled)
                {
                    xmlModel.Leistung_jur_Pers_Ent = ((YesNoUnknownQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Entscheidung")).AnswerXml;

                    // JP_Einkommen gates the text, both captions and all income rows of the table.
                    if (model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Einkommen").IsEnabled)
                    {
                        xmlModel.Einkommen_jur_Pers_Txt = model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Einkommen").Value;
                        xmlModel.Einkommen_jur_Pers_Durchschn_Tab_Cap = model.JuristischePersonen.DurchschnittsEinkommen.Bereich;
                        xmlModel.Einkommen_jur_Pers_Durchschn_Cap = model.JuristischePersonen.DurchschnittsEinkommen.DurchschnittTabCaption;
                        // The as cast yields null if the element with ID JP_EinkommenTabelle is
                        // not a DurchschnittsEinkommenTable, and then the null test below writes
                        // no rows.
                        DurchschnittsEinkommenTable tabelle = model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_EinkommenTabelle") as DurchschnittsEinkommenTable;
                        if (tabelle != null && tabelle.Answer != null && tabelle.Answer.Count > 0)
                        {
                            foreach (var tabellenEintrag in tabelle.Answer)
                            {
                                XmlDurchschnittsEinkommen xmlZielgruppe = new XmlDurchschnittsEinkommen();
                                // Id -1 marks a free-text row and is written as an empty string,
                                // which the load side uses to rebuild the row from Institution and
                                // the numbers; a catalogue row writes its Id, so 47 becomes "47".
                                xmlZielgruppe.Id = tabellenEintrag.Id == -1 ? string.Empty : tabellenEintrag.Id.ToString();
                                xmlZielgruppe.Institution = tabellenEintrag.DisplayName;
                                xmlZielgruppe.Beschaeftigung_Vbae_Frauen = tabellenEintrag.DisplayAnzahlFrauen.ToString();
                                xmlZielgruppe.Beschaeftigung_Vbae_Maenner = tabellenEintrag.DisplayAnzahlMaenner.ToString();
                                xmlZielgruppe.Einkommen_Frauen = tabellenEintrag.DisplayDurchschnittFrauen.ToString();
                                xmlZielgruppe.Einkommen_Maenner = tabellenEintrag.DisplayDurchschnittMaenner.ToString();
                                xmlZielgruppe.Quelle = tabellenEintrag.Quelle;
                                xmlModel.Beschaeftigung_Einkommen.Add(xmlZielgruppe);
                            }
                        }
                    }

                    if (model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Gleichstellungswirkung").IsEnabled)
                    {
                        xmlModel.Gleichstellungswirkung_Txt = model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Gleichstellungswirkung").Value;
                    }

                    // The Nutzer text, header and rows share the IsEnabled state of JP_Nutzer; the
                    // table itself is fetched by ID JP_NutzerTabelle.
                    if (model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Nutzer").IsEnabled)
                    {
                        xmlModel.Nutzer_Txt = model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Nutzer").Value;
                        NutzerTable nutzerTabelle = ((NutzerTable)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_NutzerTabelle"));
                        xmlModel.Nutzer.Titel = nutzerTabelle.Titel;
                        xmlModel.Nutzer.Bereich = nutzerTabelle.Bereich;
                        xmlModel.Nutzer.Quelle = nutzerTabelle.Quelle;

                        if (nutzerTabelle != null && nutzerTabelle.Answer != null && nutzerTabelle.Answer.Details != null
                            && nutzerTabelle.Answer.Details.Count > 0)
                        {
                            foreach (var nutzerModel in nutzerTabelle.Answer.Details)
                            {
                                XmlNutzerDetail xmlDetail = new XmlNutzerDetail();
                                xmlDetail.Bereich = nutzerModel.Bereich;
                                xmlDetail.Anzahl_Frauen = nutzerModel.FrauenAnzahl.ToString();
                                xmlDetail.Anzahl_Maenner = nutzerModel.MaennerAnzahl.ToString();
                                xmlDetail.Quelle = nutzerModel.Quelle;
                                xmlModel.Nutzer.Details.Add(xmlDetail);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Bildung, Erwerbstaetigkeit, Einkommen

        /// <summary>
        /// Loads the Bildung, Erwerbstaetigkeit and Einkommen section. After the
        /// essential-criterion fields, three parts follow, each gated by its own decision answer
        /// and independent of the others.
        /// </summary>
        private void BildungErwerbEinkommenXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            //Aktivierung
            model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"].IsEnabled = ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_BildungErwerbEinkommen");
            //Schritte
            if (model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"].IsEnabled)
            {
                ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"]).Children[0]).Answer = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"]).Children[0]).ConvertAnswerXmlToModel(xmlModel.Bildung_Erwerb_Einkommen_Wes);
                ((TextQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"]).Children[1]).Answer = xmlModel.Bildung_Erwerb_Einkommen_Txt;
                //ERWERBSTAETIGKEIT
                ((YesYesOtherNoUnknownQuestion)model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_Entscheidung")).Answer =
                         ((YesYesOtherNoUnknownQuestion)model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_Entscheidung")).ConvertXmlToModel(xmlModel.Erwerbstaetigkeit_Ent);

                // The Unselbstaendige text and rows are read only when the raw
                // Erwerbstaetigkeit_Ent string is exactly "J"; the converted answer above is not
                // consulted, so any other code, including lower-case "j", skips them.
                if (!string.IsNullOrEmpty(xmlModel.Erwerbstaetigkeit_Ent) && xmlModel.Erwerbstaetigkeit_Ent.Equals("J"))
                {
                    ((TextQuestion)model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_Unselbstaendige")).Answer = xmlModel.Erwerbstaetigkeit_Txt;
                    // Rows are replaced rather than appended when the XML list has at least one
                    // entry; otherwise the existing rows stay.
                    if (xmlModel.Unselbst_Beschaeftigung != null && xmlModel.Unselbst_Beschaeftigung.Count > 0)
                    {
                        model.Erwerbstaetigkeit.Unselbstaendige.Answer.Clear();
                        foreach (var xmlUnselbstaendige in xmlModel.Unselbst_Beschaeftigung)
                        {
                            // Same catalogue lookup by Id string as the income table; a non-empty
                            // Id without a match adds no row.
                            var oenace = Lanvarex.Wfa.Modules.Gleichstellung.Util.Wertebereichslisten.Oenaces.Where(x => x.Id.ToString() == xmlUnselbstaendige.Id).FirstOrDefault();
                            if (oenace != null)
                            {
                                UnselbstaendigeAnswer unselbstaendigeAnswer = new UnselbstaendigeAnswer();
                                unselbstaendigeAnswer.setSelectedItem(oenace);
                                // Unlike the DurchschnittsEinkommen table, a catalogue row here
                                // also takes its counts and its expected women's share from the
                                // XML, each 0 when blank.
                                unselbstaendigeAnswer.FrauenAnzahl = GetNullableLongFromString(xmlUnselbstaendige.Arbeitsplatze_Vbae_Frauen);
                                unselbstaendigeAnswer.MaennerAnzahl = GetNullableLongFromString(xmlUnselbstaendige.Arbeitsplatze_Vbae_Maenner);
                                unselbstaendigeAnswer.FrauenAnteilBeschErwartet = GetNullableLongFromString(xmlUnselbstaendige.Frauenanteil_Besch_Erwartet);
                                unselbstaendigeAnswer.Quelle = xmlUnselbstaendige.Quelle;
                                model.Erwerbstaetigkeit.Unselbstaendige.Answer.Add(unselbstaendigeAnswer);
                            }
                            else if (xmlUnselbstaendige.Id == string.Empty)
                            {
                                // A row with an empty Id keeps its Wirtschaftszweig text as
                                // DisplayName and converts its numbers the same way as a catalogue
                                // row.
                                UnselbstaendigeAnswer unselbstaendigeAnswer = new UnselbstaendigeAnswer()
                                {
                                    DisplayName = xmlUnselbstaendige.Wirtschaftszweig,
                                    FrauenAnzahl = GetNullableLongFromString(xmlUnselbstaendige.Arbeitsplatze_Vbae_Frauen),
                                    MaennerAnzahl = GetNullableLongFromString(xmlUnselbstaendige.Arbeitsplatze_Vbae_Maenner),
                                    FrauenAnteilBeschErwartet = GetNullableLongFromString(xmlUnselbstaendige.Frauenanteil_Besch_Erwartet),
                                    Quelle = xmlUnselbstaendige.Quelle
                                };
                                unselbstaendigeAnswer.SelectedItem = null;
                                unselbstaendigeAnswer.Quelle = xmlUnselbstaendige.Quelle;
                                model.Erwerbstaetigkeit.Unselbstaendige.Answer.Add(unselbstaendigeAnswer);
                            }
                        }
                    }
                }

                //BILDUNGSZUGANG
                bool? bildungEntAntwortJaNein = GetNullableBoolFromString(xmlModel.Bildungszugang_Ent);
                ((YesNoUnknownQuestion)model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Entscheidung")).Answer = bildungEntAntwortJaNein;
                // The Bildung part is read only when Bildungszugang_Ent converts to true, whatever
                // the Erwerbstaetigkeit answer was.
                if (bildungEntAntwortJaNein.HasValue && bildungEntAntwortJaNein.Value)
                {
                    ((TextQuestion)model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Schultyp")).Answer = xmlModel.Bildung_Txt;
                    // The Schultypen title goes onto the Answer of the element with ID
                    // BI_SchultypTabelle, while rows are appended through model.Bildung.Schultypen
                    // without clearing first.
                    SchultypenAnswer schultypenAnswer = ((SchultypenTable)model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_SchultypTabelle")).Answer;
                    schultypenAnswer.Titel = xmlModel.Schultypen.Titel;

                    // Each XML field maps to one numeric property via GetNullableLongFromString,
                    // so the Neuanfaenger and Abschluesse values for all, women and men each load
                    // as 0 when blank.
                    if (xmlModel.Schultypen.Details != null && xmlModel.Schultypen.Details.Count > 0)
                    {
                        foreach (var xmlEintrag in xmlModel.Schultypen.Details)
                        {
                            SchultypenDetailAnswer schultypenDetailAnswer = new SchultypenDetailAnswer();
                            schultypenDetailAnswer.Bezeichnung = xmlEintrag.Schultyp;
                            schultypenDetailAnswer.Abschluss = xmlEintrag.Abschluss;
                            schultypenDetailAnswer.NeuanfaengeAnzahl = GetNullableLongFromString(xmlEintrag.Neuanfaenger);
                            schultypenDetailAnswer.NeuanfaengeFrauenAnteil = GetNullableLongFromString(xmlEintrag.Neuanfaenger_Frauen);
                            schultypenDetailAnswer.NeuanfaengeMaennerAnteil = GetNullableLongFromString(xmlEintrag.Neuanfaenger_Maenner);
                            schultypenDetailAnswer.AbschluesseAnzahl = GetNullableLongFromString(xmlEintrag.Abschluesse);
                            schultypenDetailAnswer.AbschluesseFrauenAnteil = GetNullableLongFromString(xmlEintrag.Abschluesse_Frauen);
                            schultypenDetailAnswer.AbschluesseMaennerAnteil = GetNullableLongFromString(xmlEintrag.Abschluesse_Maenner);
                            model.Bildung.Schultypen.Answer.Details.Add(schultypenDetailAnswer);
                        }
                    }

                    ((TextQuestion)model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Gleichstellung")).Answer = xmlModel.Bildungsgleichstellung_Txt;
                }

                //EINKOMMEN
                bool? einkommenEntAntwortJaNein = GetNullableBoolFromString(xmlModel.Einkommen_Ent);
                ((YesNoUnknownQuestion)model.Einkommen.Children.FirstOrDefault(item => item.ID == "EIN_Entscheidung")).Answer = einkommenEntAntwortJaNein;
                // The Einkommen part is likewise read only when its own decision converts to true.
                if (einkommenEntAntwortJaNein.HasValue && einkommenEntAntwortJaNein.Value)
                {
                    if (xmlModel.Einkommen != null && xmlModel.Einkommen.Count > 0)
                    {
                        model.Einkommen.EinkommenVerteilung.Answer.Clear();
                        foreach (var xmlEinkommen in xmlModel.Einkommen)
                        {
                            var oenace = Lanvarex.Wfa.Modules.Gleichstellung.Util.Wertebereichslisten.Oenaces.Where(x => x.Id.ToString() == xmlEinkommen.Id).FirstOrDefault();
                            if (oenace != null)
                            {
                                EinkommenVerteilungAnswer verteilungAnswer = new EinkommenVerteilungAnswer();
                                verteilungAnswer.setSelectedItem(oenace);
                                // For a catalogue row only the three expected values are taken,
                                // copied as strings without conversion; the Derzeit values of the
                                // XML row are not read.
                                verteilungAnswer.EinkommenFrauenErwartet = xmlEinkommen.Einkommen_Frauen_Erwartet;
                                verteilungAnswer.EinkommenMaennerErwartet = xmlEinkommen.Einkommen_Maenner_Erwartet;
                                verteilungAnswer.EinkommenDifferenzErwartet = xmlEinkommen.Einkommen_Differenz_Erwartet;
                                model.Einkommen.EinkommenVerteilung.Answer.Add(verteilungAnswer);
                            }
                            else if (xmlEinkommen.Id == string.Empty)
                            {
                                // A free-text row also reads Einkommen_Frauen_Derzeit and
                                // Einkommen_Maenner_Derzeit with Convert.ToInt64 (0 for null, an
                                // exception for an empty string), while the expected values stay
                                // strings.
                                EinkommenVerteilungAnswer verteilungAnswer = new EinkommenVerteilungAnswer()
                                {
                                    DisplayName = xmlEinkommen.Wirtschaftszweig,
                                    EinkommenFrauenDerzeit = Convert.ToInt64(xmlEinkommen.Einkommen_Frauen_Derzeit),
                                    EinkommenMaennerDerzeit = Convert.ToInt64(xmlEinkommen.Einkommen_Maenner_Derzeit),
                                    EinkommenFrauenErwartet = xmlEinkommen.Einkommen_Frauen_Erwartet,
                                    EinkommenMaennerErwartet = xmlEinkommen.Einkommen_Maenner_Erwartet,
                                    EinkommenDifferenzErwartet = xmlEinkommen.Einkommen_Differenz_Erwartet
                                };
                                verteilungAnswer.SelectedItem = null;
                                model.Einkommen.EinkommenVerteilung.Answer.Add(verteilungAnswer);
                            }
                        }
                    }

                    ((TextQuestion)model.Einkommen.Children.FirstOrDefault(item => item.ID == "EIN_Text")).Answer = xmlModel.Einkommen_Txt;
                }
            }
        }

        /// <summary>
        /// Writes the Bildung, Erwerbstaetigkeit and Einkommen section, each part under its own
        /// IsEnabled state inside the enabled criterion.
        /// </summary>
        private void BildungErwerbEinkommenDatenModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            if (model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"].IsEnabled)
            {
                xmlModel.Bildung_Erwerb_Einkommen_Wes = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"]).Children[0]).ConvertAnswerModelToXml();
                if (((ParentElement)model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"]).Children[1].IsEnabled)
                {
                    xmlModel.Bildung_Erwerb_Einkommen_Txt = ((ParentElement)model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"]).Children[1].Value;
                }

                if (model.Erwerbstaetigkeit.IsEnabled)
                {
                    xmlModel.Erwerbstaetigkeit_Ent = ((YesYesOtherNoUnknownQuestion)model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_Entscheidung")).AnswerXml;
                    // ER_Unselbstaendige gates both its text and the rows of the element with ID
                    // ER_UnselbstaendigeTabelle.
                    if (model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_Unselbstaendige").IsEnabled)
                    {
                        xmlModel.Erwerbstaetigkeit_Txt = model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_Unselbstaendige").Value;
                        UnselbstaendigeTable tabelle = model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_UnselbstaendigeTabelle") as UnselbstaendigeTable;
                        if (tabelle != null && tabelle.Answer != null && tabelle.Answer.Count > 0)
                        {
                            for (int i = 0; i < tabelle.Answer.Count; i++)
                            {
                                XmlUnselbstaendige xmlUnselbstaendige = new XmlUnselbstaendige();
                                // Id -1 becomes an empty string so loading rebuilds the row from
                                // Wirtschaftszweig; any other Id is written as its decimal text.
                                xmlUnselbstaendige.Id = tabelle.Answer[i].Id == -1 ? string.Empty : tabelle.Answer[i].Id.ToString();
                                xmlUnselbstaendige.Wirtschaftszweig = tabelle.Answer[i].DisplayName;
                                xmlUnselbstaendige.Arbeitsplatze_Vbae_Frauen = tabelle.Answer[i].FrauenAnzahl.ToString();
                                xmlUnselbstaendige.Arbeitsplatze_Vbae_Maenner = tabelle.Answer[i].MaennerAnzahl.ToString();
                                xmlUnselbstaendige.Frauenanteil_Besch_Erwartet = tabelle.Answer[i].FrauenAnteilBeschErwartet.ToString();
                                xmlUnselbstaendige.Quelle = tabelle.Answer[i].Quelle;
                                xmlModel.Unselbst_Beschaeftigung.Add(xmlUnselbstaendige);
                            }
                        }
                    }
                }

                // The Bildung part is written under its own IsEnabled state, independent of the
                // Erwerbstaetigkeit part above.
                if (model.Bildung.IsEnabled)
                {
                    xmlModel.Bildungszugang_Ent = ((YesNoUnknownQuestion)model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Entscheidung")).AnswerXml;

                    // BI_Schultyp gates the text, the table and BI_Gleichstellung below, so
                    // Bildungsgleichstellung_Txt is written only when BI_Schultyp is enabled as
                    // well.
                    if (model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Schultyp").IsEnabled)
                    {
                        xmlModel.Bildung_Txt = model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Schultyp").Value;
                        SchultypenTable schultypenTabelle = model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_SchultypTabelle") as SchultypenTable;
                        xmlModel.Schultypen.Titel = schultypenTabelle.Titel;
                        // schultypenTabelle comes from an as cast and is dereferenced for its
                        // title first, so the element with ID BI_SchultypTabelle must be a
                        // SchultypenTable.
                        if (schultypenTabelle.Answer.Details != null && schultypenTabelle.Answer.Details.Count > 0)
                        {
                            for (int i = 0; i < schultypenTabelle.Answer.Details.Count; i++)
                            {
                                XmlSchultypenDetail detail = new XmlSchultypenDetail();
                                detail.Schultyp = schultypenTabelle.Answer.Details[i].Bezeichnung;
                                detail.Abschluss = schultypenTabelle.Answer.Details[i].Abschluss;
                                detail.Neuanfaenger = schultypenTabelle.Answer.Details[i].NeuanfaengeAnzahl.ToString();
                                detail.Neuanfaenger_Frauen = schultypenTabelle.Answer.Details[i].NeuanfaengeFrauenAnteil.ToString();
                                detail.Neuanfaenger_Maenner = schultypenTabelle.Answer.Details[i].NeuanfaengeMaennerAnteil.ToString();
                                detail.Abschluesse = schultypenTabelle.Answer.Details[i].AbschluesseAnzahl.ToString();
                                detail.Abschluesse_Frauen = schultypenTabelle.Answer.Details[i].AbschluesseFrauenAnteil.ToString();
                                detail.Abschluesse_Maenner = schultypenTabelle.Answer.Details[i].AbschluesseMaennerAnteil.ToString();
                                xmlModel.Schultypen.Details.Add(detail);
                            }
                        }

                        if (model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Gleichstellung").IsEnabled)
                        {
                            xmlModel.Bildungsgleichstellung_Txt = model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Gleichstellung").Value;
                        }
                    }
                }

                if (model.Einkommen.IsEnabled)
                {
                    xmlModel.Einkommen_Ent = ((YesNoUnknownQuestion)model.Einkommen.Children.FirstOrDefault(item => item.ID == "EIN_Entscheidung")).AnswerXml;

                    // The Einkommen rows and Einkommen_Txt are both gated by the table element
                    // EIN_VerteilungTabelle rather than by the text element EIN_Text.
                    if (model.Einkommen.Children.FirstOrDefault(item => item.ID == "EIN_VerteilungTabelle").IsEnabled)
                    {
                        EinkommenVerteilungTable tabelle = model.Einkommen.Children.FirstOrDefault(item => item.ID == "EIN_VerteilungTabelle") as EinkommenVerteilungTable;

                        if (tabelle != null && tabelle.Answer != null && tabelle.Answer.Count > 0)
                        {
                            foreach (var tabelleEintrag in tabelle.Answer)
                            {
                                XmlEinkommenverteilung xmlEinkommen = new XmlEinkommenverteilung();
                                xmlEinkommen.Id = tabelleEintrag.Id == -1 ? string.Empty : tabelleEintrag.Id.ToString();
                                xmlEinkommen.Wirtschaftszweig = tabelleEintrag.DisplayName;
                                xmlEinkommen.Einkommen_Frauen_Derzeit = tabelleEintrag.EinkommenFrauenDerzeit.ToString();
                                // Expected incomes are copied as strings, the same form in which
                                // the load side reads them back, while the current incomes are
                                // turned into text with ToString.
                                xmlEinkommen.Einkommen_Frauen_Erwartet = tabelleEintrag.EinkommenFrauenErwartet;
                                xmlEinkommen.Einkommen_Maenner_Derzeit = tabelleEintrag.EinkommenMaennerDerzeit.ToString();
                                xmlEinkommen.Einkommen_Maenner_Erwartet = tabelleEintrag.EinkommenMaennerErwartet;
                                xmlEinkommen.Einkommen_Differenz_Erwartet = tabelleEintrag.EinkommenDifferenzErwartet;
                                xmlModel.Einkommen.Add(xmlEinkommen);
                            }
                        }

                        xmlModel.Einkommen_Txt = model.Einkommen.Children.FirstOrDefault(item => item.ID == "EIN_Text").Value;
                    }
                }
            }
        }
        #endregion
        #region Unbezahlte Arbeit

        /// <summary>
        /// Loads the Unbezahlte Arbeit section. Apart from the criterion, nothing here depends on a
        /// decision answer: the text and table are read whenever the criterion is enabled.
        /// </summary>
        private void UnbezahlteArbeitXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            //Aktivierung
            model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"].IsEnabled = ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_UnbezahlteArbeit");
            //Schritte
            if (model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"].IsEnabled)
            {
                ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"]).Children[0]).Answer = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"]).Children[0]).ConvertAnswerXmlToModel(xmlModel.Unbezahlte_Arbeit_Wes);
                ((TextQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"]).Children[1]).Answer = xmlModel.Unbezahlte_Arbeit_Txt;

                ((TextQuestion)model.Arbeit.Children.FirstOrDefault(item => item.ID == "UA_VerteilungText")).Answer = xmlModel.Arbeitsverteilung_Txt;
                // The header fields are read from xmlModel.Arbeitsverteilung without a null test,
                // so that element must be present whenever this criterion is enabled.
                ArbeitVerteilungAnswer arbeitVerteilungAnswer = ((ArbeitVerteilungTable)model.Arbeit.Children.FirstOrDefault(item => item.ID == "UA_VerteilungTabelle")).Answer;
                arbeitVerteilungAnswer.Titel = xmlModel.Arbeitsverteilung.Titel;
                arbeitVerteilungAnswer.Bereich = xmlModel.Arbeitsverteilung.Bereich;
                arbeitVerteilungAnswer.Quelle = xmlModel.Arbeitsverteilung.Quelle;
                // Rows are appended to the table's Answer.Details, not cleared first, when the XML
                // has any.
                if (xmlModel.Arbeitsverteilung.Details != null && xmlModel.Arbeitsverteilung.Details.Count > 0)
                {
                    foreach (var xmlArbeitVerteilung in xmlModel.Arbeitsverteilung.Details)
                    {
                        ArbeitVerteilungDetailAnswer arbeitVerteilungDetailAnswer = new ArbeitVerteilungDetailAnswer();
                        arbeitVerteilungDetailAnswer.Bereich = xmlArbeitVerteilung.Bereich;
                        // These counts use Convert.ToInt64 directly: a null count gives 0, but an
                        // empty string throws FormatException, unlike the
                        // GetNullableLongFromString path used in most other tables.
                        arbeitVerteilungDetailAnswer.FrauenAnzahl = Convert.ToInt64(xmlArbeitVerteilung.Anzahl_Frauen);
                        arbeitVerteilungDetailAnswer.MaennerAnzahl = Convert.ToInt64(xmlArbeitVerteilung.Anzahl_Maenner);
                        arbeitVerteilungDetailAnswer.Quelle = xmlArbeitVerteilung.Quelle;
                        arbeitVerteilungAnswer.Details.Add(arbeitVerteilungDetailAnswer);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the Unbezahlte Arbeit section; text, header and rows all follow
        /// model.Arbeit.IsEnabled inside the enabled criterion.
        /// </summary>
        private void UnbezahlteArbeitDatenModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            if (model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"].IsEnabled)
            {
                xmlModel.Unbezahlte_Arbeit_Wes = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"]).Children[0]).ConvertAnswerModelToXml();
                if (((ParentElement)model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"]).Children[1].IsEnabled)
                {
                    xmlModel.Unbezahlte_Arbeit_Txt = ((ParentElement)model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"]).Children[1].Value;
                }

                if (model.Arbeit.IsEnabled)
                {
                    xmlModel.Arbeitsverteilung_Txt = model.Arbeit.Children.FirstOrDefault(item => item.ID == "UA_VerteilungText").Value;
                    ArbeitVerteilungTable arbeitsVerteilungTabelle = (ArbeitVerteilungTable)model.Arbeit.Children.FirstOrDefault(item => item.ID == "UA_VerteilungTabelle");
                    xmlModel.Arbeitsverteilung.Titel = arbeitsVerteilungTabelle.Titel;
                    xmlModel.Arbeitsverteilung.Bereich = arbeitsVerteilungTabelle.Bereich;
                    xmlModel.Arbeitsverteilung.Quelle = arbeitsVerteilungTabelle.Quelle;
                    // The rows come from the table's Details collection, and every entry is
                    // written without a filled check.
                    foreach (var arbeitVerteilungEintrag in arbeitsVerteilungTabelle.Details)
                    {
                        XmlArbeitVerteilungDetail xmlArbeitVerteilungEintrag = new XmlArbeitVerteilungDetail();
                        xmlArbeitVerteilungEintrag.Bereich = arbeitVerteilungEintrag.Bereich;
                        xmlArbeitVerteilungEintrag.Anzahl_Frauen = arbeitVerteilungEintrag.FrauenAnzahl.ToString();
                        xmlArbeitVerteilungEintrag.Anzahl_Maenner = arbeitVerteilungEintrag.MaennerAnzahl.ToString();
                        xmlArbeitVerteilungEintrag.Quelle = arbeitVerteilungEintrag.Quelle;
                        xmlModel.Arbeitsverteilung.Details.Add(xmlArbeitVerteilungEintrag);
                    }
                }
            }
        }
        #endregion
        #region Oeffentliche Einnahmen / Einkommenssteuer

        /// <summary>
        /// Loads the Oeffentliche Einnahmen section: after the criterion, the income-tax decision
        /// decides whether the distribution table, the exceptions and the two closing texts are
        /// read.
        /// </summary>
        private void OeffentlicheEinnahmenXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            //Aktivierung
            model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"].IsEnabled = ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_OeffentlicheEinnahmen");
            //Schritte
            if (model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"].IsEnabled)
            {
                ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"]).Children[0]).Answer = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"]).Children[0]).ConvertAnswerXmlToModel(xmlModel.Oeffentliche_Einnahmen_Wes);
                ((TextQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"]).Children[1]).Answer = xmlModel.Oeffentliche_Einnahmen_Txt;

                bool? einkommenssteuerJaNeinAntwort = GetNullableBoolFromString(xmlModel.Einkommenssteuer_Ent);
                ((YesNoUnknownQuestion)model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Entscheidung")).Answer = einkommenssteuerJaNeinAntwort;
                if (einkommenssteuerJaNeinAntwort.HasValue && einkommenssteuerJaNeinAntwort.Value)
                {
                    ((TextQuestion)model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Verteilung")).Answer = xmlModel.Einkommenssteuer_Txt;
                    SteuerAusnahmenTable steuerVerteilungTabelle = model.Steuer.Verteilung;
                    // The distribution table reuses the Steuerbeguenstigten helper, so each XML
                    // entry becomes one SteuerAusnahmenAnswer with its Instrument stored as
                    // Bereich.
                    SteuerbeguenstigtenXmlModelToModel(model.Steuer.Verteilung.Answer, xmlModel.Einkommensteuer_Steueraufkommen);
                    steuerVerteilungTabelle.AuswirkungenSteuerBeguenstigteBetrag = xmlModel.Est_AuswirkungenSteuerBetrag_Cap;
                    steuerVerteilungTabelle.AuswirkungenSteuerBeguenstigteBetroffene = xmlModel.Est_AuswirkungenSteuerBetroffene_Cap;
                    steuerVerteilungTabelle.SteuerTabCapt = xmlModel.Est_AuswirkungenSteuerBetroffeneTab_Cap;

                    // GetBoolFromString maps only "J" to true, so "J" skips the block below and
                    // any other value, including an empty or missing one, loads the Ausnahmen
                    // rows, text and captions.
                    bool keineSteuerAusnahmenGeplant = GetBoolFromString(xmlModel.Est_Keine_Ausnahme_Geplant);
                    ((AusnahmebestimmungQuestion)model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_AusnahmenEntscheidung")).Answer = keineSteuerAusnahmenGeplant;
                    if (!keineSteuerAusnahmenGeplant)
                    {
                        // The Ausnahmen rows replace the existing ones only when the XML list has
                        // entries; the helper leaves the table alone otherwise.
                        SteuerbeguenstigtenXmlModelToModel(model.Steuer.Ausnahmen.Answer, xmlModel.Einkommensteuer_Steuerbeguenstigte);
                        ((TextQuestion)model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_AusnahmenText")).Answer = xmlModel.Est_Ausnahme_Txt;
                        SteuerAusnahmenTable ausnahmeTabelle = model.Steuer.Ausnahmen;
                        ausnahmeTabelle.AuswirkungenSteuerBeguenstigteBetrag = xmlModel.Est_AuswirkungenSteuerBeguenstigteBetrag_Cap;
                        ausnahmeTabelle.AuswirkungenSteuerBeguenstigteBetroffene = xmlModel.Est_AuswirkungenSteuerBeguenstigteBetroffene_Cap;
                        ausnahmeTabelle.SteuerTabCapt = xmlModel.Est_AuswirkungenSteuerBeguenstigteBetroffeneTab_Cap;
                    }

                    ((TextQuestion)model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Anreize")).Answer = xmlModel.Est_Anreiz_Txt;
                    ((TextQuestion)model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Einkommensannaeherung")).Answer = xmlModel.Einkommensannaeherung_Txt;
                }
            }
        }

        /// <summary>
        /// Writes the Oeffentliche Einnahmen section. Everything past the decision answer,
        /// including the exceptions flag and the two closing texts, depends on ST_Verteilung being
        /// enabled.
        /// </summary>
        private void OeffentlicheEinnahmenDatenModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            if (model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"].IsEnabled)
            {
                xmlModel.Oeffentliche_Einnahmen_Wes = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"]).Children[0]).ConvertAnswerModelToXml();
                if (((ParentElement)model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"]).Children[1].IsEnabled)
                {
                    xmlModel.Oeffentliche_Einnahmen_Txt = ((ParentElement)model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"]).Children[1].Value;
                }

                // model.Steuer.IsEnabled gates even the decision answer Einkommenssteuer_Ent.
                if (model.Steuer.IsEnabled)
                {
                    xmlModel.Einkommenssteuer_Ent = ((YesNoUnknownQuestion)model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Entscheidung")).AnswerXml;

                    if (model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Verteilung").IsEnabled)
                    {
                        xmlModel.Einkommenssteuer_Txt = model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Verteilung").Value;
                        SteuerAusnahmenTable steuerVerteilungTabelle = model.Steuer.Verteilung;
                        // Distribution rows are written with the same helper as the exception
                        // rows, into Einkommensteuer_Steueraufkommen.
                        SteuerbeguenstigungDatenModelToXmlModel(steuerVerteilungTabelle.Answer, xmlModel.Einkommensteuer_Steueraufkommen);
                        xmlModel.Est_AuswirkungenSteuerBetroffeneTab_Cap = steuerVerteilungTabelle.SteuerTabCapt;
                        xmlModel.Est_AuswirkungenSteuerBetroffene_Cap = steuerVerteilungTabelle.AuswirkungenSteuerBeguenstigteBetroffene;
                        xmlModel.Est_AuswirkungenSteuerBetrag_Cap = steuerVerteilungTabelle.AuswirkungenSteuerBeguenstigteBetrag;

                        // The exceptions flag is written whenever ST_Verteilung is enabled; the
                        // exception rows and their captions follow only when ST_AusnahmenText is
                        // enabled too.
                        xmlModel.Est_Keine_Ausnahme_Geplant = ((AusnahmebestimmungQuestion)model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_AusnahmenEntscheidung")).AnswerXml;
                        if (model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_AusnahmenText").IsEnabled)
                        {
                            xmlModel.Est_Ausnahme_Txt = model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_AusnahmenText").Value;
                            SteuerAusnahmenTable steuerAusnahmenTabelle = model.Steuer.Ausnahmen;
                            xmlModel.Est_AuswirkungenSteuerBeguenstigteBetrag_Cap = steuerAusnahmenTabelle.AuswirkungenSteuerBeguenstigteBetrag;
                            xmlModel.Est_AuswirkungenSteuerBeguenstigteBetroffene_Cap = steuerAusnahmenTabelle.AuswirkungenSteuerBeguenstigteBetroffene;
                            xmlModel.Est_AuswirkungenSteuerBeguenstigteBetroffeneTab_Cap = steuerAusnahmenTabelle.SteuerTabCapt;
                            SteuerbeguenstigungDatenModelToXmlModel(steuerAusnahmenTabelle.Answer, xmlModel.Einkommensteuer_Steuerbeguenstigte);
                        }

                        // Both closing texts are written without their own IsEnabled check, unlike
                        // the other texts in this method.
                        xmlModel.Est_Anreiz_Txt = model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Anreize").Value;
                        xmlModel.Einkommensannaeherung_Txt = model.Steuer.Children.FirstOrDefault(item => item.ID == "ST_Einkommensannaeherung").Value;
                    }
                }
            }
        }
        #endregion
        #region Entscheidungsprozesse

        /// <summary>
        /// Loads the Entscheidungsprozesse section: the criterion, the Beteiligung text and the
        /// Beteiligung rows, with no decision answer in between.
        /// </summary>
        private void EntscheidungsprozesseXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            //Aktivierung
            model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"].IsEnabled = ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_Entscheidungsprozesse");
            //Schritte
            if (model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"].IsEnabled)
            {
                ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"]).Children[0]).Answer = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"]).Children[0]).ConvertAnswerXmlToModel(xmlModel.Entscheidungsprozess_Wes);
                ((TextQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"]).Children[1]).Answer = xmlModel.Entscheidungsprozess_Txt;

                ((TextQuestion)model.Prozesse.Children.FirstOrDefault(item => item.ID == "EP_Beteiligung")).Answer = xmlModel.Beteiligung_Txt;
                if (xmlModel.Beteiligung != null && xmlModel.Beteiligung.Count > 0)
                {
                    // Rows are replaced when the XML holds at least one; the current and expected
                    // counts for women and men each load as 0 when blank.
                    model.Prozesse.Beteiligung.Answer.Clear();
                    foreach (var xmlBeteiligung in xmlModel.Beteiligung)
                    {
                        BeteiligungAnswer answer = new BeteiligungAnswer();
                        answer.InstitutionGremiumPosition = xmlBeteiligung.InstitutionGremiumPosition;
                        answer.AnzahlFrauenDerzeit = GetNullableLongFromString(xmlBeteiligung.Derzeit_Anzahl_Frauen);
                        answer.AnzahlMaennerDerzeit = GetNullableLongFromString(xmlBeteiligung.Derzeit_Anzahl_Maenner);
                        answer.AnzahlFrauenErwartet = GetNullableLongFromString(xmlBeteiligung.Erwartet_Anzahl_Frauen);
                        answer.AnzahlMaennerErwartet = GetNullableLongFromString(xmlBeteiligung.Erwartet_Anzahl_Maenner);
                        answer.Quelle = xmlBeteiligung.Quelle;
                        model.Prozesse.Beteiligung.Answer.Add(answer);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the Entscheidungsprozesse section under model.Prozesse.IsEnabled; the table is
        /// fetched by ID EP_BeteiligungTabelle and its rows skipped if that element is not a
        /// BeteiligungTable.
        /// </summary>
        private void EntscheidungsprozesseDatenModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            if (model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"].IsEnabled)
            {
                xmlModel.Entscheidungsprozess_Wes = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"]).Children[0]).ConvertAnswerModelToXml();
                if (((ParentElement)model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"]).Children[1].IsEnabled)
                {
                    xmlModel.Entscheidungsprozess_Txt = ((ParentElement)model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"]).Children[1].Value;
                }

                if (model.Prozesse.IsEnabled)
                {
                    xmlModel.Beteiligung_Txt = model.Prozesse.Children.FirstOrDefault(item => item.ID == "EP_Beteiligung").Value;
                    BeteiligungTable beteiligungTabelle = model.Prozesse.Children.FirstOrDefault(item => item.ID == "EP_BeteiligungTabelle") as BeteiligungTable;
                    if (beteiligungTabelle != null && beteiligungTabelle.Answer != null && beteiligungTabelle.Answer.Count > 0)
                    {
                        foreach (var tabelleEintrag in beteiligungTabelle.Answer)
                        {
                            XmlBeteiligung xmlBeteiligung = new XmlBeteiligung();
                            xmlBeteiligung.InstitutionGremiumPosition = tabelleEintrag.InstitutionGremiumPosition;
                            // Each count is written with ToString, giving the text that
                            // GetNullableLongFromString reads back on load.
                            xmlBeteiligung.Derzeit_Anzahl_Frauen = tabelleEintrag.AnzahlFrauenDerzeit.ToString();
                            xmlBeteiligung.Derzeit_Anzahl_Maenner = tabelleEintrag.AnzahlMaennerDerzeit.ToString();
                            xmlBeteiligung.Erwartet_Anzahl_Frauen = tabelleEintrag.AnzahlFrauenErwartet.ToString();
                            xmlBeteiligung.Erwartet_Anzahl_Maenner = tabelleEintrag.AnzahlMaennerErwartet.ToString();
                            xmlBeteiligung.Quelle = tabelleEintrag.Quelle;
                            xmlModel.Beteiligung.Add(xmlBeteiligung);
                        }
                    }
                }
            }
        }
        #endregion
        #region Gesundheitsauswirkungen

        /// <summary>
        /// Loads the Gesundheit section; both texts are read whenever the criterion is enabled.
        /// </summary>
        private void GesundheitXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            //Aktivierung
            model.WesentlichkeitsKriterien["WES_Gesundheit"].IsEnabled = ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_Gesundheit");
            //Schritte
            if (model.WesentlichkeitsKriterien["WES_Gesundheit"].IsEnabled)
            {
                ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_Gesundheit"]).Children[0]).Answer = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_Gesundheit"]).Children[0]).ConvertAnswerXmlToModel(xmlModel.Gesundheit_Wes);
                ((TextQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_Gesundheit"]).Children[1]).Answer = xmlModel.Gesundheit_Txt;

                ((TextQuestion)model.Gesundheit.Children.FirstOrDefault(item => item.ID == "GE_Anzahl")).Answer = xmlModel.Gesundheit_Anzahl_Txt;
                ((TextQuestion)model.Gesundheit.Children.FirstOrDefault(item => item.ID == "GE_Bereich")).Answer = xmlModel.Gesundheitsbereich_Txt;
                // Caption fields and rows are loaded only together, when the XML table has at
                // least one detail row; rows are appended to the table's Answer.Details.
                if (xmlModel.Gesundheitsbereich != null && xmlModel.Gesundheitsbereich.Details != null && xmlModel.Gesundheitsbereich.Details.Count > 0)
                {
                    GesundheitBereichAnswer tabelle = ((GesundheitBereichTable)model.Gesundheit.Children.FirstOrDefault(item => item.ID == "GE_BereichTabelle")).Answer;
                    tabelle.Titel = xmlModel.Gesundheitsbereich.Titel;
                    tabelle.Bereich = xmlModel.Gesundheitsbereich.Bereich;
                    tabelle.Betroffene = xmlModel.Gesundheitsbereich.Betroffene;
                    tabelle.Quelle = xmlModel.Gesundheitsbereich.Quelle;
                    foreach (var xmlTabellenEintrag in xmlModel.Gesundheitsbereich.Details)
                    {
                        GesundheitBereichDetailAnswer answer = new GesundheitBereichDetailAnswer();
                        answer.Bereich = xmlTabellenEintrag.Bereich;
                        // Convert.ToInt64 here gives 0 for a null AnzahlBetroffene and throws
                        // FormatException for an empty one.
                        answer.AnzahlBetroffene = Convert.ToInt64(xmlTabellenEintrag.AnzahlBetroffene);
                        answer.Quelle = xmlTabellenEintrag.Quelle;
                        tabelle.Details.Add(answer);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the Gesundheit section; texts, captions and rows all depend on
        /// model.Gesundheit.IsEnabled inside the enabled criterion.
        /// </summary>
        private void GesundheitDatenModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            if (model.WesentlichkeitsKriterien["WES_Gesundheit"].IsEnabled)
            {
                xmlModel.Gesundheit_Wes = ((EssentialCriterionSelectionQuestion)((ParentElement)model.WesentlichkeitsKriterien["WES_Gesundheit"]).Children[0]).ConvertAnswerModelToXml();
                if (((ParentElement)model.WesentlichkeitsKriterien["WES_Gesundheit"]).Children[1].IsEnabled)
                {
                    xmlModel.Gesundheit_Txt = ((ParentElement)model.WesentlichkeitsKriterien["WES_Gesundheit"]).Children[1].Value;
                }

                if (model.Gesundheit.IsEnabled)
                {
                    xmlModel.Gesundheit_Anzahl_Txt = model.Gesundheit.Children.FirstOrDefault(item => item.ID == "GE_Anzahl").Value;
                    xmlModel.Gesundheitsbereich_Txt = model.Gesundheit.Children.FirstOrDefault(item => item.ID == "GE_Bereich").Value;
                    // The captions are copied from this element before the row test below, so the
                    // element with ID GE_BereichTabelle has to exist and be a
                    // GesundheitBereichTable.
                    GesundheitBereichTable tabelle = ((GesundheitBereichTable)model.Gesundheit.Children.FirstOrDefault(item => item.ID == "GE_BereichTabelle"));
                    xmlModel.Gesundheitsbereich.Titel = tabelle.Titel;
                    xmlModel.Gesundheitsbereich.Bereich = tabelle.Bereich;
                    xmlModel.Gesundheitsbereich.Betroffene = tabelle.Betroffene;
                    xmlModel.Gesundheitsbereich.Quelle = tabelle.Quelle;
                    if (tabelle != null && tabelle.Answer != null && tabelle.Answer.Details != null && tabelle.Answer.Details.Count > 0)
                    {
                        foreach (var tabelleEintrag in tabelle.Answer.Details)
                        {
                            XmlGesundheitBereichDetail xmlDetail = new XmlGesundheitBereichDetail();
                            xmlDetail.Bereich = tabelleEintrag.Bereich;
                            xmlDetail.AnzahlBetroffene = tabelleEintrag.AnzahlBetroffene.ToString();
                            xmlDetail.Quelle = tabelleEintrag.Quelle;
                            xmlModel.Gesundheitsbereich.Details.Add(xmlDetail);
                        }
                    }
                }
            }
        }
        #endregion
        #region Sonstige Wesentliche Auswirkungen

        /// <summary>
        /// Loads the page SonstigeWesentlicheAuswirkungen without checking any enabled state or
        /// criterion: its text and three-column table are copied on every load.
        /// </summary>
        private void SonstigeWesentlicheAuswirkungenXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            // The page is found by ID in model.Data.Children and must be of type
            // SonstigeWesentlicheAuswirkungen for the lines below.
            SonstigeWesentlicheAuswirkungen page = model.Data.Children.FirstOrDefault(item => item.ID == "SonstigeWesentlicheAuswirkungen") as SonstigeWesentlicheAuswirkungen;
            ((TextQuestion)page.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Txt")).Answer = xmlModel.Sonstige_Auswirkungen_Txt;
            // The table's Answer is filled in place by BetroffeneTabelleXmlModelToModel, which
            // leaves it unchanged when Sonstige_Auswirkungen_Tab is null.
            BetroffeneTabelleXmlModelToModel(((FlexibleThreeColumnTable)page.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Tab")).Answer, xmlModel.Sonstige_Auswirkungen_Tab);
        }

        /// <summary>
        /// Writes the page only while it is enabled; a disabled page leaves both XML fields as the
        /// new XML model had them.
        /// </summary>
        private void SonstigeWesentlicheAuswirkungenModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            SonstigeWesentlicheAuswirkungen page = model.Data.Children.FirstOrDefault(item => item.ID == "SonstigeWesentlicheAuswirkungen") as SonstigeWesentlicheAuswirkungen;
            if (page.IsEnabled)
            {
                // The text is taken from the question's Answer property rather than from Value, as
                // in VorblattModelToXmlModel.
                xmlModel.Sonstige_Auswirkungen_Txt = ((TextQuestion)page.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Txt")).Answer;
                BetroffeneTabelleModelToXmlModel(((FlexibleThreeColumnTable)page.Children.FirstOrDefault(item => item.ID == "Sonstige_Auswirkungen_Tab")).Answer, xmlModel.Sonstige_Auswirkungen_Tab);
            }
        }
        #endregion
        #region Vorblatt

        /// <summary>
        /// Copies the Vorblatt text into the model on every load, with no enabled check.
        /// </summary>
        private void VorblattXmlModelToModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            Vorblatt page = model.Data.Children.FirstOrDefault(item => item.ID == "Vorblatt") as Vorblatt;
            ((TextQuestion)page.Children.FirstOrDefault(item => item.ID == "Vorblatt_Txt")).Answer = xmlModel.Vorblatt_Txt;
        }

        /// <summary>
        /// Writes the Vorblatt text only when the page holds a TextQuestion with ID Vorblatt_Txt
        /// and that question is enabled.
        /// </summary>
        private void VorblattModelToXmlModel(GleichstellungModel model, GleichstellungXmlModel xmlModel)
        {
            Vorblatt page = model.Data.Children.FirstOrDefault(item => item.ID == "Vorblatt") as Vorblatt;
            TextQuestion textBoxVorblatt = page.Children.FirstOrDefault(item => item.ID == "Vorblatt_Txt") as TextQuestion;
            if (textBoxVorblatt != null && textBoxVorblatt.IsEnabled)
            {
                xmlModel.Vorblatt_Txt = textBoxVorblatt.Answer;
            }
        }
        #endregion
        #region Hilfsmethoden

        private void SteueraufkommenXmlModelToModel(ObservableCollection<SteuerAusnahmenAnswer> steuern, ObservableCollection<XmlSteueraufkommen> xmlSteuer)
        {
            if (xmlSteuer != null && xmlSteuer.Count > 0)
            {
                if (steuern.Count > 0)
                {
                    steuern.Clear();
                }

                foreach (var einnahme in xmlSteuer)
                {
                    SteuerAusnahmenAnswer erste = new SteuerAusnahmenAnswer();
                    erste.Bereich = Properties.Resources.SteuernTabelleBereich1;
                    erste.FrauenAnzahl = GetNullableLongFromString(einnahme.Derzeit_Anz_Frauen);
                    erste.FrauenSumme = GetNullableLongFromString(einnahme.Derzeit_Sum_Frauen);
                    erste.MaennerAnzahl = GetNullableLongFromString(einnahme.Derzeit_Anz_Maenner);
                    erste.MaennerSumme = GetNullableLongFromString(einnahme.Derzeit_Sum_Maenner);
                    steuern.Add(erste);

                    SteuerAusnahmenAnswer zweite = new SteuerAusnahmenAnswer();
                    zweite.Bereich = Properties.Resources.SteuernTabelleBereich2;
                    zweite.FrauenAnzahl = GetNullableLongFromString(einnahme.Erwartet_Anz_Frauen);
                    zweite.FrauenSumme = GetNullableLongFromString(einnahme.Erwartet_Sum_Frauen);
                    zweite.MaennerAnzahl = GetNullableLongFromString(einnahme.Erwartet_Anz_Maenner);
                    zweite.MaennerSumme = GetNullableLongFromString(einnahme.Erwartet_Sum_Maenner);
                    steuern.Add(zweite);
                }
            }
        }

        private void SteueraufkommenDatenModelToXmlModel(ObservableCollection<SteuerVerteilungAnswer> steuern, ObservableCollection<XmlSteueraufkommen> xmlSteuer)
        {
            if (steuern != null && steuern.Count == 2)
            {
                XmlSteueraufkommen xmlSteueraufkommen = new XmlSteueraufkommen();
                xmlSteueraufkommen.Derzeit_Anz_Gesamt = steuern[0].GesamtAnzahl.ToString();
                xmlSteueraufkommen.Derzeit_Sum_Gesamt = steuern[0].GesamtSumme.ToString();
                xmlSteueraufkommen.Derzeit_Anz_Frauen = steuern[0].FrauenAnzahl.ToString();
                xmlSteueraufkommen.Derzeit_Sum_Frauen = steuern[0].FrauenSumme.ToString();
                xmlSteueraufkommen.Derzeit_Anz_Maenner = steuern[0].MaennerAnzahl.ToString();
                xmlSteueraufkommen.Derzeit_Sum_Maenner = steuern[0].MaennerSumme.ToString();
                xmlSteueraufkommen.Erwartet_Anz_Gesamt = steuern[1].GesamtAnzahl.ToString();
                xmlSteueraufkommen.Erwartet_Sum_Gesamt = steuern[1].GesamtSumme.ToString();
                xmlSteueraufkommen.Erwartet_Anz_Frauen = steuern[1].FrauenAnzahl.ToString();
                xmlSteueraufkommen.Erwartet_Sum_Frauen = steuern[1].FrauenSumme.ToString();
                xmlSteueraufkommen.Erwartet_Anz_Maenner = steuern[1].MaennerAnzahl.ToString();
                xmlSteueraufkommen.Erwartet_Sum_Maenner = steuern[1].MaennerSumme.ToString();
                xmlSteuer.Add(xmlSteueraufkommen);
            }
        }

        /// <summary>
        /// Rebuilds a tax table from XML rows: each XmlSteuerbeguenstigte becomes one
        /// SteuerAusnahmenAnswer, with Instrument stored as Bereich and Quelle copied across.
        /// </summary>
        private void SteuerbeguenstigtenXmlModelToModel(ObservableCollection<SteuerAusnahmenAnswer> steuern, ObservableCollection<XmlSteuerbeguenstigte> xmlSteuer)
        {
            // A null or empty XML list returns at once, so the model keeps its initial rows
            // instead of being emptied; otherwise the existing rows are cleared and replaced.
            if (xmlSteuer != null && xmlSteuer.Count > 0)
            {
                if (steuern.Count > 0)
                {
                    steuern.Clear();
                }

                foreach (var steuerAusnahme in xmlSteuer)
                {
                    SteuerAusnahmenAnswer ausnahme = new SteuerAusnahmenAnswer();
                    ausnahme.Bereich = steuerAusnahme.Instrument;
                    // Totals are not read back; only the women's and men's counts and sums are
                    // set, each 0 when blank.
                    ausnahme.FrauenAnzahl = GetNullableLongFromString(steuerAusnahme.Anzahl_Frauen);
                    ausnahme.FrauenSumme = GetNullableLongFromString(steuerAusnahme.Summe_Frauen);
                    ausnahme.MaennerAnzahl = GetNullableLongFromString(steuerAusnahme.Anzahl_Maenner);
                    ausnahme.MaennerSumme = GetNullableLongFromString(steuerAusnahme.Summe_Maenner);
                    ausnahme.Quelle = steuerAusnahme.Quelle;
                    steuern.Add(ausnahme);
                }
            }
        }

        /// <summary>
        /// Writes each model row as one XmlSteuerbeguenstigte, appending to the list passed in; a
        /// null or empty model collection writes nothing.
        /// </summary>
        private void SteuerbeguenstigungDatenModelToXmlModel(ObservableCollection<SteuerAusnahmenAnswer> steuern, ObservableCollection<XmlSteuerbeguenstigte> xmlSteuer)
        {
            if (steuern != null && steuern.Count > 0)
            {
                foreach (var ausnahme in steuern)
                {
                    XmlSteuerbeguenstigte xmlSteuerAusnahme = new XmlSteuerbeguenstigte();
                    xmlSteuerAusnahme.Instrument = ausnahme.Bereich;
                    // The totals GesamtAnzahl and GesamtSumme are written out here, though the
                    // load helper above does not read them back.
                    xmlSteuerAusnahme.Anzahl_Gesamt = ausnahme.GesamtAnzahl.ToString();
                    xmlSteuerAusnahme.Summe_Gesamt = ausnahme.GesamtSumme.ToString();
                    xmlSteuerAusnahme.Anzahl_Frauen = ausnahme.FrauenAnzahl.ToString();
                    xmlSteuerAusnahme.Summe_Frauen = ausnahme.FrauenSumme.ToString();
                    xmlSteuerAusnahme.Anzahl_Maenner = ausnahme.MaennerAnzahl.ToString();
                    xmlSteuerAusnahme.Summe_Maenner = ausnahme.MaennerSumme.ToString();
                    xmlSteuerAusnahme.Quelle = ausnahme.Quelle;
                    xmlSteuer.Add(xmlSteuerAusnahme);
                }
            }
        }

        /// <summary>
        /// Copies a three-column table from XML into an existing answer object: the four header
        /// texts whenever the XML table exists, and rows only when it has at least one.
        /// </summary>
        private void BetroffeneTabelleXmlModelToModel(Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.FlexibleThreeColumnAnswer model, XmlBetroffene xmlModel)
        {
            // A null XML table leaves the answer untouched, headers included.
            if (xmlModel != null)
            {
                model.Header = xmlModel.Header_Titel;
                model.Spalte1 = xmlModel.Header_Gruppe;
                model.Spalte2 = xmlModel.Header_Anzahl;
                model.Spalte3 = xmlModel.Header_Quelle;
                if (xmlModel.Auswirkungen != null && xmlModel.Auswirkungen.Count > 0)
                {
                    // A new collection replaces Details rather than clearing it, so any code
                    // holding the previous collection keeps the old rows.
                    model.Details = new ObservableCollection<FlexibleThreeColumnDetailAnswer>();
                    foreach (var xmlEintrag in xmlModel.Auswirkungen)
                    {
                        FlexibleThreeColumnDetailAnswer detailAnswer = new FlexibleThreeColumnDetailAnswer();
                        detailAnswer.Spalte1 = xmlEintrag.Gruppe;
                        // Spalte2 holds a number: Convert.ToInt64 gives 0 for a null Anzahl and
                        // throws FormatException for an empty or non-numeric one such as "12a".
                        detailAnswer.Spalte2 = Convert.ToInt64(xmlEintrag.Anzahl);
                        detailAnswer.Spalte3 = xmlEintrag.Quelle;
                        model.Details.Add(detailAnswer);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a three-column table to XML; the four header texts are copied even when there are
        /// no rows.
        /// </summary>
        private void BetroffeneTabelleModelToXmlModel(Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.FlexibleThreeColumnAnswer model, XmlBetroffene xmlModel)
        {
            xmlModel.Header_Titel = model.Header;
            xmlModel.Header_Gruppe = model.Spalte1;
            xmlModel.Header_Anzahl = model.Spalte2;
            xmlModel.Header_Quelle = model.Spalte3;

            // A null Details collection writes no rows; XML rows are appended to Auswirkungen, not
            // cleared first.
            if (model.Details != null)
            {
                for (int i = 0; i < model.Details.Count; i++)
                {
                    // Only rows reporting IsFilled are exported, so rows that are not filled are
                    // left out of the XML.
                    if (model.Details[i].IsFilled)
                    {
                        XmlBetroffeneAuswirkungen xmlDetail = new XmlBetroffeneAuswirkungen();
                        xmlDetail.Gruppe = model.Details[i].Spalte1;
                        xmlDetail.Anzahl = model.Details[i].Spalte2.ToString();
                        xmlDetail.Quelle = model.Details[i].Spalte3;
                        xmlModel.Auswirkungen.Add(xmlDetail);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a J/N flag to a plain bool: "J" gives true, and "N", null, an empty string or any
        /// other text give false. A switch on a null string takes the default branch, so null needs
        /// no separate check.
        /// </summary>
        private bool GetBoolFromString(string boolAsString)
        {
            switch (boolAsString)
            {
                case "J":
                    return true;
                case "N":
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Parses a numeric table cell into a long. Null or empty gives 0, which lets blank cells
        /// load without an exception.
        /// </summary>
        private long GetNullableLongFromString(string nullableIntAsString)
        {
            if (string.IsNullOrEmpty(nullableIntAsString))
            {
                return 0; // Defaultwert für Tabellenzellen
            }
            else
            {
                // Convert.ToInt64 accepts an optional sign and surrounding whitespace, so " -5 "
                // gives -5; decimals such as "1.5" or thousands separators throw FormatException,
                // and values beyond the long range throw OverflowException.
                return Convert.ToInt64(nullableIntAsString);
            }
        }
        #endregion
        #endregion
    }
}
