/*
 * Reads the Projekt section of a finance model back from its XML model, and moves the two flags
 * that say whether a Projekt and laufende Auswirkungen are present in both directions. The exist
 * flags travel as bool strings: ProjektLaufendeAuswirkungenExistModelToXmlModel writes IsEnabled,
 * and its counterpart parses the strings back into the two yes/no answers, the exist properties
 * and IsEnabled. ProjektXmlModelToModel stops at once when Projekt_Exist is false. Otherwise it
 * sets duration and representative-year state, copies both to every AEG in projekt.Aegs, then
 * loads each AEG type whose exist flag is true and activates its years in AegMatrix and
 * AegMatrix2. It finishes with the Gesamtberechnung, loaded only for a representative year of Yes,
 * and a final availability update.
 */
using System;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
    public partial class FinanzenDataTransformer : WfaModuleDataTransformer
    {
        #region Projekt Laufende Auswirkungen Exist

        #region Model To XmlModel

        private void ProjektLaufendeAuswirkungenExistModelToXmlModel(FinanzenModel model, FinanzenXmlModel xmlModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            // bool.ToString writes "True" or "False", which is the form bool.Parse expects when
            // the reverse method reads the value back.
            xmlModel.Projekt_Exist = model.Projekt.IsEnabled.ToString();
            xmlModel.Lfd_Ausw_Exist = model.LaufendeAuswirkungen.IsEnabled.ToString();
        }

        #endregion

        #region XmlModel To Model

        private void ProjektLaufendeAuswirkungenExistXmlModelToModel(FinanzenModel model, FinanzenXmlModel xmlModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            // bool.Parse throws on null or on any text other than a true/false spelling, so both
            // exist fields must hold a bool string. The child questions are found by position, so
            // index 0 must be the Projekt question and index 1 the laufende Auswirkungen question.
            var boolean = bool.Parse(xmlModel.Projekt_Exist);
            ((YesNoQuestion)model.ProjektLaufendeAuswirkungenExist.Children[0]).Answer = boolean;
            model.ProjektLaufendeAuswirkungenExist.ProjektExists = boolean;
            model.Projekt.IsEnabled = boolean;

            // The second flag runs through the same three targets as the first: the question
            // answer, the exist property and the section's IsEnabled.
            boolean = bool.Parse(xmlModel.Lfd_Ausw_Exist);
            ((YesNoQuestion)model.ProjektLaufendeAuswirkungenExist.Children[1]).Answer = boolean;
            model.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists = boolean;
            model.LaufendeAuswirkungen.IsEnabled = boolean;
        }

        #endregion

        #endregion

        #region Does Transfers

        #region Projekt

        #region XmlModel To Model

        private void ProjektXmlModelToModel(FinanzenModel model, FinanzenXmlModel xmlModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");


            // Running number for each newly built Investition or SonstigerAufwandOderErtrag. It is
            // set back to 0 before each list, so both lists are numbered from 1.
            short i;

            // With no Projekt the model keeps whatever state it already has, and none of the AEG
            // data below is read.
            if (bool.Parse(xmlModel.Projekt_Exist) == false)
            {
                return;
            }

            var projekt = model.Projekt;

            var auswirkungsDauerFrage = (AuswirkungsdauerFrage)projekt.Children[0];
            // The answer keeps the raw string. The same string is turned into an integer further
            // down with int.Parse, which throws when it is not numeric.
            auswirkungsDauerFrage.Answer = xmlModel.Projekt_Dauer;

            var yesNoUnknownAnswer = GetNullableBoolFromString(xmlModel.Projekt_Gesamt_Ber);
            // Only a stored true counts as a representative year here, so both null and false give
            // false. This flag is handed to every AEG loader and also decides whether the
            // Finanzierungshaushalt of the Investitionen is enabled.
            var repraesentativesJahrAnswer = yesNoUnknownAnswer.HasValue && yesNoUnknownAnswer.Value;

            var repraesentativesJahr = (YesNoUnknownQuestion)projekt.Children[1];
            repraesentativesJahr.Answer = yesNoUnknownAnswer;

            YesNoUndefined repraesentativesJahrYesNoUndefined;
            // The match is case-sensitive: "True" gives Yes, "False" gives No, and any other
            // value, null included, gives NotDefined.
            switch (xmlModel.Projekt_Gesamt_Ber)
            {
                case "True":
                    repraesentativesJahrYesNoUndefined = YesNoUndefined.Yes;
                    break;
                case "False":
                    repraesentativesJahrYesNoUndefined = YesNoUndefined.No;
                    break;
                default:
                    repraesentativesJahrYesNoUndefined = YesNoUndefined.NotDefined;
                    break;
            }

            // First throws when no child has the ID "Anmerkung", so the Projekt questionnaire must
            // contain that question.
            var remarks = (TextQuestion)projekt.Children.First(item => item.ID == "Anmerkung");
            remarks.Answer = xmlModel.Projekt_Anmerkung;

            projekt.Dauer = int.Parse(xmlModel.Projekt_Dauer);
            projekt.RepraesentativesJahr = repraesentativesJahrYesNoUndefined;

            // Duration and representative year are copied to each AEG before any yearly data is
            // loaded into it.
            foreach (var aeg in projekt.Aegs)
            {
                aeg.Dauer = projekt.Dauer;
                aeg.RepraesentativesJahr = projekt.RepraesentativesJahr;
            }

            var aegAuswahlListe = projekt.AegAuswahlListe;
            // The AEG selection is enabled whenever the representative-year question has any
            // answer, yes or no, and stays disabled only when that answer is null.
            aegAuswahlListe.IsEnabled = yesNoUnknownAnswer.HasValue;
            var personalaufwand = (YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegPersonalaufwand");
            // The exist string is parsed twice, once for the question answer and once for the
            // checked flag, so the two always agree.
            personalaufwand.Answer = bool.Parse(xmlModel.Projekt_Personalaufwand_Exist);
            aegAuswahlListe.PersonalaufwandIsChecked = bool.Parse(xmlModel.Projekt_Personalaufwand_Exist);
            if (aegAuswahlListe.PersonalaufwandIsChecked)
            {
                // The explanation question must exist exactly once. SingleOrDefault throws on
                // duplicates, and a missing question leaves null for the SetAnswer call.
                var personalaufwandErlaeuterung = projekt.Personalaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG");
                personalaufwandErlaeuterung.SetAnswer(xmlModel.Projekt_Aegs_Personalaufwand_Erlaeuterung);

                foreach (var xmlJahr in xmlModel.Projekt_Aegs_Personalaufwand)
                {
                    // The XML year number in Jahr_EH picks the model year. Single throws when the
                    // model has no year with that number or has more than one, so the XML may only
                    // list years that the model's duration has created.
                    var jahr = (Models.AEGs.PersonalaufwandNeu.Jahr)projekt.Personalaufwand.Jahre.Single(j => j.Number == int.Parse(xmlJahr.Jahr_EH));
                    AegPersonalaufwandXmlModelToModel(jahr, xmlJahr, model.LaufendesFinanzjahr, projekt.Dauer, true, repraesentativesJahrAnswer);
                    // Each loaded year is activated in both matrices, so AegMatrix and AegMatrix2
                    // stay in step. The same pattern repeats for every AEG type below.
                    projekt.AegMatrix.ActivateAegYear(projekt.Personalaufwand.AegId, jahr.Number);
                    projekt.AegMatrix2.ActivateAegYear(projekt.Personalaufwand.AegId, jahr.Number);
                }
            }

            var bsa = (YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegBetrieblicherSachaufwand");
            bsa.Answer = bool.Parse(xmlModel.Projekt_BetrieblicherSachaufwand_Exist);
            aegAuswahlListe.BetrieblicherSachaufwandIsChecked = bool.Parse(xmlModel.Projekt_BetrieblicherSachaufwand_Exist);
            if (aegAuswahlListe.BetrieblicherSachaufwandIsChecked)
            {
                var erlaeuterung = projekt.BetrieblicherSachaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG");
                erlaeuterung.SetAnswer(xmlModel.Projekt_Aegs_BetrieblicherSachaufwand_Erlaeuterung);

                foreach (var xmlJahr in xmlModel.Projekt_Aegs_BetrieblicherSachaufwand)
                {
                    // Betrieblicher Sachaufwand follows the Personalaufwand pattern: explanation,
                    // then one model year per XML year, then activation of that year in both
                    // matrices.
                    var jahr = (Models.AEGs.BetrieblicherSachaufwand.Jahr)projekt.BetrieblicherSachaufwand.Jahre.Single(j => j.Number == int.Parse(xmlJahr.Jahr_EH));
                    AegBetrieblicherSachaufwandXmlModelToModel(jahr, xmlJahr, model.LaufendesFinanzjahr, projekt.Dauer, true, repraesentativesJahrAnswer);
                    projekt.AegMatrix.ActivateAegYear(projekt.BetrieblicherSachaufwand.AegId, jahr.Number);
                    projekt.AegMatrix2.ActivateAegYear(projekt.BetrieblicherSachaufwand.AegId, jahr.Number);
                }
            }

            var werkleistung = (YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegWerkleistungen");
            werkleistung.Answer = bool.Parse(xmlModel.Projekt_Werkleistungen_Exist);
            aegAuswahlListe.WerkleistungenIsChecked = bool.Parse(xmlModel.Projekt_Werkleistungen_Exist);
            if (aegAuswahlListe.WerkleistungenIsChecked)
            {
                var erlaeuterung = projekt.Werkleistungen.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG");
                erlaeuterung.SetAnswer(xmlModel.Projekt_Aegs_Werkleistung_Erlaeuterung);

                foreach (var xmlJahr in xmlModel.Projekt_Aegs_Werkleistung)
                {
                    // Werkleistungen are matched by year number in the same way and throw in the
                    // same way on unknown or duplicate years.
                    var jahr = (Models.AEGs.Werkleistungen.Jahr)projekt.Werkleistungen.Jahre.Single(j => j.Number == int.Parse(xmlJahr.Jahr_EH));
                    AegWerkleistungenXmlModelToModel(jahr, xmlJahr, model.LaufendesFinanzjahr, projekt.Dauer, true, repraesentativesJahrAnswer);
                    projekt.AegMatrix.ActivateAegYear(projekt.Werkleistungen.AegId, jahr.Number);
                    projekt.AegMatrix2.ActivateAegYear(projekt.Werkleistungen.AegId, jahr.Number);
                }

            }

            var transferaufwand = (YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegTransferaufwand");
            transferaufwand.Answer = bool.Parse(xmlModel.Projekt_Transferaufwand_Exist);
            aegAuswahlListe.TransferaufwandIsChecked = bool.Parse(xmlModel.Projekt_Transferaufwand_Exist);
            if (aegAuswahlListe.TransferaufwandIsChecked)
            {
                var erlaeuterung = projekt.Transferaufwand.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG");
                erlaeuterung.SetAnswer(xmlModel.Projekt_Aegs_Transferaufwand_Erlaeuterung);

                foreach (var xmlJahr in xmlModel.Projekt_Aegs_Transferaufwand)
                {
                    // Transferaufwand uses its own Jahr type, and the cast requires the Jahre
                    // collection to hold that type.
                    var jahr = (Models.AEGs.Transferaufwand.Jahr)projekt.Transferaufwand.Jahre.Single(j => j.Number == int.Parse(xmlJahr.Jahr_EH));
                    AegTransferaufwandXmlModelToModel(jahr, xmlJahr, model.LaufendesFinanzjahr, projekt.Dauer, true, repraesentativesJahrAnswer);
                    projekt.AegMatrix.ActivateAegYear(projekt.Transferaufwand.AegId, jahr.Number);
                    projekt.AegMatrix2.ActivateAegYear(projekt.Transferaufwand.AegId, jahr.Number);
                }
                
            }

            var aegInvestitionen = (YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegInvestitionen");
            aegInvestitionen.Answer = bool.Parse(xmlModel.Projekt_Investitionen_Exist);
            aegAuswahlListe.InvestitionenIsChecked = bool.Parse(xmlModel.Projekt_Investitionen_Exist);
            if (aegAuswahlListe.InvestitionenIsChecked)
            {
                i = 0;
                // Investitionen use a plain TextQuestion with the ID "Erlaeuterung" instead of
                // "ErlaeuterungProAEG". First throws when that question is absent.
                var erlaeuterung = (TextQuestion)projekt.Investitionen.Questions.First(item => item.ID == "Erlaeuterung");
                erlaeuterung.Answer = xmlModel.Projekt_Investitionen_Erlaeuterung;

                foreach (var xmlAeg in xmlModel.Projekt_Aegs_Investitionen)
                {
                    i++;
                    // Investitionen are not matched to existing years. Each XML entry creates a
                    // new item, numbered 1, 2, 3 and so on, using the duration and financial year
                    // stored on projekt.Investitionen. Each item is filled before it is added to
                    // Children.
                    var aeg = new Investition(i, projekt.Investitionen.LaufendesFinanzjahr, projekt.Investitionen.Dauer, true, repraesentativesJahrAnswer);
                    AegInvestitionenXmlModelToModel(aeg, xmlAeg, projekt.Investitionen.LaufendesFinanzjahr, projekt.Investitionen.Dauer, true, repraesentativesJahrAnswer);
                    projekt.Investitionen.Children.Add(aeg);
                }

                // Year 0 is activated only when there is an explanation or at least one item. The
                // Finanzierungshaushalt is enabled only when the representative-year answer is not
                // true, so an answer of no or unknown enables it.
                if (!string.IsNullOrEmpty(xmlModel.Projekt_Investitionen_Erlaeuterung) || xmlModel.Projekt_Aegs_Investitionen.Count > 0)
                {
                    projekt.AegMatrix.ActivateAegYear(projekt.Investitionen.AegId, 0);
                    projekt.AegMatrix2.ActivateAegYear(projekt.Investitionen.AegId, 0);
                    projekt.Investitionen.Finanzierungshaushalt.IsEnabled = repraesentativesJahrAnswer == false;
                }
            }

            var eovt = (YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegEoVT");
            eovt.Answer = bool.Parse(xmlModel.Projekt_EoVT_Exist);
            aegAuswahlListe.EoVTIsChecked = bool.Parse(xmlModel.Projekt_EoVT_Exist);
            if (aegAuswahlListe.EoVTIsChecked)
            {
                var erlaeuterung = projekt.EoVT.Questions.SingleOrDefault(item => item.ID == "ErlaeuterungProAEG");
                erlaeuterung.SetAnswer(xmlModel.Projekt_Aegs_EoVT_Erlaeuterung);

                foreach (var xmlJahr in xmlModel.Projekt_Aegs_EoVT)
                {
                    // EoVT years are resolved by number like the other yearly AEG types.
                    var jahr = (Models.AEGs.EoVT.Jahr)projekt.EoVT.Jahre.Single(j => j.Number == int.Parse(xmlJahr.Jahr_EH));
                    AegEoVTXmlModelToModel(jahr, xmlJahr, model.LaufendesFinanzjahr, projekt.Dauer, true, repraesentativesJahrAnswer);
                    projekt.AegMatrix.ActivateAegYear(projekt.EoVT.AegId, jahr.Number);
                    projekt.AegMatrix2.ActivateAegYear(projekt.EoVT.AegId, jahr.Number);
                }
                
            }

            var aegSonstige = (YesNoQuestion)aegAuswahlListe.Children.First(item => item.ID == "AegSonstige");
            aegSonstige.Answer = bool.Parse(xmlModel.Projekt_Sonstige_Exist);
            aegAuswahlListe.SonstigeIsChecked = bool.Parse(xmlModel.Projekt_Sonstige_Exist);
            if (aegAuswahlListe.SonstigeIsChecked)
            {
                i = 0;
                var erlaeuterung = (TextQuestion)projekt.Sonstige.Questions.First(item => item.ID == "Erlaeuterung");
                erlaeuterung.Answer = xmlModel.Projekt_Sonstige_Erlaeuterung;

                foreach (var xmlAeg in xmlModel.Projekt_Aegs_Sonstige)
                {
                    i++;
                    // Sonstige items are built like Investitionen but take no representative-year
                    // argument.
                    var aeg = new SonstigerAufwandOderErtrag(i, projekt.Sonstige.LaufendesFinanzjahr, projekt.Sonstige.Dauer, true);
                    AegSonstigeXmlModelToModel(aeg, xmlAeg, projekt.Sonstige.LaufendesFinanzjahr, projekt.Sonstige.Dauer, true);
                    projekt.Sonstige.Children.Add(aeg);
                }

                // Unlike Investitionen, Sonstige activates year 0 whenever its box is checked,
                // even with no explanation and no items.
                projekt.AegMatrix.ActivateAegYear(projekt.Sonstige.AegId, 0);
                projekt.AegMatrix2.ActivateAegYear(projekt.Sonstige.AegId, 0);

            }

            // The Gesamtberechnung receives projekt.Dauer before its data is loaded, and it is
            // recalculated only after loading, so its values reflect both.
            if (projekt.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                projekt.Gesamtberechnung.Dauer = projekt.Dauer;
                GesamtberechnungXmlModelToModel(projekt.Gesamtberechnung, xmlModel, projekt.LaufendesFinanzjahr);
                projekt.Gesamtberechnung.UpdateCalculations();
                projekt.Gesamtberechnung.IsEnabled = true;
            }

            // Availability is set last, after every checked flag and matrix year is in place.
            projekt.SetAegsAvailability();
        }

        #endregion

        #endregion



        #endregion
    }
}
