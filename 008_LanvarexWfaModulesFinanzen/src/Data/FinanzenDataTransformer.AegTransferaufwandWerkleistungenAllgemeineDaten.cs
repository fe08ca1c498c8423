/*
 * Converts AEG entries and the general project data between the questionnaire models and their XML
 * counterparts, with one method per direction. Loading Transferaufwand, Werkleistungen and Erfolge
 * follows one pattern: each XML entry is written into the model's current last item, and a fresh
 * item is appended afterwards, so one trailing item always follows the loaded ones. Saving walks
 * the model items and skips empty ones, so that trailing item is never written. Questions are
 * addressed by fixed positions, so each section's load and save indexes must stay aligned with
 * each other and with the models' question order.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
    using System;
    using System.Linq;

    using Lanvarex.Wfa.DataStructures;
    using Lanvarex.Wfa.Modules.Finanzen.Models;
    using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
    using Lanvarex.Wfa.WfaModuleBase.Data;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
    using AegWerkleistungen = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
    using AegTransferaufwand = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
    using AegSonstige = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
    using XmlModels = Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
    using XmlAegWerkleistungen = Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Werkleistungen;
    using XmlAegTransferaufwand = Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Transferaufwand;
    using XmlAegSonstige = Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Sonstige;

    public partial class FinanzenDataTransformer : WfaModuleDataTransformer
    {
        #region AEG

        #region Transferaufwand

        /// <summary>
        /// Fills a Transferaufwand year from its XML form, writing item answers to Children slots 0
        /// and 2 to 6; slot 1 is not touched. Units and amount per unit use TryParse, so
        /// unparseable text leaves those answers unchanged. The year number, FH amounts and years,
        /// and Set_FH_Manually use Parse instead and throw on bad text, which aborts the load
        /// midway. Only isRepraesentativesJahr affects the result among the trailing parameters.
        /// </summary>
        private void AegTransferaufwandXmlModelToModel(AegTransferaufwand.Jahr jahr, XmlAegTransferaufwand.XmlJahr xmlJahr, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Laufendes Jahr oder Jahr:
            ((TextQuestion)jahr.Questions[1]).Answer = xmlJahr.Erlaeuterung;
            jahr.Number = int.Parse(xmlJahr.Jahr_EH);

            int valueTemp;
            decimal valueTemp2;
            short numWerkleistung = 1;
            foreach (XmlAegTransferaufwand.XmlTransferaufwand xmlWerkleistung in xmlJahr.Transferaufwendungen)
            {
                // Each pass writes into whatever item is last; AddNewAegItem at the end of the
                // pass supplies the next target. The year must therefore already hold at least one
                // item before the loop, otherwise Last throws InvalidOperationException.
                AegTransferaufwand.Transferaufwand item = (AegTransferaufwand.Transferaufwand)jahr.AegItems.Last();

                // Bezeichnung:
                ((TextQuestion)item.Children[0]).Answer = xmlWerkleistung.Bezeichnung;
                // Each loaded label is also appended to
                // AuswahllistenAEG.TransferaufwandBezeichnung, once per XML entry and in file
                // order.
                AuswahllistenAEG.TransferaufwandBezeichnung.Add(xmlWerkleistung.Bezeichnung);

                // Beschreibung:
                ((TextQuestion)item.Children[2]).Answer = xmlWerkleistung.Beschreibung;

                // Objekt Art:
                ((TextSingularSelectionQuestion)item.Children[3]).Answer = xmlWerkleistung.Oe_Id;

                // Koerperschaft receives the same Oe_Id that was just set as the selection answer.
                item.Koerperschaft = xmlWerkleistung.Oe_Id;

                // Einheiten:
                if (int.TryParse(xmlWerkleistung.Einheiten, out valueTemp))
                {
                    ((PositiveIntegerQuestion)item.Children[4]).Answer = valueTemp;
                }

                // Betrag pro Einheit:
                if (decimal.TryParse(xmlWerkleistung.Betrag_Pro_Einheit, out valueTemp2))
                {
                    ((DecimalQuestion)item.Children[5]).Answer = valueTemp2;
                }

                //Kalkulationserläuterung:
                ((TextQuestion)item.Children[6]).Answer = xmlWerkleistung.Kalkulationserlaeuterung;

                // FH entries are copied into AuszahlungenFH.Data by position starting at 0, not
                // matched by year. Data must already hold at least as many rows as the file has FH
                // entries. For example, three XML entries fill Data[0], Data[1] and Data[2].
                int indexFH = 0;
                foreach (Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.XmlFHItem xmlFHItem in xmlWerkleistung.FH)
                {
                    //// Das Item wurde erstellt, der Benutzer kann die SubItems editieren.
                    item.AuszahlungenFH.Data[indexFH].Betrag = decimal.Parse(xmlFHItem.Betrag_FH);
                    item.AuszahlungenFH.Data[indexFH].Jahr = int.Parse(xmlFHItem.Jahr_FH);
                    indexFH++;
                }

                // bool.Parse accepts "True" or "False" in any letter case, which matches what
                // bool.ToString writes on save; an empty or other value throws.
                item.SetFHManually = bool.Parse(xmlWerkleistung.Set_FH_Manually);
                // For the representative year the payout rows are still loaded but left disabled.
                item.AuszahlungenFH.IsEnabled = !isRepraesentativesJahr;
                // Recalculation runs only after every answer and FH row is set, so it sees the
                // complete loaded state.
                item.UpdateCalculations();

                // Switched on only after the item is fully populated and recalculated.
                item.ReadyToRaiseModelPropertyChangedEvent = true;
                numWerkleistung++;

                // The appended item becomes the target of the next pass. After the final pass it
                // remains as the trailing item, which saving skips because it is empty.
                jahr.AddNewAegItem();
            }

            // Year-level calculations run once after all items are in place, and only then is the
            // year enabled.
            jahr.UpdateCalculations();
            jahr.IsEnabled = true;
        }

        /// <summary>
        /// Writes the year number and every non-empty Transferaufwand item, reading question slots
        /// 0 and 2 to 6 to mirror the load side. Entries are appended to
        /// xmlJahr.Transferaufwendungen, so any entries already in that list are kept.
        /// </summary>
        private void AegTransferaufwandModelToXmlModel(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Jahr jahr, Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Transferaufwand.XmlJahr xmlJahr)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            xmlJahr.Jahr_EH = jahr.Number.ToString();

            XmlAegTransferaufwand.XmlTransferaufwand xmlWerkleistung;

            //// EH Jahr!
            // Das letzte Element wird nicht gespeichert, es ist leer und nie validiert:

            foreach (AegTransferaufwand.Transferaufwand item in jahr.AegItems.Where(item => !item.IsEmpty))
            {
                xmlWerkleistung = new XmlAegTransferaufwand.XmlTransferaufwand();

                // Bezeichnung:
                xmlWerkleistung.Bezeichnung = item.Questions[0].Value;

                // Beschreibung:
                xmlWerkleistung.Beschreibung = item.Questions[2].Value;

                // Objekt Art:
                xmlWerkleistung.Oe_Id = item.Questions[3].Value;

                // Einheiten:
                xmlWerkleistung.Einheiten = item.Questions[4].Value;

                // Betrag_Pro_Einheit
                xmlWerkleistung.Betrag_Pro_Einheit = item.Questions[5].Value;

                //Kalkulationserläuterung:
                xmlWerkleistung.Kalkulationserlaeuterung = item.Questions[6].Value;

                //// FH
                foreach (HaushaltsItem fhItem in item.AuszahlungenFH.Data)
                {
                    // Only enabled payout rows are written. The load side refills rows by position
                    // from 0, so the saved list holds just the enabled rows in their original
                    // order.
                    if (fhItem.IsEnabled)
                    {
                        //// FH
                        XmlModels.AEGs.XmlFHItem xmlFHItem = new XmlModels.AEGs.XmlFHItem();
                        // Every saved FH entry is marked with Art_FH "A"; loading does not read
                        // this field.
                        xmlFHItem.Art_FH = "A";
                        // decimal.ToString and decimal.Parse both use the current culture. A file
                        // therefore reads back only under the same number format it was written
                        // with.
                        xmlFHItem.Betrag_FH = fhItem.Betrag.ToString();
                        xmlFHItem.Jahr_FH = fhItem.Jahr.ToString();

                        xmlWerkleistung.FH.Add(xmlFHItem);
                    }
                }

                // bool.ToString yields "True" or "False", the form that bool.Parse expects on
                // load.
                xmlWerkleistung.Set_FH_Manually = item.SetFHManually.ToString();

                xmlJahr.Transferaufwendungen.Add(xmlWerkleistung);
            }
        }
        #endregion

        #region Werkleistung
        /// <summary>
        /// Same procedure as the Transferaufwand loader, except that the item answers occupy
        /// contiguous Children slots 0 to 5. The same parse rules apply: TryParse keeps the old
        /// value on bad input, while Parse throws.
        /// </summary>
        private void AegWerkleistungenXmlModelToModel(AegWerkleistungen.Jahr jahr, XmlAegWerkleistungen.XmlJahr xmlJahr, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Laufendes Jahr oder Jahr:
            ((TextQuestion)jahr.Questions[1]).Answer = xmlJahr.Erlaeuterung;
            jahr.Number = int.Parse(xmlJahr.Jahr_EH);

            int valueTemp;
            decimal valueTemp2;
            short numWerkleistung = 1;
            foreach (XmlAegWerkleistungen.XmlWerkleistung xmlWerkleistung in xmlJahr.Werkleistungen)
            {
                // Requires at least one existing item in the year, because each entry fills the
                // current last item.
                AegWerkleistungen.Werkleistung item = (AegWerkleistungen.Werkleistung)jahr.AegItems.Last();

                // Bezeichnung:
                ((TextQuestion)item.Children[0]).Answer = xmlWerkleistung.Bezeichnung;
                // Loaded labels go to the Werkleistungen selection list, one addition per XML
                // entry.
                AuswahllistenAEG.WerkleistungenBezeichnung.Add(xmlWerkleistung.Bezeichnung);

                // Beschreibung:
                ((TextQuestion)item.Children[1]).Answer = xmlWerkleistung.Beschreibung;

                // Objekt Art:
                ((TextSingularSelectionQuestion)item.Children[2]).Answer = xmlWerkleistung.Oe_Id;

                item.Koerperschaft = xmlWerkleistung.Oe_Id;

                // Einheiten:
                if (int.TryParse(xmlWerkleistung.Einheiten, out valueTemp))
                {
                    ((PositiveIntegerQuestion)item.Children[3]).Answer = valueTemp;
                }

                // Betrag pro Einheit:
                if (decimal.TryParse(xmlWerkleistung.Betrag_Pro_Einheit, out valueTemp2))
                {
                    ((DecimalQuestion)item.Children[4]).Answer = valueTemp2;
                }

                //Kalkulationserläuterung:
                ((TextQuestion)item.Children[5]).Answer = xmlWerkleistung.Kalkulationserlaeuterung;

                // Positional copy into AuszahlungenFH.Data starting at index 0; the row count must
                // cover every FH entry in the file.
                int indexFH = 0;
                foreach (Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.XmlFHItem xmlFHItem in xmlWerkleistung.FH)
                {
                    //// Das Item wurde erstellt, der Benutzer kann die SubItems editieren.
                    item.AuszahlungenFH.Data[indexFH].Betrag = decimal.Parse(xmlFHItem.Betrag_FH);
                    item.AuszahlungenFH.Data[indexFH].Jahr = int.Parse(xmlFHItem.Jahr_FH);
                    indexFH++;
                }

                item.SetFHManually = bool.Parse(xmlWerkleistung.Set_FH_Manually);
                // Payout rows of the representative year are loaded but not editable.
                item.AuszahlungenFH.IsEnabled = !isRepraesentativesJahr;
                item.UpdateCalculations();

                item.ReadyToRaiseModelPropertyChangedEvent = true;
                numWerkleistung++;

                // Supplies the target item for the next entry and leaves an empty trailing item
                // after the last one.
                jahr.AddNewAegItem();
            }

            jahr.UpdateCalculations();
            jahr.IsEnabled = true;
        }

        /// <summary>
        /// Mirrors the Werkleistungen loader, reading question slots 0 to 5 of each non-empty item
        /// and appending the results to xmlJahr.Werkleistungen.
        /// </summary>
        private void AegWerkleistungenModelToXmlModel(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Jahr jahr, Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Werkleistungen.XmlJahr xmlJahr)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            xmlJahr.Jahr_EH = jahr.Number.ToString();

            XmlAegWerkleistungen.XmlWerkleistung xmlWerkleistung;

            // EH Jahr!
            // Das letzte Element wird nicht gespeichert, es ist leer und nie validiert:

            foreach (AegWerkleistungen.Werkleistung item in jahr.AegItems.Where(item => !item.IsEmpty))
            {
                xmlWerkleistung = new XmlAegWerkleistungen.XmlWerkleistung();

                // Bezeichnung:
                xmlWerkleistung.Bezeichnung = item.Questions[0].Value;

                // Beschreibung:
                xmlWerkleistung.Beschreibung = item.Questions[1].Value;

                // Objekt Art:
                xmlWerkleistung.Oe_Id = item.Questions[2].Value;

                // Einheiten:
                xmlWerkleistung.Einheiten = item.Questions[3].Value;

                // Betrag_Pro_Einheit
                xmlWerkleistung.Betrag_Pro_Einheit = item.Questions[4].Value;

                //Kalkulationserläuterung:
                xmlWerkleistung.Kalkulationserlaeuterung = item.Questions[5].Value;

                // FH
                foreach (HaushaltsItem fhItem in item.AuszahlungenFH.Data)
                {
                    // Disabled payout rows are left out, so the saved FH list contains only the
                    // enabled rows, in order.
                    if (fhItem.IsEnabled)
                    {
                        XmlModels.AEGs.XmlFHItem xmlFHItem = new XmlModels.AEGs.XmlFHItem();
                        xmlFHItem.Art_FH = "A";
                        xmlFHItem.Betrag_FH = fhItem.Betrag.ToString();
                        xmlFHItem.Jahr_FH = fhItem.Jahr.ToString();
                        xmlWerkleistung.FH.Add(xmlFHItem);
                    }
                }

                // Stored as "True" or "False" for bool.Parse on load.
                xmlWerkleistung.Set_FH_Manually = item.SetFHManually.ToString();

                xmlJahr.Werkleistungen.Add(xmlWerkleistung);
            }
        }

        #endregion

        #region Sonstige

        /// <summary>
        /// Fills a single Sonstige entry. It writes four questions and then three budget tables,
        /// EH, FH and VH, whose XML lists hold two consecutive entries per year row. No items are
        /// appended here. Every Parse call throws on bad text, and each table must have enough rows
        /// for half its XML entries.
        /// </summary>
        private void AegSonstigeXmlModelToModel(AegSonstige.SonstigerAufwandOderErtrag sonstigerAufwandOderErtrag, XmlAegSonstige.XmlSonstigerAufwandOderErtrag xmlSonstigerAufwandOderErtrag, int laufendesFinanzjahr, int dauer, bool isInProject)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            //// Frage 1 - Bezeichnung
            ((TextQuestion)sonstigerAufwandOderErtrag.Questions[0]).Answer = xmlSonstigerAufwandOderErtrag.Bezeichnung;

            //// Frage 2 - Beschreibung
            ((TextQuestion)sonstigerAufwandOderErtrag.Questions[1]).Answer = xmlSonstigerAufwandOderErtrag.Beschreibung;

            //// Frage 3 - Objektart
            ((TextSingularSelectionQuestion)sonstigerAufwandOderErtrag.Questions[2]).Answer = xmlSonstigerAufwandOderErtrag.Oe_Id;

            sonstigerAufwandOderErtrag.Koerperschaft = xmlSonstigerAufwandOderErtrag.Oe_Id;

            //// Frage 4 - Kalkulationserläuterung
            ((TextQuestion)sonstigerAufwandOderErtrag.Questions[3]).Answer = xmlSonstigerAufwandOderErtrag.Kalkulationserlaeuterung;

            // jahrIndex selects the table row. isIncreaseItem tells whether the next XML entry is
            // the first or the second of its pair.
            int jahrIndex = 0;
            bool isIncreaseItem = true;

            foreach (XmlModels.AEGs.XmlEHItem xmlEhItem in xmlSonstigerAufwandOderErtrag.EH)
            {
                // The first entry of a pair sets Jahr and VerringerungsBetrag; the second sets
                // ErhoehungsBetrag and moves to the next row. The second entry's year is not read.
                // Example: EH entries (2024, 10), (2024, 5), (2025, 7) produce Data[0] with Jahr
                // 2024, VerringerungsBetrag 10, ErhoehungsBetrag 5, and Data[1] with Jahr 2025,
                // VerringerungsBetrag 7.
                if (isIncreaseItem)
                {
                    sonstigerAufwandOderErtrag.Ergebnishaushalt.Data[jahrIndex].Jahr = int.Parse(xmlEhItem.Jahr_EH);
                    sonstigerAufwandOderErtrag.Ergebnishaushalt.Data[jahrIndex].VerringerungsBetrag = decimal.Parse(xmlEhItem.Betrag_EH);
                    isIncreaseItem = !isIncreaseItem;
                }
                else
                {
                    sonstigerAufwandOderErtrag.Ergebnishaushalt.Data[jahrIndex].ErhoehungsBetrag = decimal.Parse(xmlEhItem.Betrag_EH);
                    isIncreaseItem = !isIncreaseItem;
                    jahrIndex++;
                }
            }

            // Only the row index is reset here; isIncreaseItem keeps its state from the EH loop.
            // The FH loop therefore starts with the Jahr branch only when the EH count was even.
            jahrIndex = 0;

            foreach (XmlModels.AEGs.XmlFHItem xmlFhItem in xmlSonstigerAufwandOderErtrag.FH)
            {
                if (isIncreaseItem)
                {
                    sonstigerAufwandOderErtrag.Finanzierungshaushalt.Data[jahrIndex].Jahr = int.Parse(xmlFhItem.Jahr_FH);
                    sonstigerAufwandOderErtrag.Finanzierungshaushalt.Data[jahrIndex].VerringerungsBetrag = decimal.Parse(xmlFhItem.Betrag_FH);
                    isIncreaseItem = !isIncreaseItem;
                }
                else
                {
                    sonstigerAufwandOderErtrag.Finanzierungshaushalt.Data[jahrIndex].ErhoehungsBetrag = decimal.Parse(xmlFhItem.Betrag_FH);
                    isIncreaseItem = !isIncreaseItem;
                    jahrIndex++;
                }
            }

            // The VH loop likewise starts in the branch left by FH, which is the Jahr branch when
            // the EH and FH counts together are even.
            jahrIndex = 0;
            foreach (XmlModels.AEGs.XmlVHItem xmlVhItem in xmlSonstigerAufwandOderErtrag.VH)
            {
                if (isIncreaseItem)
                {
                    sonstigerAufwandOderErtrag.Vermoegenshaushalt.Data[jahrIndex].Jahr = int.Parse(xmlVhItem.Jahr_VH);
                    sonstigerAufwandOderErtrag.Vermoegenshaushalt.Data[jahrIndex].VerringerungsBetrag = decimal.Parse(xmlVhItem.Betrag_VH);
                    isIncreaseItem = !isIncreaseItem;
                }
                else
                {
                    sonstigerAufwandOderErtrag.Vermoegenshaushalt.Data[jahrIndex].ErhoehungsBetrag = decimal.Parse(xmlVhItem.Betrag_VH);
                    isIncreaseItem = !isIncreaseItem;
                    jahrIndex++;
                }
            }
        }
        #endregion

        #endregion

        #region All
        /// <summary>
        /// Loads the project profile into ProfilDesVorhabens.Children slots 0, 1 and 3 to 11, then
        /// the Erfolge. Unlike saving, every field here is loaded whether or not the project is an
        /// EU project.
        /// </summary>
        private void AllgemeineDatenXmlModelToModel(FinanzenModel model, Lanvarex.Wfa.Modules.Finanzen.Models.Xml.FinanzenXmlModel xmlModel)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            ((TextQuestion)model.ProfilDesVorhabens.Children[0]).Answer = xmlModel.Vorhabensbezeichnung;
            ((TextQuestion)model.ProfilDesVorhabens.Children[1]).Answer = xmlModel.Budgetlinie;

            // Referenzbetrag and the two dates use TryParse and keep the previous answer on
            // failure. Laufendes_Finanzjahr uses short.Parse and throws on empty or non-numeric
            // text.
            decimal referenzBetrag;
            if (decimal.TryParse(xmlModel.Referenzbetrag, out referenzBetrag))
            {
                ((DecimalQuestion)model.ProfilDesVorhabens.Children[3]).Answer = referenzBetrag;
            }

            ((TextQuestion)model.ProfilDesVorhabens.Children[4]).Answer = xmlModel.Einbringende_Stelle;
            ((TextQuestion)model.ProfilDesVorhabens.Children[5]).Answer = xmlModel.Vorhabensart;
            ((YearQuestion)model.ProfilDesVorhabens.Children[6]).Answer = short.Parse(xmlModel.Laufendes_Finanzjahr);

            DateTime dateTemp;
            if (DateTime.TryParse(xmlModel.Kalkulationsdatum, out dateTemp))
            {
                ((DateQuestion)model.ProfilDesVorhabens.Children[7]).Answer = dateTemp;
            }

            ((TextQuestion)model.ProfilDesVorhabens.Children[8]).Answer = xmlModel.Oesterreichische_Ziele;

            ((TextQuestion)model.ProfilDesVorhabens.Children[9]).Answer = xmlModel.Beitrag_zu_Wirkungsziel;

            // The answer stored for the size question comes from this helper, while the branch
            // below is chosen by comparing the raw string directly.
            var answerTemp = this.GetNullableBoolFromString(xmlModel.Groessenordnung);
            
            // groesse of project
            Finanzen.Util.Groessenordnung groesse;

            // The comparison is exact and case-sensitive. "True" enables AegsKumuliert and means
            // below 100000 euros; "False" enables ProjektLaufendeAuswirkungenExist and means
            // above. Any other text, including "true", gives NotDefined and enables neither.
            switch (xmlModel.Groessenordnung)
            {
                case "True":
                    model.AegsKumuliert.IsEnabled = true;
                    groesse = Finanzen.Util.Groessenordnung.Unter100000Euro;
                    break;

                case "False":
                    model.ProjektLaufendeAuswirkungenExist.IsEnabled = true;
                    groesse = Finanzen.Util.Groessenordnung.Ueber100000Euro;
                    break;

                default:
                    groesse = Finanzen.Util.Groessenordnung.NotDefined;
                    break;
            }

            // groesse of project
            ((Finanzen.Models.Questionnaire.GroessenordnungFrage)model.ProfilDesVorhabens.Children[10]).Answer = answerTemp;
            // Groesse is set after the answer, from the switch result rather than from answerTemp.
            model.ProfilDesVorhabens.Groesse = groesse;

            // With no Erfolge in the file the existing Erfolg elements are left untouched.
            if (xmlModel.Erfolge.Count > 0)
            {
                int erfolgIdCount = 0;
                foreach (Lanvarex.Wfa.Modules.Finanzen.Models.Xml.XmlErfolg xmlErfolg in xmlModel.Erfolge)
                {
                    erfolgIdCount++;
                    // The same fill-last-then-append pattern as the AEG items: each XML entry
                    // fills the last Erfolg found among ChildIParentElements. This relies on the
                    // Erfolg added below showing up there as the new last one.
                    Erfolg erfolg = model.ProfilDesVorhabens.ChildIParentElements.OfType<Erfolg>().Last();
                    ((TextQuestion)erfolg.Children[0]).Answer = xmlErfolg.Ausgangswert;
                    ((TextQuestion)erfolg.Children[1]).Answer = xmlErfolg.Zielwert;
                    // Enabled only after both answers of the Erfolg are set.
                    erfolg.ReadyToRaiseModelPropertyChangedEvent = true;
                    // New Erfolge are numbered from 1 upward. Two XML entries fill the existing
                    // Erfolg and then Erfolg 1, leaving Erfolg 2 as the empty trailing element.
                    erfolg = new Erfolg(model.ProfilDesVorhabens.ID, erfolgIdCount);
                    model.ProfilDesVorhabens.Children.Add(erfolg);
                }
            }

            // dateTemp is reused here. If parsing fails, slot 11 keeps its previous answer.
            if (DateTime.TryParse(xmlModel.DatumEKVorschlag, out dateTemp))
            {
                ((DateQuestion)model.ProfilDesVorhabens.Children[11]).Answer = dateTemp;
            }
        }

        /// <summary>
        /// Allgemeine Daten ModelToXmlModel
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="xmlModel">
        /// The xml model.
        /// </param>
        private void AllgemeineDatenModelToXmlModel(FinanzenModel model, Lanvarex.Wfa.Modules.Finanzen.Models.Xml.FinanzenXmlModel xmlModel)
        {
            // Writes the profile back to XML. Slots 0, 5, 6, 10 and 11 are always written. Slots
            // 1, 3, 4, 7, 8, 9 and the Erfolge are written only for EU projects; otherwise those
            // XML fields keep whatever they already held.
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            xmlModel.Vorhabensbezeichnung = model.ProfilDesVorhabens.Children[0].Value;

            if (model.ProfilDesVorhabens.IsEUVorhaben)
            {
                xmlModel.Budgetlinie = model.ProfilDesVorhabens.Children[1].Value;
                xmlModel.Referenzbetrag = model.ProfilDesVorhabens.Children[3].Value;
                xmlModel.Einbringende_Stelle = model.ProfilDesVorhabens.Children[4].Value;

                xmlModel.Kalkulationsdatum = model.ProfilDesVorhabens.Children[7].Value;

                xmlModel.Oesterreichische_Ziele = model.ProfilDesVorhabens.Children[8].Value;

                xmlModel.Beitrag_zu_Wirkungsziel = model.ProfilDesVorhabens.Children[9].Value;

                // Slot 2 is neither read nor written in either direction in this code.
                var erfolge = model.ProfilDesVorhabens.ChildIParentElements.OfType<Erfolg>();

                foreach (Erfolg erfolg in erfolge)
                {
                    // Empty Erfolge, including the trailing one added on load, are not saved.
                    if (!erfolg.IsEmpty)
                    {
                        Lanvarex.Wfa.Modules.Finanzen.Models.Xml.XmlErfolg xmlErfolg = new Lanvarex.Wfa.Modules.Finanzen.Models.Xml.XmlErfolg();
                        var questions = erfolg.Children;
                        // Answers are looked up by question ID rather than by position. A
                        // non-empty Erfolg without questions named "Ausgangswert" and "Zielwert"
                        // makes FirstOrDefault return null, and reading Value then throws
                        // NullReferenceException.
                        xmlErfolg.Ausgangswert = questions.FirstOrDefault(item => item.ID == "Ausgangswert").Value;
                        xmlErfolg.Zielwert = questions.FirstOrDefault(item => item.ID == "Zielwert").Value;

                        // Saved Erfolge are appended to xmlModel.Erfolge in model order, which the
                        // loader replays in the same order.
                        xmlModel.Erfolge.Add(xmlErfolg);
                    }
                }
            }

            xmlModel.Vorhabensart = model.ProfilDesVorhabens.Children[5].Value;
            xmlModel.Laufendes_Finanzjahr = model.ProfilDesVorhabens.Children[6].Value;

            // The size answer is saved as its Value string, which the loader then compares against
            // "True" and "False" exactly.
            xmlModel.Groessenordnung = model.ProfilDesVorhabens.Children[10].Value;
            xmlModel.DatumEKVorschlag = model.ProfilDesVorhabens.Children[11].Value;
        }
        #endregion
    }
}
