/*
 * Copies the ongoing-effects section of a loaded XML model into the live FinanzenModel, which must
 * already hold the questionnaire children, AEG objects and year slots. Parsed XML strings become
 * question answers and model flags, in a fixed order: the section-exists flag, long-term effects,
 * duration, the representative-year answer, then each of the seven AEG groups. The duration and
 * representative-year values found early are passed into every later AEG loader. For each selected
 * AEG, the matching year slots are filled and the same cells are switched on in both AegMatrix and
 * AegMatrix2, and SetAegsAvailability runs only once all of this is in place.
 */
using System;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Sonstige;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using AegN_PersonalaufwandJahr = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.Jahr;
using AegBetrieblicherSachaufwandJahr = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Jahr;
using AegWerkleistungenJahr = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Jahr;
using AegTransferaufwandJahr = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Jahr;
using AegEoVTJahr = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Jahr;

namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
    public partial class FinanzenDataTransformer : WfaModuleDataTransformer
    {
        #region Laufende Auswirkungen
        private void LaufendeAuswirkungenXmlModelToModel(FinanzenModel model, FinanzenXmlModel xmlModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            // Used only by the Investitionen and Sonstige sections as a 1-based running number for
            // the entries they create; each of those sections resets it before use.
            short aegJahrCounter = 0;

            // bool.Parse accepts "True"/"False" in any case and throws on null or other text; when
            // it yields false, the model is left unchanged and the rest of the method is skipped.
            if (!bool.Parse(xmlModel.Lfd_Ausw_Exist))
                return;

            bool? repraesentativesJahr;
            YesNoUndefined repJah;
            bool isMerkposten2;

            LaufendeAuswirkungen laufA = model.LaufendeAuswirkungen;

            #region LangfristigeAuswirkungen
            // The nullable answer and the enum value below come from the same string but by
            // different rules, and only the switch is case-sensitive.
            bool? langfrAus = GetNullableBoolFromString(xmlModel.Langfr_Ausw_Exist);
            ((LangfristigeAuswirkungenQuestion)laufA.Children.First(item => item.ID == "Langfr_Ausw_Exist")).Answer = langfrAus;
            // Only the exact strings "True" and "False" map to Yes and No; any other value,
            // including lowercase or empty, gives NotDefined.
            switch (xmlModel.Langfr_Ausw_Exist)
            {
                case "True":
                    laufA.LangfristigeAuswirkungen = YesNoUndefined.Yes;
                    break;
                case "False":
                    laufA.LangfristigeAuswirkungen = YesNoUndefined.No;
                    break;
                default:
                    laufA.LangfristigeAuswirkungen = YesNoUndefined.NotDefined;
                    break;
            }
            #endregion

            #region Auswirkungsdauer
            // int.Parse throws on non-numeric text; a value at or below the caps passes unchanged,
            // with no lower bound applied.
            int auswirkungsdauer = int.Parse(xmlModel.Lfd_Ausw_Dauer);
            // The cap depends on whether Vorhabensart starts with "EU", ignoring case: other
            // projects are capped at 5 years and EU projects at 7, e.g. "9" becomes 5 for a
            // national project and 7 for an EU one. A null Vorhabensart throws here.
            if (!model.ProfilDesVorhabens.Vorhabensart.ToUpper().StartsWith("EU"))
            {
                if (auswirkungsdauer > 5) auswirkungsdauer = 5;
            }
            else
            {
                if (model.ProfilDesVorhabens.Vorhabensart.ToUpper().StartsWith("EU"))
                    if (auswirkungsdauer > 7) auswirkungsdauer = 7;
            }
            // The capped value is stored on the section and mirrored into the first child
            // question, so this code requires the duration question to be at index 0.
            laufA.Dauer = auswirkungsdauer;
            ((AuswirkungsdauerFrage)laufA.Children[0]).Answer = auswirkungsdauer.ToString();
            ((AuswirkungsdauerFrage)laufA.Children[0]).IsEUVorhaben = model.ProfilDesVorhabens.IsEUVorhaben;
            #endregion

            #region RepraesentativesJahr
            // The nullable value feeds the question at index 1, the list enabling below and the
            // Merkposten flag; the enum from the switch is what gets stored on the section and
            // copied to the AEGs.
            repraesentativesJahr = GetNullableBoolFromString(xmlModel.Lfd_Ausw_Repr_Jahr);
            ((YesNoUnknownQuestion)laufA.Children[1]).Answer = repraesentativesJahr;
            // Same case-sensitive mapping as for long-term effects: anything other than "True" or
            // "False" becomes NotDefined.
            switch (xmlModel.Lfd_Ausw_Repr_Jahr)
            {
                case "True":
                    repJah = YesNoUndefined.Yes;
                    break;
                case "False":
                    repJah = YesNoUndefined.No;
                    break;
                default:
                    repJah = YesNoUndefined.NotDefined;
                    break;
            }
            ((TextQuestion)laufA.Children.First(item => item.ID == "Anmerkung")).Answer = xmlModel.Lfd_Ausw_Anmerkung;
            // The section must be updated before the loop, because the loop copies the section's
            // values rather than the local ones.
            laufA.RepraesentativesJahr = repJah;
            // Pushes the capped duration and representative-year state into every AEG. The
            // Investitionen and Sonstige sections below read LaufendesFinanzjahr and Dauer from
            // their own AEG objects instead of from laufA and model.
            foreach (var aeg in laufA.Aegs)
            {
                aeg.Dauer = laufA.Dauer;
                aeg.RepraesentativesJahr = laufA.RepraesentativesJahr;
            }
            // True only for an explicit "yes"; a "no" or an unparsed, null answer both give false.
            isMerkposten2 = repraesentativesJahr == true;
            #endregion

            #region AegAuswahlListe
            var aegAuswahlListe = laufA.AegAuswahlListe;
            // The AEG selection is usable once the representative-year question has any answer,
            // yes or no, and stays disabled while it is unanswered.
            aegAuswahlListe.IsEnabled = repraesentativesJahr.HasValue;
            #region Personalaufwand
            ((YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegPersonalaufwand")).Answer = bool.Parse(xmlModel.Lfd_Ausw_Personalaufwand_Exist);
            // The Exist string is parsed a second time for the flag; like every Exist field here,
            // it must hold a valid boolean or the load throws.
            aegAuswahlListe.PersonalaufwandIsChecked = bool.Parse(xmlModel.Lfd_Ausw_Personalaufwand_Exist);
            if (aegAuswahlListe.PersonalaufwandIsChecked)
            {
                // SingleOrDefault returns null when the explanation question is missing and the
                // SetAnswer call then throws; a duplicate ID makes SingleOrDefault itself throw.
                laufA.Personalaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").SetAnswer(xmlModel.Lfd_Ausw_Aegs_Personalaufwand_Erlaeuterung);
                foreach (var jahr in xmlModel.Lfd_Ausw_Aegs_Personalaufwand)
                {
                    // Year slots are not created here; each XML Jahr_EH, e.g. "3", is parsed and
                    // matched to the existing slot with Number 3. Single throws if no slot or more
                    // than one slot matches, so every XML year must fall within the years already
                    // present.
                    AegN_PersonalaufwandJahr aegJahr = (AegN_PersonalaufwandJahr)laufA.Personalaufwand.Jahre.Single(j => j.Number == int.Parse(jahr.Jahr_EH));
                    AegPersonalaufwandXmlModelToModel(aegJahr, jahr, model.LaufendesFinanzjahr, laufA.Dauer, false, isMerkposten2);
                    // Both matrices get the same (AegId, year) cell, so they stay in step for
                    // every loaded year; years absent from the XML stay inactive.
                    laufA.AegMatrix.ActivateAegYear((laufA.Personalaufwand.AegId), aegJahr.Number);
                    laufA.AegMatrix2.ActivateAegYear((laufA.Personalaufwand.AegId), aegJahr.Number);
                }
            }
            #endregion
            #region Betrieblicher Sachaufwand
            ((YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegBetrieblicherSachaufwand")).Answer = bool.Parse(xmlModel.Lfd_Ausw_BetrieblicherSachaufwand_Exist);
            aegAuswahlListe.BetrieblicherSachaufwandIsChecked = bool.Parse(xmlModel.Lfd_Ausw_BetrieblicherSachaufwand_Exist);
            if (aegAuswahlListe.BetrieblicherSachaufwandIsChecked)
            {
                laufA.BetrieblicherSachaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").SetAnswer(xmlModel.Lfd_Ausw_Aegs_BetrieblicherSachaufwand_Erlaeuterung);
                foreach (var jahr in xmlModel.Lfd_Ausw_Aegs_BetrieblicherSachaufwand)
                {
                    AegBetrieblicherSachaufwandJahr aegJahr = (AegBetrieblicherSachaufwandJahr)laufA.BetrieblicherSachaufwand.Jahre.Single(j => j.Number == int.Parse(jahr.Jahr_EH));
                    // Follows the same pattern as Personalaufwand: look up the existing year slot,
                    // fill it, then activate that year in both matrices.
                    AegBetrieblicherSachaufwandXmlModelToModel(aegJahr, jahr, model.LaufendesFinanzjahr, laufA.Dauer, false, isMerkposten2);
                    laufA.AegMatrix.ActivateAegYear((laufA.BetrieblicherSachaufwand.AegId), aegJahr.Number);
                    laufA.AegMatrix2.ActivateAegYear((laufA.BetrieblicherSachaufwand.AegId), aegJahr.Number);
                }
            }
            #endregion
            #region Werkleistungen
            ((YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegWerkleistungen")).Answer = bool.Parse(xmlModel.Lfd_Ausw_Werkleistungen_Exist);
            aegAuswahlListe.WerkleistungenIsChecked = bool.Parse(xmlModel.Lfd_Ausw_Werkleistungen_Exist);
            if (aegAuswahlListe.WerkleistungenIsChecked)
            {
                laufA.Werkleistungen.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").SetAnswer(xmlModel.Lfd_Ausw_Aegs_Werkleistung_Erlaeuterung);
                foreach (var jahr in xmlModel.Lfd_Ausw_Aegs_Werkleistung)
                {
                    AegWerkleistungenJahr aegJahr = (AegWerkleistungenJahr)laufA.Werkleistungen.Jahre.Single(j => j.Number == int.Parse(jahr.Jahr_EH));
                    // The shared duration and the Merkposten flag computed above are passed
                    // unchanged to each year, as for the other yearly AEGs.
                    AegWerkleistungenXmlModelToModel(aegJahr, jahr, model.LaufendesFinanzjahr, laufA.Dauer, false, isMerkposten2);
                    laufA.AegMatrix.ActivateAegYear((laufA.Werkleistungen.AegId), aegJahr.Number);
                    laufA.AegMatrix2.ActivateAegYear((laufA.Werkleistungen.AegId), aegJahr.Number);
                }
            }
            #endregion
            #region Transferaufwand
            ((YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegTransferaufwand")).Answer = bool.Parse(xmlModel.Lfd_Ausw_Transferaufwand_Exist);
            aegAuswahlListe.TransferaufwandIsChecked = bool.Parse(xmlModel.Lfd_Ausw_Transferaufwand_Exist);
            if (aegAuswahlListe.TransferaufwandIsChecked)
            {
                laufA.Transferaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").SetAnswer(xmlModel.Lfd_Ausw_Aegs_Transferaufwand_Erlaeuterung);
                foreach (var jahr in xmlModel.Lfd_Ausw_Aegs_Transferaufwand)
                {
                    AegTransferaufwandJahr aegJahr = (AegTransferaufwandJahr)laufA.Transferaufwand.Jahre.Single(j => j.Number == int.Parse(jahr.Jahr_EH));
                    // Transferaufwand years are handled the same way as Personalaufwand years.
                    AegTransferaufwandXmlModelToModel(aegJahr, jahr, model.LaufendesFinanzjahr, laufA.Dauer, false, isMerkposten2);
                    laufA.AegMatrix.ActivateAegYear((laufA.Transferaufwand.AegId), aegJahr.Number);
                    laufA.AegMatrix2.ActivateAegYear((laufA.Transferaufwand.AegId), aegJahr.Number);
                }
            }
            #endregion
            #region Investitionen
            ((YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegInvestitionen")).Answer = bool.Parse(xmlModel.Lfd_Ausw_Investitionen_Exist);
            aegAuswahlListe.InvestitionenIsChecked = bool.Parse(xmlModel.Lfd_Ausw_Investitionen_Exist);
            if (aegAuswahlListe.InvestitionenIsChecked)
            {
                // Investitionen are a list of entries rather than fixed year slots, so numbering
                // restarts at 1 and one new entry is built per XML item.
                aegJahrCounter = 0;
                ((TextQuestion)laufA.Investitionen.Questions.First(item => item.ID == "Erlaeuterung")).Answer = xmlModel.Lfd_Ausw_Investitionen_Erlaeuterung;
                foreach (XmlInvestition jahr in xmlModel.Lfd_Ausw_Aegs_Investitionen)
                {
                    aegJahrCounter++;
                    // The first XML item becomes entry 1, the second entry 2, and so on; new
                    // entries are appended after any children already in the collection.
                    Investition inv = new Investition((short)aegJahrCounter, laufA.Investitionen.LaufendesFinanzjahr, laufA.Investitionen.Dauer, false, isMerkposten2);
                    AegInvestitionenXmlModelToModel(inv, jahr, laufA.Investitionen.LaufendesFinanzjahr, laufA.Investitionen.Dauer, false, isMerkposten2);
                    laufA.Investitionen.Children.Add(inv);
                }
                // Investitionen use year 0 in the matrices, activated once for the whole group
                // even when the XML list is empty.
                laufA.AegMatrix.ActivateAegYear((laufA.Investitionen.AegId), 0);
                laufA.AegMatrix2.ActivateAegYear((laufA.Investitionen.AegId), 0);
            }
            #endregion
            #region Einnahmen oder Vermoegensticklung
            ((YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegEoVT")).Answer = bool.Parse(xmlModel.Lfd_Ausw_EoVT_Exist);
            aegAuswahlListe.EoVTIsChecked = bool.Parse(xmlModel.Lfd_Ausw_EoVT_Exist);
            if (aegAuswahlListe.EoVTIsChecked)
            {
                laufA.EoVT.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG").SetAnswer(xmlModel.Lfd_Ausw_Aegs_EoVT_Erlaeuterung);
                foreach (var jahr in xmlModel.Lfd_Ausw_Aegs_EoVT)
                {
                    AegEoVTJahr aegJahr = (AegEoVTJahr)laufA.EoVT.Jahre.Single(j => j.Number == int.Parse(jahr.Jahr_EH));
                    // EoVT years go through the same lookup-by-Jahr_EH and dual-matrix activation
                    // as the other yearly AEGs.
                    AegEoVTXmlModelToModel(aegJahr, jahr, model.LaufendesFinanzjahr, laufA.Dauer, false, isMerkposten2);
                    laufA.AegMatrix.ActivateAegYear((laufA.EoVT.AegId), aegJahr.Number);
                    laufA.AegMatrix2.ActivateAegYear((laufA.EoVT.AegId), aegJahr.Number);
                }
            }
            #endregion
            #region Sonstiges
            ((YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegSonstige")).Answer = bool.Parse(xmlModel.Lfd_Ausw_Sonstige_Exist);
            aegAuswahlListe.SonstigeIsChecked = bool.Parse(xmlModel.Lfd_Ausw_Sonstige_Exist);
            if (aegAuswahlListe.SonstigeIsChecked)
            {
                // Reset again so Sonstige entries are numbered from 1 independently of how many
                // Investitionen were created.
                aegJahrCounter = 0;
                ((TextQuestion)laufA.Sonstige.Questions.First(item => item.ID == "Erlaeuterung")).Answer = xmlModel.Lfd_Ausw_Sonstige_Erlaeuterung;
                foreach (XmlSonstigerAufwandOderErtrag jahr in xmlModel.Lfd_Ausw_Aegs_Sonstige)
                {
                    aegJahrCounter++;
                    // Unlike Investitionen, these entries and their loader take no Merkposten
                    // flag, so the representative-year answer does not reach them through this
                    // call.
                    SonstigerAufwandOderErtrag inv = new SonstigerAufwandOderErtrag((short)aegJahrCounter, laufA.Sonstige.LaufendesFinanzjahr, laufA.Sonstige.Dauer, false);
                    AegSonstigeXmlModelToModel(inv, jahr, laufA.Sonstige.LaufendesFinanzjahr, laufA.Sonstige.Dauer, false);
                    laufA.Sonstige.Children.Add(inv);
                }
                // As with Investitionen, one year-0 cell stands for the whole Sonstige group in
                // both matrices.
                laufA.AegMatrix.ActivateAegYear((laufA.Sonstige.AegId), 0);
                laufA.AegMatrix2.ActivateAegYear((laufA.Sonstige.AegId), 0);
            }
            #endregion
            // Runs last, after every IsChecked flag and matrix cell has been set; it is reached
            // only when the section-exists flag was true.
            laufA.SetAegsAvailability();
            #endregion
        }
        #endregion
    }
}
