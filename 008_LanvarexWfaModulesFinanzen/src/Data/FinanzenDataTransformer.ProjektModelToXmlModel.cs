/*
 * Copies the project section of a finance questionnaire model into the flat XML export model, as
 * one partial piece of the data transformer. When the project section is enabled, it writes
 * duration, total and remark, then for each AEG group records whether it was selected as a
 * "True"/"False" string and, if selected, its explanation plus XML entries: one per year for the
 * yearly groups, or one per non-empty item for the list-based groups. Yearly groups are filtered
 * against AegMatrix2, which must hold exactly one row per year number. The final branch chooses
 * between exporting the Sonstige list and the overall calculation, based on the
 * RepraesentativesJahr answer. The per-year and per-item copying is delegated to the
 * Aeg...ModelToXmlModel helpers and to GesamtberechnungModelToXmlModel.
 */
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
    public partial class FinanzenDataTransformer : WfaModuleDataTransformer
    {
        /// <summary>
        /// Fills xmlModel in place and returns nothing, so the caller must pass an existing XML
        /// model whose other sections are left as they are.
        /// </summary>
        private void ProjektModelToXmlModel(FinanzenModel model, FinanzenXmlModel xmlModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            var projektmodel = model.Projekt;

            // For a disabled project no Projekt_ field is written, including the _Exist flags, so
            // they keep whatever value xmlModel already had.
            if (!projektmodel.IsEnabled)
                return;

            xmlModel.Projekt_Dauer = projektmodel.Dauer.ToString();
            // The total is read by position, not by ID, so reordering the project's children
            // changes what is exported, and fewer than two children makes the index fail.
            xmlModel.Projekt_Gesamt_Ber = projektmodel.Children[1].Value;
            // First throws when no child has the ID "Anmerkung", and the cast throws when that
            // child is not a TextQuestion.
            xmlModel.Projekt_Anmerkung = ((TextQuestion)projektmodel.Children.First(item => item.ID == "Anmerkung")).Answer;

            var aegAuswahlListe = projektmodel.AegAuswahlListe;
            // The flag is written before the check, so an unchecked group is still recorded as
            // "False" while its collection and explanation are left untouched.
            xmlModel.Projekt_Personalaufwand_Exist = aegAuswahlListe.PersonalaufwandIsChecked.ToString();
            if (aegAuswahlListe.PersonalaufwandIsChecked)
            {
                // SingleOrDefault yields null when no question has this ID, and reading Value then
                // throws; two questions with the same ID throw as well.
                xmlModel.Projekt_Aegs_Personalaufwand_Erlaeuterung = projektmodel.Personalaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;
                // A fresh collection replaces any earlier one, so calling this twice on the same
                // xmlModel does not duplicate years.
                xmlModel.Projekt_Aegs_Personalaufwand = new ObservableCollection<Models.Xml.AEGs.PersonalaufwandNeu.XmlJahr>();
                foreach (var jahr in projektmodel.Personalaufwand.Jahre.Cast<Models.AEGs.PersonalaufwandNeu.Jahr>())
                {
                    // A year is exported only if it is enabled on the group and marked available
                    // in AegMatrix2; for example, an enabled year 2 whose matrix row has
                    // IsPersonalaufwandAvailable false is skipped. Because of short-circuiting,
                    // Single runs only for enabled years, and it throws if the matrix has no row
                    // or several rows for that number.
                    if (jahr.IsEnabled && projektmodel.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsPersonalaufwandAvailable)
                    {
                        var xml_jahr = new Models.Xml.AEGs.PersonalaufwandNeu.XmlJahr();
                        AegPersonalaufwandModelToXmlModel(jahr, xml_jahr);
                        xmlModel.Projekt_Aegs_Personalaufwand.Add(xml_jahr);
                    }
                }
            }

            // Same scheme as above: flag, explanation, then enabled years that AegMatrix2 marks as
            // available for this group.
            xmlModel.Projekt_BetrieblicherSachaufwand_Exist = aegAuswahlListe.BetrieblicherSachaufwandIsChecked.ToString();
            if (aegAuswahlListe.BetrieblicherSachaufwandIsChecked)
            {
                xmlModel.Projekt_Aegs_BetrieblicherSachaufwand_Erlaeuterung = projektmodel.BetrieblicherSachaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;
                xmlModel.Projekt_Aegs_BetrieblicherSachaufwand = new ObservableCollection<Models.Xml.AEGs.BetrieblicherSachaufwand.XmlJahr>();
                foreach (var jahr in projektmodel.BetrieblicherSachaufwand.Jahre.Cast<Models.AEGs.BetrieblicherSachaufwand.Jahr>())
                {
                    if (jahr.IsEnabled && projektmodel.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsBetrieblicherSachaufwandAvailable)
                    {
                        var xml_jahr = new Models.Xml.AEGs.BetrieblicherSachaufwand.XmlJahr();
                        AegBetrieblicherSachaufwandModelToXmlModel(jahr, xml_jahr);
                        xmlModel.Projekt_Aegs_BetrieblicherSachaufwand.Add(xml_jahr);
                    }
                }
            }

            // Same scheme for Werkleistungen; the XML fields here use the singular name
            // Werkleistung.
            xmlModel.Projekt_Werkleistungen_Exist = aegAuswahlListe.WerkleistungenIsChecked.ToString();
            if (aegAuswahlListe.WerkleistungenIsChecked)
            {
                xmlModel.Projekt_Aegs_Werkleistung_Erlaeuterung = projektmodel.Werkleistungen.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;
                xmlModel.Projekt_Aegs_Werkleistung = new ObservableCollection<Models.Xml.AEGs.Werkleistungen.XmlJahr>();
                foreach (var jahr in projektmodel.Werkleistungen.Jahre.Cast<Models.AEGs.Werkleistungen.Jahr>())
                {
                    if (jahr.IsEnabled && projektmodel.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsWerkleistungenAvailable)
                    {
                        var xmlJahr = new Models.Xml.AEGs.Werkleistungen.XmlJahr();
                        AegWerkleistungenModelToXmlModel(jahr, xmlJahr);
                        xmlModel.Projekt_Aegs_Werkleistung.Add(xmlJahr);
                    }

                }
            }

            // Same scheme for Transferaufwand, filtered by IsTransferaufwandAvailable.
            xmlModel.Projekt_Transferaufwand_Exist = aegAuswahlListe.TransferaufwandIsChecked.ToString();
            if (aegAuswahlListe.TransferaufwandIsChecked)
            {
                xmlModel.Projekt_Aegs_Transferaufwand_Erlaeuterung = projektmodel.Transferaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;
                xmlModel.Projekt_Aegs_Transferaufwand = new ObservableCollection<Models.Xml.AEGs.Transferaufwand.XmlJahr>();
                foreach (var jahr in projektmodel.Transferaufwand.Jahre.Cast<Models.AEGs.Transferaufwand.Jahr>())
                {
                    if (jahr.IsEnabled && projektmodel.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsTransferaufwandAvailable)
                    {
                        var xmlJahr = new Models.Xml.AEGs.Transferaufwand.XmlJahr();
                        AegTransferaufwandModelToXmlModel(jahr, xmlJahr);
                        xmlModel.Projekt_Aegs_Transferaufwand.Add(xmlJahr);
                    }
                }
            }

            // Investitionen is list-based rather than yearly, so AegMatrix2 is not consulted here.
            xmlModel.Projekt_Investitionen_Exist = aegAuswahlListe.InvestitionenIsChecked.ToString();
            if (aegAuswahlListe.InvestitionenIsChecked)
            {
                // Unlike the yearly groups, the explanation comes from the question with ID
                // "Erlaeuterung" via First, which throws when it is missing.
                xmlModel.Projekt_Investitionen_Erlaeuterung = projektmodel.Investitionen.Questions.First(item => item.ID == "Erlaeuterung").Value;
                xmlModel.Projekt_Aegs_Investitionen = new ObservableCollection<Models.Xml.AEGs.Investitionen.XmlInvestition>();
                // Only non-empty entries are exported, in list order; an empty list yields an
                // empty collection rather than none.
                foreach (var aeg in projektmodel.Investitionen.GetaetigteInvestitionen.Where(item => !item.IsEmpty))
                {
                    var xmlinvestition = new Models.Xml.AEGs.Investitionen.XmlInvestition();
                    AegInvestitionenModelToXmlModel(aeg, xmlinvestition);
                    xmlModel.Projekt_Aegs_Investitionen.Add(xmlinvestition);
                }
            }

            // Same scheme for EoVT, filtered by IsEoVTAvailable.
            xmlModel.Projekt_EoVT_Exist = aegAuswahlListe.EoVTIsChecked.ToString();
            if (aegAuswahlListe.EoVTIsChecked)
            {
                xmlModel.Projekt_Aegs_EoVT_Erlaeuterung = projektmodel.EoVT.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;
                xmlModel.Projekt_Aegs_EoVT = new ObservableCollection<Models.Xml.AEGs.EoVT.XmlJahr>();
                foreach (var jahr in projektmodel.EoVT.Jahre.Cast<Models.AEGs.EoVT.Jahr>())
                {
                    if (jahr.IsEnabled && projektmodel.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsEoVTAvailable)
                    {
                        var xmlJahr = new Models.Xml.AEGs.EoVT.XmlJahr();
                        AegEoVTModelToXmlModel(jahr, xmlJahr);
                        xmlModel.Projekt_Aegs_EoVT.Add(xmlJahr);
                    }
                }
            }

            // Only an explicit No exports Sonstige; both Yes and Undefined fall through to the
            // overall calculation.
            if (projektmodel.RepraesentativesJahr == YesNoUndefined.No)
            {
                xmlModel.Projekt_Sonstige_Exist = aegAuswahlListe.SonstigeIsChecked.ToString();
                if (aegAuswahlListe.SonstigeIsChecked)
                {
                    // Like Investitionen, this uses the "Erlaeuterung" question and First, so a
                    // missing question throws.
                    xmlModel.Projekt_Sonstige_Erlaeuterung = projektmodel.Sonstige.Questions.First(item => item.ID == "Erlaeuterung").Value;
                    xmlModel.Projekt_Aegs_Sonstige = new ObservableCollection<Models.Xml.AEGs.Sonstige.XmlSonstigerAufwandOderErtrag>();
                    // Items that are empty are skipped, so only filled-in Aufwendungen and
                    // Ertraege reach the XML.
                    foreach (var aeg in projektmodel.Sonstige.GetaetigteAufwendungenUndErtraege.Where(item => !item.IsEmpty))
                    {
                        var xmlaeg = new Models.Xml.AEGs.Sonstige.XmlSonstigerAufwandOderErtrag();
                        AegSonstigeModelToXmlModel(aeg, xmlaeg);
                        xmlModel.Projekt_Aegs_Sonstige.Add(xmlaeg);
                    }
                }
            }
            else
            {
                // The Sonstige flag is forced to "False" here even if its checkbox is ticked, and
                // no Sonstige collection or explanation is written.
                xmlModel.Projekt_Sonstige_Exist = false.ToString();

                // The whole xmlModel is passed, so the helper writes its own fields, using
                // LaufendesFinanzjahr for the calculation.
                GesamtberechnungModelToXmlModel(projektmodel.Gesamtberechnung, xmlModel, projektmodel.LaufendesFinanzjahr);
            }
        }
    }
}
