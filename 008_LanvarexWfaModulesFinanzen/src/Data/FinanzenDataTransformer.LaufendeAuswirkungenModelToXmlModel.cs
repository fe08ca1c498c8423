/*
 * Copies the ongoing-effects section of a FinanzenModel into the flat FinanzenXmlModel used for
 * XML output. The method returns early when the section is disabled. Otherwise it writes a few
 * scalar fields, then handles each category ticked in the selection list: it writes an "_Exist"
 * flag as the string form of a bool, an explanation text, and a collection built entry by entry
 * through the sibling Aeg...ModelToXmlModel helpers. Investments and Sonstige are exported only
 * when RepraesentativesJahr is No.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
    using System;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.Reflection;

    using Lanvarex.Wfa.Modules.Finanzen.Models;
    using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
    using Lanvarex.Wfa.Modules.Finanzen.Util;
    using Lanvarex.Wfa.WfaModuleBase.Data;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

    public partial class FinanzenDataTransformer : WfaModuleDataTransformer
    {
        /// <summary>
        /// Fills xmlModel in place, and fields it skips keep their previous values. It reads
        /// model.LaufendeAuswirkungen and model.ProfilDesVorhabens without null checks, so both
        /// must be set.
        /// </summary>
        private void LaufendeAuswirkungenModelToXmlModel(FinanzenModel model, FinanzenXmlModel xmlModel)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var modelLfdAusw = model.LaufendeAuswirkungen;

            // A disabled section writes nothing at all, not even the "_Exist" flags.
            if (!modelLfdAusw.IsEnabled)
            {
                return;
            }

            // Uses exact string equality, so a Vorhabensart spelled even slightly differently
            // counts as an ordinary project and gets Langfr_Ausw_Exist. First throws
            // InvalidOperationException when no child has that ID.
            if (model.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 58 Abs. 2 BHG 2013"
                && model.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner"
                && !model.ProfilDesVorhabens.IsEUVorhaben)
            {
                xmlModel.Langfr_Ausw_Exist = modelLfdAusw.Children.First(item => item.ID == "Langfr_Ausw_Exist").Value;
            }

            xmlModel.Lfd_Ausw_Dauer = modelLfdAusw.Dauer.ToString();
            // Reads the second child by position rather than by ID, so this depends on the order
            // of Children.
            xmlModel.Lfd_Ausw_Repr_Jahr = modelLfdAusw.Children[1].Value;
            // The cast throws InvalidCastException if the "Anmerkung" child is not a TextQuestion.
            // Its Answer is taken, not Value.
            xmlModel.Lfd_Ausw_Anmerkung = ((TextQuestion)modelLfdAusw.Children.First(item => item.ID == "Anmerkung")).Answer;

            ////// AEGs
            var modelLfdAuswAufwUndErtr = modelLfdAusw.AegAuswahlListe;
            // The flag is written whether or not the box is checked, as "True" or "False".
            xmlModel.Lfd_Ausw_Personalaufwand_Exist = modelLfdAuswAufwUndErtr.PersonalaufwandIsChecked.ToString();
            if (modelLfdAuswAufwUndErtr.PersonalaufwandIsChecked)
            {
                var modelAegsPersonalaufwand = modelLfdAusw.Personalaufwand;
                // SingleOrDefault yields null when no question has this ID, and then .Value throws
                // NullReferenceException. It throws InvalidOperationException when two questions
                // match.
                xmlModel.Lfd_Ausw_Aegs_Personalaufwand_Erlaeuterung =
                    modelAegsPersonalaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;

                // A fresh collection replaces any earlier one, so calling the method twice does
                // not duplicate years.
                xmlModel.Lfd_Ausw_Aegs_Personalaufwand = new ObservableCollection<Models.Xml.AEGs.PersonalaufwandNeu.XmlJahr>();
                foreach (Models.AEGs.PersonalaufwandNeu.Jahr jahr in modelAegsPersonalaufwand.Jahre)
                {
                    // A year is exported only if it is enabled and its row in AegMatrix2 allows
                    // personnel costs. Because of short-circuiting, the matrix is consulted only
                    // for enabled years. Single requires exactly one matrix row per year number.
                    // For example, year 3 enabled with IsPersonalaufwandAvailable false is
                    // skipped.
                    if (!jahr.IsEnabled || !modelLfdAusw.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsPersonalaufwandAvailable)
                    {
                        continue;
                    }

                    var xmlJahr = new Models.Xml.AEGs.PersonalaufwandNeu.XmlJahr();
                    // The helper fills the new XmlJahr before it is added, so the collection holds
                    // only completed entries.
                    this.AegPersonalaufwandModelToXmlModel(jahr, xmlJahr);
                    xmlModel.Lfd_Ausw_Aegs_Personalaufwand.Add(xmlJahr);
                }
            }

            // Same pattern as personnel costs, filtered by IsBetrieblicherSachaufwandAvailable.
            xmlModel.Lfd_Ausw_BetrieblicherSachaufwand_Exist = modelLfdAuswAufwUndErtr.BetrieblicherSachaufwandIsChecked.ToString();
            if (modelLfdAuswAufwUndErtr.BetrieblicherSachaufwandIsChecked)
            {
                var modelAegsBetrieblicherSachaufwand = modelLfdAusw.BetrieblicherSachaufwand;
                xmlModel.Lfd_Ausw_Aegs_BetrieblicherSachaufwand_Erlaeuterung =
                    modelAegsBetrieblicherSachaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;

                xmlModel.Lfd_Ausw_Aegs_BetrieblicherSachaufwand = new ObservableCollection<Models.Xml.AEGs.BetrieblicherSachaufwand.XmlJahr>();
                foreach (Models.AEGs.BetrieblicherSachaufwand.Jahr jahr in modelAegsBetrieblicherSachaufwand.Jahre)
                {
                    // Skips disabled years and years the matrix marks unavailable for this
                    // category.
                    if (!jahr.IsEnabled || !modelLfdAusw.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsBetrieblicherSachaufwandAvailable)
                    {
                        continue;
                    }

                    var xmlJahr = new Models.Xml.AEGs.BetrieblicherSachaufwand.XmlJahr();
                    this.AegBetrieblicherSachaufwandModelToXmlModel(jahr, xmlJahr);
                    xmlModel.Lfd_Ausw_Aegs_BetrieblicherSachaufwand.Add(xmlJahr);
                }
            }

            // Same pattern again. Note that the XML fields use the singular "Werkleistung".
            xmlModel.Lfd_Ausw_Werkleistungen_Exist = modelLfdAuswAufwUndErtr.WerkleistungenIsChecked.ToString();
            if (modelLfdAuswAufwUndErtr.WerkleistungenIsChecked)
            {
                var modelAegsWerkleistungen = modelLfdAusw.Werkleistungen;
                xmlModel.Lfd_Ausw_Aegs_Werkleistung_Erlaeuterung =
                    modelAegsWerkleistungen.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;

                xmlModel.Lfd_Ausw_Aegs_Werkleistung = new ObservableCollection<Models.Xml.AEGs.Werkleistungen.XmlJahr>();
                foreach (Models.AEGs.Werkleistungen.Jahr jahr in modelAegsWerkleistungen.Jahre)
                {
                    // Filtered by IsWerkleistungenAvailable in the matching AegMatrix2 row.
                    if (!jahr.IsEnabled || !modelLfdAusw.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsWerkleistungenAvailable)
                    {
                        continue;
                    }

                    var xmlJahr = new Models.Xml.AEGs.Werkleistungen.XmlJahr();
                    this.AegWerkleistungenModelToXmlModel(jahr, xmlJahr);
                    xmlModel.Lfd_Ausw_Aegs_Werkleistung.Add(xmlJahr);
                }
            }

            // Transfer costs follow the same year-based pattern.
            xmlModel.Lfd_Ausw_Transferaufwand_Exist = modelLfdAuswAufwUndErtr.TransferaufwandIsChecked.ToString();
            if (modelLfdAuswAufwUndErtr.TransferaufwandIsChecked)
            {
                var modelAegsTransferaufwand = modelLfdAusw.Transferaufwand;
                xmlModel.Lfd_Ausw_Aegs_Transferaufwand_Erlaeuterung =
                    modelAegsTransferaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;

                xmlModel.Lfd_Ausw_Aegs_Transferaufwand = new ObservableCollection<Models.Xml.AEGs.Transferaufwand.XmlJahr>();
                foreach (Models.AEGs.Transferaufwand.Jahr jahr in modelAegsTransferaufwand.Jahre)
                {
                    // Filtered by IsTransferaufwandAvailable in the matching AegMatrix2 row.
                    if (!jahr.IsEnabled || !modelLfdAusw.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsTransferaufwandAvailable)
                    {
                        continue;
                    }

                    var xmlJahr = new Models.Xml.AEGs.Transferaufwand.XmlJahr();
                    this.AegTransferaufwandModelToXmlModel(jahr, xmlJahr);
                    xmlModel.Lfd_Ausw_Aegs_Transferaufwand.Add(xmlJahr);
                }
            }

            // Investments depend on RepraesentativesJahr being exactly No. Yes and Undefined both
            // take the else branch.
            if (modelLfdAusw.RepraesentativesJahr == YesNoUndefined.No)
            {
                xmlModel.Lfd_Ausw_Investitionen_Exist = modelLfdAuswAufwUndErtr.InvestitionenIsChecked.ToString();
                if (modelLfdAuswAufwUndErtr.InvestitionenIsChecked)
                {
                    var modelAegsInvestitionen = modelLfdAusw.Investitionen;
                    // This category uses the question ID "Erlaeuterung", not "ErlaeuterungProAEG",
                    // and First throws if it is absent.
                    xmlModel.Lfd_Ausw_Investitionen_Erlaeuterung = modelAegsInvestitionen.Questions.First(item => item.ID == "Erlaeuterung").Value;
                    xmlModel.Lfd_Ausw_Aegs_Investitionen = new ObservableCollection<Models.Xml.AEGs.Investitionen.XmlInvestition>();
                    // Investments are a list of items, not years, so no matrix check applies.
                    // Entries reporting IsEmpty are dropped, and blank rows never reach the XML.
                    foreach (Models.AEGs.Investitionen.Investition investition in modelAegsInvestitionen.GetaetigteInvestitionen.Where(item => !item.IsEmpty))
                    {
                        var xmlInvestition = new Models.Xml.AEGs.Investitionen.XmlInvestition();
                        this.AegInvestitionenModelToXmlModel(investition, xmlInvestition);
                        xmlModel.Lfd_Ausw_Aegs_Investitionen.Add(xmlInvestition);
                    }
                }
            }
            else
            {
                // Writes "False" even if the Investitionen box is checked, so a stale checkbox
                // does not leak into the output.
                xmlModel.Lfd_Ausw_Investitionen_Exist = false.ToString();
            }

            // EoVT is exported regardless of RepraesentativesJahr, unlike Investitionen and
            // Sonstige.
            xmlModel.Lfd_Ausw_EoVT_Exist = modelLfdAuswAufwUndErtr.EoVTIsChecked.ToString();
            if (modelLfdAuswAufwUndErtr.EoVTIsChecked)
            {
                var modelAegsEoVT = modelLfdAusw.EoVT;
                xmlModel.Lfd_Ausw_Aegs_EoVT_Erlaeuterung =
                    modelAegsEoVT.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").Value;

                xmlModel.Lfd_Ausw_Aegs_EoVT = new ObservableCollection<Models.Xml.AEGs.EoVT.XmlJahr>();
                foreach (Models.AEGs.EoVT.Jahr jahr in modelAegsEoVT.Jahre)
                {
                    // Filtered by IsEoVTAvailable in the matching AegMatrix2 row.
                    if (!jahr.IsEnabled || !modelLfdAusw.AegMatrix2.Jahre.Single(j => j.Jahr == jahr.Number).IsEoVTAvailable)
                    {
                        continue;
                    }

                    var xmlJahr = new Models.Xml.AEGs.EoVT.XmlJahr();
                    this.AegEoVTModelToXmlModel(jahr, xmlJahr);
                    xmlModel.Lfd_Ausw_Aegs_EoVT.Add(xmlJahr);
                }
            }

            // Same condition as for investments, evaluated again for the Sonstige block.
            if (modelLfdAusw.RepraesentativesJahr == YesNoUndefined.No)
            {
                xmlModel.Lfd_Ausw_Sonstige_Exist = modelLfdAuswAufwUndErtr.SonstigeIsChecked.ToString();
                if (modelLfdAuswAufwUndErtr.SonstigeIsChecked)
                {
                    var modelAegsSonstige = modelLfdAusw.Sonstige;
                    // Like investments, Sonstige reads its explanation from the "Erlaeuterung"
                    // question via First.
                    xmlModel.Lfd_Ausw_Sonstige_Erlaeuterung = modelAegsSonstige.Questions.First(item => item.ID == "Erlaeuterung").Value;
                    xmlModel.Lfd_Ausw_Aegs_Sonstige = new ObservableCollection<Models.Xml.AEGs.Sonstige.XmlSonstigerAufwandOderErtrag>();
                    // Only non-empty entries are exported, and there is no per-year filtering
                    // here.
                    foreach (Models.AEGs.Sonstige.SonstigerAufwandOderErtrag aufwandOderErtrag in modelAegsSonstige.GetaetigteAufwendungenUndErtraege.Where(item => !item.IsEmpty))
                    {
                        var xmlAufwandOderErtrag = new Models.Xml.AEGs.Sonstige.XmlSonstigerAufwandOderErtrag();
                        this.AegSonstigeModelToXmlModel(aufwandOderErtrag, xmlAufwandOderErtrag);
                        xmlModel.Lfd_Ausw_Aegs_Sonstige.Add(xmlAufwandOderErtrag);
                    }
                }
            }
            else
            {
                // Forces "False" when a representative year is used or RepraesentativesJahr is
                // undefined.
                xmlModel.Lfd_Ausw_Sonstige_Exist = false.ToString();
            }
        }
    }
}
