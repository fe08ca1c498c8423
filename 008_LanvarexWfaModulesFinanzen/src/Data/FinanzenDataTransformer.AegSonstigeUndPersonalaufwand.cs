/*
 * Converts between the form models of the Finanzen module and their XML counterparts, in both
 * directions. AegSonstigeModelToXmlModel flattens a SonstigerAufwandOderErtrag into an XML object:
 * four question answers, then two XML entries per enabled year for each of the EH, FH and VH
 * grids. AegPersonalaufwandXmlModelToModel rebuilds a Jahr from XML by filling the trailing item
 * of each kind (Fallzahl, Mitarbeiter, Vbae) and then calling the matching AddNew method. It also
 * feeds the shared AuswahllistenAEG and Wertebereichslisten lists, refreshes the Verwendungsgruppe
 * choices and recalculates the year. Both methods read questions and children by fixed index, so
 * their order in the models must match the order assumed here.
 */
using System;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
    public partial class FinanzenDataTransformer : WfaModuleDataTransformer
    {
        #region AEGSonsige

        /// <summary>
        /// Writes one SonstigerAufwandOderErtrag into an existing XML object. Scalar fields are
        /// assigned, and the EH, FH and VH lists are appended to rather than cleared, so calling it
        /// twice on the same XML object duplicates the year entries.
        /// </summary>
        private void AegSonstigeModelToXmlModel(SonstigerAufwandOderErtrag sonstigerAufwandOderErtrag, Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Sonstige.XmlSonstigerAufwandOderErtrag xmlSonstigerAufwandOderErtrag)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
            // Questions are read by position: 0 is Bezeichnung, 1 Beschreibung, 2 Oe_Id and 3
            // Kalkulationserlaeuterung. Fewer than four questions throws, and a reordering
            // silently swaps the fields.
            xmlSonstigerAufwandOderErtrag.Bezeichnung = ((Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement)(((ParentElement)sonstigerAufwandOderErtrag).Questions[0])).Value;
            xmlSonstigerAufwandOderErtrag.Beschreibung = ((Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement)(((ParentElement)sonstigerAufwandOderErtrag).Questions[1])).Value;
            xmlSonstigerAufwandOderErtrag.Oe_Id = ((Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement)(((ParentElement)sonstigerAufwandOderErtrag).Questions[2])).Value;
            xmlSonstigerAufwandOderErtrag.Kalkulationserlaeuterung = ((Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement)(((ParentElement)sonstigerAufwandOderErtrag).Questions[3])).Value;

            // Each enabled year becomes two XML entries for the same year, first the
            // VerringerungsBetrag tagged "A", then the ErhoehungsBetrag tagged "E". For example,
            // three years with one disabled produce four EH entries.
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.DoppelHaushaltsItem ehItem in sonstigerAufwandOderErtrag.Ergebnishaushalt.Data)
            {
                // A disabled year is skipped completely, so it writes neither of its two entries.
                if (ehItem.IsEnabled == false)
                {
                    continue;
                }
                var xmlEhItem = new Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.XmlEHItem();
                xmlEhItem.Art_EH = "A";
                // decimal.ToString() without arguments formats with the current culture, so the
                // decimal separator in the XML follows the machine's settings.
                xmlEhItem.Betrag_EH = ehItem.VerringerungsBetrag.ToString();
                xmlEhItem.Jahr_EH = ehItem.Jahr.ToString();
                xmlSonstigerAufwandOderErtrag.EH.Add(xmlEhItem);

                // The variable is reused for a fresh object; the first entry is already in the
                // list, so it is not overwritten.
                xmlEhItem = new Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.XmlEHItem();
                xmlEhItem.Art_EH = "E";
                xmlEhItem.Betrag_EH = ehItem.ErhoehungsBetrag.ToString();
                xmlEhItem.Jahr_EH = ehItem.Jahr.ToString();
                xmlSonstigerAufwandOderErtrag.EH.Add(xmlEhItem);
            }

            // Same two-entry pattern as EH, applied to the Finanzierungshaushalt grid.
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.DoppelHaushaltsItem fhItem in sonstigerAufwandOderErtrag.Finanzierungshaushalt.Data)
            {
                if(fhItem.IsEnabled == false)
                {
                    continue;
                }
                var xmlFhItem = new Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.XmlFHItem();
                xmlFhItem.Art_FH = "A";
                xmlFhItem.Betrag_FH = fhItem.VerringerungsBetrag.ToString();
                xmlFhItem.Jahr_FH = fhItem.Jahr.ToString();
                xmlSonstigerAufwandOderErtrag.FH.Add(xmlFhItem);

                xmlFhItem = new Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.XmlFHItem();
                xmlFhItem.Art_FH = "E";
                xmlFhItem.Betrag_FH = fhItem.ErhoehungsBetrag.ToString();
                xmlFhItem.Jahr_FH = fhItem.Jahr.ToString();
                xmlSonstigerAufwandOderErtrag.FH.Add(xmlFhItem);
            }

            // Same pattern for the Vermoegenshaushalt grid, except that the reduction entry here
            // is tagged "V" instead of "A".
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.DoppelHaushaltsItem vhItem in sonstigerAufwandOderErtrag.Vermoegenshaushalt.Data)
            {
                if (vhItem.IsEnabled == false)
                {
                    continue;
                }
                var xmlVhItem = new Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.XmlVHItem();
                xmlVhItem.Art_VH = "V";
                xmlVhItem.Betrag_VH = vhItem.VerringerungsBetrag.ToString();
                xmlVhItem.Jahr_VH = vhItem.Jahr.ToString();
                xmlSonstigerAufwandOderErtrag.VH.Add(xmlVhItem);

                xmlVhItem = new Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.XmlVHItem();
                xmlVhItem.Art_VH = "E";
                xmlVhItem.Betrag_VH = vhItem.ErhoehungsBetrag.ToString();
                xmlVhItem.Jahr_VH = vhItem.Jahr.ToString();
                xmlSonstigerAufwandOderErtrag.VH.Add(xmlVhItem);
            }
        }

        #endregion
        #region AEG1_Pers

        /// <summary>
        /// Fills a Jahr from its XML form. Each XML entry fills the last existing item of its exact
        /// type, and then a new item is appended, so the year must already hold one item of each
        /// kind before the call. The Wertebereichslisten and AuswahllistenAEG lists are extended as
        /// a side effect.
        /// </summary>
        private void AegPersonalaufwandXmlModelToModel(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.Jahr jahr, Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu.XmlJahr xmlJahr, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
            // These temporaries are shared by all three loops. Each TryParse overwrites them, so a
            // value is valid only until the next parse of the same type.
            int tempIntValue;
            decimal tempDecimalValue;
            tempDecimalValue = new decimal();
            int tempIntValueVh = 0;
            ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.TextQuestion)jahr.Questions[1]).Answer = xmlJahr.Erlaeuterung;
            // int.Parse throws on a missing or non-numeric Jahr_EH, which aborts the whole load
            // before any item is filled.
            jahr.Number = int.Parse(xmlJahr.Jahr_EH);
            

            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu.XmlPersonalaufwandFallzahl xmlPersFallzahl in xmlJahr.PersonalaufwendungenFallzahl)
            {
                // Last matches the exact runtime type, not subclasses, and throws if no item of
                // that type exists. The item filled is the last one present at that point, which
                // the AddNew call at the end of the loop changes.
                var persFallzahl = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)jahr.AegItems.Last(item => item.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl));
                ((TextQuestion)persFallzahl.Children[0]).Answer = xmlPersFallzahl.MassnahmeLeistung;
                // Every loaded MassnahmeLeistung and Bezeichnung is added to the shared selection
                // lists, so loading more years keeps extending them.
                AuswahllistenAEG.PersonalaufwandMaßnahme.Add(xmlPersFallzahl.MassnahmeLeistung);
                ((TextQuestion)persFallzahl.Children[1]).Answer = xmlPersFallzahl.Bezeichnung;
                AuswahllistenAEG.PersonalaufwandTätigkeitsschritt.Add(xmlPersFallzahl.Bezeichnung);
                ((TextSingularSelectionQuestion)persFallzahl.Children[2]).Answer = xmlPersFallzahl.Oe_Id;
                // The value is stored on both the question and the model property. Both are set
                // because the rest of this method reads both.
                persFallzahl.Koerperschaft = xmlPersFallzahl.Oe_Id;
                ((TextQuestion)persFallzahl.Children[3]).Answer = xmlPersFallzahl.Durchfuehrende_OE;
                ((Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire.VerwendungsgruppeQuestion)persFallzahl.Children[4]).Answer = xmlPersFallzahl.VwGr_Id;
                persFallzahl.Verwendungsgruppe = xmlPersFallzahl.VwGr_Id;

                // On a failed parse TryParse sets tempIntValueVh to 0, so the else branch and the
                // Leistungsstunden assignment below both end up with 0.
                if (int.TryParse(xmlPersFallzahl.VwGr_Leistungsstunden, out tempIntValueVh))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.SumElement)persFallzahl.Children[5]).Sum = tempIntValueVh;
                }
                else
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.SumElement)persFallzahl.Children[5]).Sum = 0;
                }
                persFallzahl.Leistungsstunden = tempIntValueVh;
                // The same rule applies to the decimal: an unreadable VwGr_Aufwand leaves
                // tempDecimalValue at 0.
                if (decimal.TryParse(xmlPersFallzahl.VwGr_Aufwand, out tempDecimalValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.CurrencySumElement)persFallzahl.Children[6]).Sum = tempDecimalValue;
                }
                else
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.CurrencySumElement)persFallzahl.Children[6]).Sum = 0;
                }

                // An unknown Verwendungsgruppe is registered with the hours and cost just parsed.
                // This must run before the Zeitaufwand parse below reuses tempDecimalValue. For
                // example, if VwGr_Aufwand is "abc", the new group is added with cost 0.
                if (!Wertebereichslisten.Verwendungsgruppe.Contains(xmlPersFallzahl.VwGr_Id))
                {
                    Wertebereichslisten.AddVerwendungsgruppe(xmlPersFallzahl.VwGr_Id, tempDecimalValue, tempIntValueVh);
                }

                // Unlike the fields above, a failed parse here has no else branch, so the question
                // and Fallzahl keep whatever values they already had.
                if (int.TryParse(xmlPersFallzahl.Einheiten, out tempIntValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.PositiveIntegerQuestion)persFallzahl.Children[7]).Answer = tempIntValue;
                    persFallzahl.Fallzahl = tempIntValue;
                }
                ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.TextSingularSelectionQuestion)persFallzahl.Children[8]).Answer = xmlPersFallzahl.Zeiteinheit;
                if (decimal.TryParse(xmlPersFallzahl.Zeitaufwand, out tempDecimalValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.DecimalQuestion)persFallzahl.Children[9]).Answer = tempDecimalValue;
                    persFallzahl.Zeitaufwand = tempDecimalValue;
                }          
                // Prozentsatz goes to child 12. Children 10 and 11 are not written by this load.
                if (decimal.TryParse(xmlPersFallzahl.Prozentsatz, out tempDecimalValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.DecimalQuestion)persFallzahl.Children[12]).Answer = tempDecimalValue;
                    persFallzahl.Prozentsatz = tempDecimalValue;
                }

                var counter = 0;

                // FH entries are copied by position into AuszahlungenFH.Data. Data must have at
                // least as many rows as the XML has FH entries, or the indexer throws. Unlike the
                // fields above, Betrag_FH and Jahr_FH use Parse and throw on bad text. For
                // example, two FH entries fill Data[0] and Data[1].
                foreach (var xmlFh in xmlPersFallzahl.FH)
                {
                    persFallzahl.AuszahlungenFH.Data[counter].Betrag = decimal.Parse(xmlFh.Betrag_FH);
                    persFallzahl.AuszahlungenFH.Data[counter].Jahr = int.Parse(xmlFh.Jahr_FH);
                    counter++;
                }

                // bool.Parse accepts only "True" or "False", ignoring case, and throws on anything
                // else, including null.
                persFallzahl.SetFHManually = bool.Parse(xmlPersFallzahl.Set_FH_Manually);

                // For the representative year the FH payout grid is disabled; for every other year
                // it is enabled.
                persFallzahl.AuszahlungenFH.IsEnabled = !isRepraesentativesJahr;

                // The average is calculated before UpdateCalculations so the general recalculation
                // sees the loaded values. Property change events are switched on only after all
                // values are set.
                persFallzahl.CalculateDurchschnittlichenPersonalaufwand();
                persFallzahl.UpdateCalculations();
                ((ModelBase)persFallzahl).ReadyToRaiseModelPropertyChangedEvent = true;
                // Appends a fresh item, which the next iteration's Last call then picks up and
                // fills.
                jahr.AddNewPersonalaufwandFallzahl();
            }

            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu.XmlPersonalaufwandMitarbeiter xmlPersMitarbeiter in xmlJahr.PersonalaufwendungenMitarbeiter)
            {
                // Mitarbeiter items have no Verwendungsgruppe or hour fields, and their
                // Bezeichnung is not added to the Tätigkeitsschritt list.
                var persMitarbeiter = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)jahr.AegItems.Last(item => item.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter));
                ((TextQuestion)persMitarbeiter.Children[0]).Answer = xmlPersMitarbeiter.MassnahmeLeistung;
                AuswahllistenAEG.PersonalaufwandMaßnahme.Add(xmlPersMitarbeiter.MassnahmeLeistung);
                ((TextSingularSelectionQuestion)persMitarbeiter.Children[1]).Answer = xmlPersMitarbeiter.Oe_Id;
                persMitarbeiter.Koerperschaft = xmlPersMitarbeiter.Oe_Id;
                ((TextQuestion)persMitarbeiter.Children[2]).Answer = xmlPersMitarbeiter.Bezeichnung;
                // As with Fallzahl, a failed parse keeps the item's existing Anzahl.
                if (int.TryParse(xmlPersMitarbeiter.Anzahl, out tempIntValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.PositiveIntegerQuestion)persMitarbeiter.Children[3]).Answer = tempIntValue;
                    persMitarbeiter.Anzahl = tempIntValue;
                }              
                if (decimal.TryParse(xmlPersMitarbeiter.Aufwand, out tempDecimalValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.DecimalQuestion)persMitarbeiter.Children[4]).Answer = tempDecimalValue;
                    persMitarbeiter.Aufwand = tempDecimalValue;
                }
                
                // Prozentsatz goes to child 6. Child 5 is not written by this load.
                if (decimal.TryParse(xmlPersMitarbeiter.Prozentsatz, out tempDecimalValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.DecimalQuestion)persMitarbeiter.Children[6]).Answer = tempDecimalValue;
                    persMitarbeiter.Prozentsatz = tempDecimalValue;
                }

                var counter = 0;

                foreach (var xmlFh in xmlPersMitarbeiter.FH)
                {
                    persMitarbeiter.AuszahlungenFH.Data[counter].Betrag = decimal.Parse(xmlFh.Betrag_FH);
                    persMitarbeiter.AuszahlungenFH.Data[counter].Jahr = int.Parse(xmlFh.Jahr_FH);
                    counter++;
                }

                persMitarbeiter.SetFHManually = bool.Parse(xmlPersMitarbeiter.Set_FH_Manually);

                persMitarbeiter.AuszahlungenFH.IsEnabled = !isRepraesentativesJahr;

                // Mitarbeiter has no averaging step, so only UpdateCalculations runs here.
                persMitarbeiter.UpdateCalculations();
                ((ModelBase)persMitarbeiter).ReadyToRaiseModelPropertyChangedEvent = true;
                jahr.AddNewPersonalaufwandMitarbeiter();
            }

            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu.XmlPersonalaufwandVbae xmlPersVbae in xmlJahr.PersonalaufwendungenVbae)
            {
                // Vbae items follow the Fallzahl flow, but their children sit at shifted indices:
                // Verwendungsgruppe at 3, hours at 4 and cost at 5.
                var persVbae = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)jahr.AegItems.Last(item => item.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae));
                ((TextQuestion)persVbae.Children[0]).Answer = xmlPersVbae.MassnahmeLeistung;
                AuswahllistenAEG.PersonalaufwandMaßnahme.Add(xmlPersVbae.MassnahmeLeistung);
                ((TextSingularSelectionQuestion)persVbae.Children[1]).Answer = xmlPersVbae.Oe_Id;
                persVbae.Koerperschaft = xmlPersVbae.Oe_Id;
                ((TextQuestion)persVbae.Children[2]).Answer = xmlPersVbae.Durchfuehrende_OE;
                
                ((Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire.VerwendungsgruppeQuestion)persVbae.Children[3]).Answer = xmlPersVbae.VwGr_Id;
                persVbae.Verwendungsgruppe = xmlPersVbae.VwGr_Id;

                // tempIntValueVh still holds the value from the Fallzahl loop until this TryParse
                // overwrites it; a failed parse resets it to 0.
                if (int.TryParse(xmlPersVbae.VwGr_Leistungsstunden, out tempIntValueVh))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.SumElement)persVbae.Children[4]).Sum = tempIntValueVh;
                }
                else
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.SumElement)persVbae.Children[4]).Sum = 0;
                }
                persVbae.Leistungsstunden = tempIntValueVh;
                if (decimal.TryParse(xmlPersVbae.VwGr_Aufwand, out tempDecimalValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.CurrencySumElement)persVbae.Children[5]).Sum = tempDecimalValue;
                }
                else
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.CurrencySumElement)persVbae.Children[5]).Sum = 0;
                }

                if (!Wertebereichslisten.Verwendungsgruppe.Contains(xmlPersVbae.VwGr_Id))
                {
                    Wertebereichslisten.AddVerwendungsgruppe(xmlPersVbae.VwGr_Id, tempDecimalValue, tempIntValueVh);
                }

                // Einheiten is parsed as a decimal here and stored as AufwandInVbae. For Fallzahl
                // items the same field is parsed as an int.
                if (decimal.TryParse(xmlPersVbae.Einheiten, out tempDecimalValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.DecimalQuestion)persVbae.Children[6]).Answer = tempDecimalValue;
                    persVbae.AufwandInVbae = tempDecimalValue;
                }
               
                // Prozentsatz goes to child 8. Child 7 is not written by this load.
                if (decimal.TryParse(xmlPersVbae.Prozentsatz, out tempDecimalValue))
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.DecimalQuestion)persVbae.Children[8]).Answer = tempDecimalValue;
                    persVbae.Prozentsatz = tempDecimalValue;
                }

                var counter = 0;

                // Same positional FH copy as for Fallzahl: AuszahlungenFH.Data needs at least as
                // many rows as the XML has FH entries.
                foreach (var xmlFh in xmlPersVbae.FH)
                {
                    persVbae.AuszahlungenFH.Data[counter].Betrag = decimal.Parse(xmlFh.Betrag_FH);
                    persVbae.AuszahlungenFH.Data[counter].Jahr = int.Parse(xmlFh.Jahr_FH);
                    counter++;
                }

                persVbae.SetFHManually = bool.Parse(xmlPersVbae.Set_FH_Manually);

                persVbae.AuszahlungenFH.IsEnabled = !isRepraesentativesJahr;

                persVbae.CalculateDurchschnittlichenPersonalaufwand();
                persVbae.UpdateCalculations();
                ((ModelBase)persVbae).ReadyToRaiseModelPropertyChangedEvent = true;
                jahr.AddNewPersonalaufwandVbae();
            }

			// After all entries are loaded, every Fallzahl item, including the fresh trailing one,
			// gets VerwendungsgruppeCopy as its choices, which by now includes any groups added
			// above. The answer is read first and written back afterwards, so the loaded selection
			// survives the swap of PossibleAnswers.
			foreach (PersonalaufwandFallzahl persFallzahl in jahr.AegItems.Where(item => item.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
            {
                var item = ((Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire.VerwendungsgruppeQuestion)persFallzahl.Children[4]).Answer;
                ((Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire.VerwendungsgruppeQuestion)persFallzahl.Children[4]).PossibleAnswers = Wertebereichslisten.VerwendungsgruppeCopy;
                ((Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire.VerwendungsgruppeQuestion)persFallzahl.Children[4]).Answer = item;
            }

            // Same refresh for Vbae items, whose Verwendungsgruppe question is child 3.
            foreach (PersonalaufwandVbae persVbae in jahr.AegItems.Where(item => item.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)))
            {
                var item = ((Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire.VerwendungsgruppeQuestion)persVbae.Children[3]).Answer;
                ((Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire.VerwendungsgruppeQuestion)persVbae.Children[3]).PossibleAnswers = Wertebereichslisten.VerwendungsgruppeCopy;
                ((Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire.VerwendungsgruppeQuestion)persVbae.Children[3]).Answer = item;
            }

            // The year totals are recalculated only once all items are filled, and the year is
            // enabled last.
            jahr.UpdateCalculations();
            jahr.IsEnabled = true;
        }
        #endregion
    }

}
