/*
 * Fills the coverage section of an in-memory FinanzenModel from its XML counterpart, working on
 * the model in place. Most steps find a question by ID in a fixed-index list entry and call
 * SetAnswer with the matching XML value. Per-year Umschichtungen values are copied into the year
 * lists when the XML supplies any. The BedeckungBund list is rebuilt item by item, and its UG and
 * DB references are resolved against the shared WertebereichslistenManager lists, which can gain a
 * new UG entry on the way. UpdateCalculations runs once, after every value is in place.
 */
using System;
using System.Linq;

using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;

namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
    public partial class FinanzenDataTransformer : WfaModuleDataTransformer
    {

        /// <summary>
        /// Expects Kumuliert, ErgebnishaushalteProjekt, FinanzierungshaushalteProjekt,
        /// Ergebnishaushalte, FinanzierungshaushalteNeu and the LaufendeAuswirkungen lists to hold
        /// at least four entries, and the two BedeckungLGS lists at least three. Each targeted
        /// entry must contain a question with the given ID, because First throws
        /// InvalidOperationException when nothing matches and the method then stops partway. Values
        /// already written by then stay in the model.
        /// </summary>
        private void BedeckungErlaeuterungXmlModelToModel(FinanzenModel model, FinanzenXmlModel xmlModel)
        {
            // Both locals are references, so every SetAnswer and assignment below changes the
            // caller's model directly.
            var modelBedeckungErklaerung = model.BedeckungErlaeuterungen;
            var xmlBedeckungErklaerung = xmlModel.BedeckungErlaeuterung;

            // Across the four-entry lists, index 0 takes the Bund value, 1 Laender, 2 Gemeinden
            // and 3 Sozialversicherungstraeger. Each Kumuliert entry receives two answers, told
            // apart by question ID.
            modelBedeckungErklaerung.Kumuliert[0]
                .Questions.First(item => item.ID == "KumuliertErlaeuterung")
                .SetAnswer(xmlBedeckungErklaerung.KumuliertErlaeuterungBund);
            modelBedeckungErklaerung.Kumuliert[0]
                .Questions.First(item => item.ID == "KumuliertBedeckungErlaeuterung")
                .SetAnswer(xmlBedeckungErklaerung.KumuliertBedeckungErlaeuterungBund);
            modelBedeckungErklaerung.Kumuliert[1]
                .Questions.First(item => item.ID == "KumuliertErlaeuterung")
                .SetAnswer(xmlBedeckungErklaerung.KumuliertErlaeuterungLaender);
            modelBedeckungErklaerung.Kumuliert[1]
                .Questions.First(item => item.ID == "KumuliertBedeckungErlaeuterung")
                .SetAnswer(xmlBedeckungErklaerung.KumuliertBedeckungErlaeuterungLaender);
            modelBedeckungErklaerung.Kumuliert[2]
                .Questions.First(item => item.ID == "KumuliertErlaeuterung")
                .SetAnswer(xmlBedeckungErklaerung.KumuliertErlaeuterungGemeinden);
            modelBedeckungErklaerung.Kumuliert[2]
                .Questions.First(item => item.ID == "KumuliertBedeckungErlaeuterung")
                .SetAnswer(xmlBedeckungErklaerung.KumuliertBedeckungErlaeuterungGemeinden);
            modelBedeckungErklaerung.Kumuliert[3]
                .Questions.First(item => item.ID == "KumuliertErlaeuterung")
                .SetAnswer(xmlBedeckungErklaerung.KumuliertErlaeuterungSozialversicherungstraeger);
            modelBedeckungErklaerung.Kumuliert[3]
                .Questions.First(item => item.ID == "KumuliertBedeckungErlaeuterung")
                .SetAnswer(xmlBedeckungErklaerung.KumuliertBedeckungErlaeuterungSozialversicherungstraeger);
            // FinanzierungshaushaltGesamt is a single object rather than a list, so it receives
            // one answer with no index.
            modelBedeckungErklaerung.FinanzierungshaushaltGesamt.Questions
                .First(item => item.ID == "FinanzierungshaushaltGesamtErlaeuterung").SetAnswer(
                    xmlBedeckungErklaerung.FinanzierungshaushaltGesamtErlaeuterung);
            // The Projekt lists are filled per index, alternating between the Ergebnishaushalt and
            // the Finanzierungshaushalt question. BedeckungLGSProjekt follows each index from
            // Laender on.
            modelBedeckungErklaerung.ErgebnishaushalteProjekt[0].Questions.First(item => item.ID == "ErgebnishaushaltProjektErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltProjektErlaeuterungBund);
            modelBedeckungErklaerung.FinanzierungshaushalteProjekt[0].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltProjektErlaeuterungBund);
            modelBedeckungErklaerung.ErgebnishaushalteProjekt[1].Questions.First(item => item.ID == "ErgebnishaushaltProjektErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltProjektErlaeuterungLaender);
            modelBedeckungErklaerung.FinanzierungshaushalteProjekt[1].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltProjektErlaeuterungLaender);
            // BedeckungLGSProjekt has no Bund entry, so its indexes sit one below the others: 0 is
            // Laender, 1 Gemeinden and 2 Sozialversicherungstraeger.
            modelBedeckungErklaerung.BedeckungLGSProjekt[0].Questions.First(item => item.ID == "BedeckungLGSErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.BedeckungLGSProjektErlaeuterungLaender);
            // The year count comes from AegsKumuliert, not from the target lists, and it bounds
            // every per-year loop below, including the Bedeckungsbetrag loop of the Bund items.
            var nrJahre = model.AegsKumuliert.Jahre.Count();

            // Reallocations are copied only when the XML has any. A year is copied only when both
            // the model's year list and the XML list hold it.
            if (xmlBedeckungErklaerung.BedeckungProjektLaender.Count > 0)
            {
                for (int i = 0; i < nrJahre; i++)
                {
                    // Example: with nrJahre 4, a model year list of 4 and an XML list of 2, only
                    // years 0 and 1 are overwritten. Years 2 and 3 keep whatever Umschichtungen
                    // they already held, and XML values past nrJahre are ignored.
                    if (i < modelBedeckungErklaerung.BedeckungLGSProjekt[0].Jahre.Count && i < xmlBedeckungErklaerung.BedeckungProjektLaender.Count)
                        modelBedeckungErklaerung.BedeckungLGSProjekt[0].Jahre[i].Umschichtungen =
                            xmlBedeckungErklaerung.BedeckungProjektLaender[i];
                }
            }

            // Index 2 of the Projekt lists takes the Gemeinden values, which pairs with
            // BedeckungLGSProjekt index 1.
            modelBedeckungErklaerung.ErgebnishaushalteProjekt[2].Questions.First(item => item.ID == "ErgebnishaushaltProjektErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltProjektErlaeuterungGemeinden);
            modelBedeckungErklaerung.FinanzierungshaushalteProjekt[2].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltProjektErlaeuterungGemeinden);
            modelBedeckungErklaerung.BedeckungLGSProjekt[1].Questions.First(item => item.ID == "BedeckungLGSErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.BedeckungLGSProjektErlaeuterungGemeinden);

            // Same per-year copy as above for the Gemeinden list, bounded by nrJahre and both list
            // lengths.
            if (xmlBedeckungErklaerung.BedeckungProjektGemeinden.Count > 0)
            {
                for (int i = 0; i < nrJahre; i++)
                {
                    if (i < modelBedeckungErklaerung.BedeckungLGSProjekt[1].Jahre.Count && i < xmlBedeckungErklaerung.BedeckungProjektGemeinden.Count)
                        modelBedeckungErklaerung.BedeckungLGSProjekt[1].Jahre[i].Umschichtungen =
                            xmlBedeckungErklaerung.BedeckungProjektGemeinden[i];
                }
            }

            // Index 3 of the Projekt lists takes the Sozialversicherungstraeger values, which
            // pairs with BedeckungLGSProjekt index 2.
            modelBedeckungErklaerung.ErgebnishaushalteProjekt[3].Questions.First(item => item.ID == "ErgebnishaushaltProjektErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltProjektErlaeuterungSozialversicherungstraeger);
            modelBedeckungErklaerung.FinanzierungshaushalteProjekt[3].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltProjektErlaeuterungSozialversicherungstraeger);
            modelBedeckungErklaerung.BedeckungLGSProjekt[2].Questions.First(item => item.ID == "BedeckungLGSErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.BedeckungLGSProjektErlaeuterungSozialversicherungstraeger);

            // Per-year copy for Sozialversicherungstraeger, under the same bounds as the earlier
            // copies.
            if (xmlBedeckungErklaerung.BedeckungProjektSozialversicherungstraeger.Count > 0)
            {
                for (int i = 0; i < nrJahre; i++)
                {
                    if (i < modelBedeckungErklaerung.BedeckungLGSProjekt[2].Jahre.Count && i < xmlBedeckungErklaerung.BedeckungProjektSozialversicherungstraeger.Count)
                        modelBedeckungErklaerung.BedeckungLGSProjekt[2].Jahre[i].Umschichtungen =
                            xmlBedeckungErklaerung.BedeckungProjektSozialversicherungstraeger[i];
                }
            }

            // The LaufendeAuswirkungen lists use the same index layout as the Projekt lists: four
            // Ergebnishaushalt and Finanzierungshaushalt entries, and three BedeckungLGS entries
            // starting at Laender.
            modelBedeckungErklaerung.ErgebnishaushalteLaufendeAuswirkungen[0].Questions.First(item => item.ID == "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltLaufendeAuswirkungenErlaeuterungBund);
            modelBedeckungErklaerung.FinanzierungshaushalteLaufendeAuswirkungen[0].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungBund);
            modelBedeckungErklaerung.ErgebnishaushalteLaufendeAuswirkungen[1].Questions.First(item => item.ID == "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltLaufendeAuswirkungenErlaeuterungLaender);
            modelBedeckungErklaerung.FinanzierungshaushalteLaufendeAuswirkungen[1].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungLaender);
            modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[0].Questions.First(item => item.ID == "BedeckungLGSErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungenErlaeuterungLaender);

            // Laender reallocations for LaufendeAuswirkungen. An empty XML list leaves the model's
            // years untouched.
            if (xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenLaender.Count > 0)
            {
                for (int i = 0; i < nrJahre; i++)
                {
                    if (i < modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[0].Jahre.Count && i < xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenLaender.Count)
                        modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[0].Jahre[i].Umschichtungen =
                            xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenLaender[i];
                }
            }

            // Gemeinden sits at index 2 of the four-entry lists and at index 1 of
            // BedeckungLGSLaufendeAuswirkungen.
            modelBedeckungErklaerung.ErgebnishaushalteLaufendeAuswirkungen[2].Questions.First(item => item.ID == "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltLaufendeAuswirkungenErlaeuterungGemeinden);
            modelBedeckungErklaerung.FinanzierungshaushalteLaufendeAuswirkungen[2].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungGemeinden);
            modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[1].Questions.First(item => item.ID == "BedeckungLGSErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungenErlaeuterungGemeinden);

            // Per-year copy for LaufendeAuswirkungen Gemeinden, bounded by nrJahre and both list
            // lengths.
            if (xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenGemeinden.Count > 0)
            {
                for (int i = 0; i < nrJahre; i++)
                {
                    if (i < modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[1].Jahre.Count && i < xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenGemeinden.Count)
                        modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[1].Jahre[i].Umschichtungen =
                            xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenGemeinden[i];
                }
            }

            // Sozialversicherungstraeger sits at index 3 of the four-entry lists and at index 2 of
            // BedeckungLGSLaufendeAuswirkungen.
            modelBedeckungErklaerung.ErgebnishaushalteLaufendeAuswirkungen[3].Questions.First(item => item.ID == "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger);
            modelBedeckungErklaerung.FinanzierungshaushalteLaufendeAuswirkungen[3].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger);
            modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[2].Questions.First(item => item.ID == "BedeckungLGSErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger);

            // Per-year copy for LaufendeAuswirkungen Sozialversicherungstraeger.
            if (xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenSozialversicherungstraeger.Count > 0)
            {
                for (int i = 0; i < nrJahre; i++)
                {
                    if (i < modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[2].Jahre.Count && i < xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenSozialversicherungstraeger.Count)
                        modelBedeckungErklaerung.BedeckungLGSLaufendeAuswirkungen[2].Jahre[i].Umschichtungen =
                            xmlBedeckungErklaerung.BedeckungLaufendeAuswirkungenSozialversicherungstraeger[i];
                }
            }

            // The overall Bund text goes to the first question by position, not by ID, so
            // reordering BedeckungBund.Questions would move where it lands.
            modelBedeckungErklaerung.BedeckungBund.Questions[0].SetAnswer(xmlBedeckungErklaerung.BedeckungBundGesamterlaeuterung);
            if (xmlBedeckungErklaerung.BedeckungBund.Count > 0)
            {
                foreach (var xmlBedeckungBund in xmlBedeckungErklaerung.BedeckungBund)
                {
                    // Last() is read again on every pass, so each XML item is written into
                    // whichever entry is last at that moment. The AddBedeckung call at the end of
                    // the pass must create a fresh last entry, or consecutive items would
                    // overwrite the same one. Last() throws if Bedeckungen is empty.
                    var bedeckung = modelBedeckungErklaerung.BedeckungBund.Bedeckungen.Last();
                    // The first question of an entry holds Bedart_Id, and the year amounts start
                    // at position 5 further down.
                    bedeckung.Questions[0].SetAnswer(xmlBedeckungBund.Bedart_Id);
                    // ZielUG is first matched as an id, by comparing its text with each entry's
                    // Id.ToString(). SingleOrDefault gives null when nothing matches and throws
                    // when several entries match.
                    var zielUg = WertebereichslistenManager.BedeckungenUG.SingleOrDefault(item => item.Id.ToString() == xmlBedeckungBund.ZielUG);

                    if (zielUg == null)
                    {
                        // If no id matches, the same text is tried as a Bezeichnung.
                        zielUg = WertebereichslistenManager.BedeckungenUG.SingleOrDefault(item => item.Bezeichnung == xmlBedeckungBund.ZielUG);
                        if (zielUg == null)
                        {
                            // When neither id nor Bezeichnung matches, a placeholder UG entry
                            // carrying the XML text is created. Its Id is one below the current
                            // minimum: a minimum of 1 gives 0, a minimum of -2 gives -3. It
                            // therefore never collides with an existing Id.
                            var newEntry = new BedeckungUG();
                            newEntry.Bezeichnung = xmlBedeckungBund.ZielUG;
                            newEntry.Id = WertebereichslistenManager.BedeckungenUG.Min(i => i.Id) - 1;
                            // Inserting at position 1 changes the shared BedeckungenUG list for
                            // every later lookup. A second XML item with the same unknown name
                            // then matches this entry by Bezeichnung at the fallback above, and it
                            // is reused rather than created again.
                            WertebereichslistenManager.BedeckungenUG.Insert(1, newEntry);
                            newEntry.IsEnabled = false;
                            ((WertebereichslistenQuestion)bedeckung.Children.First(c => (c).ID == "ZielUG")).SetAnswer(newEntry);
                        }
                        else
                        {
                            ((WertebereichslistenQuestion)bedeckung.Children.Single(c => (c).ID == "ZielUG")).SetAnswer(zielUg);
                        }
                    }

                    else
                    {
                        ((WertebereichslistenQuestion)bedeckung.Children.Single(c => (c).ID == "ZielUG")).SetAnswer(zielUg);
                    }

                    // A ZielDB of "0" skips the DB lookup entirely. Otherwise the DB entry must
                    // match both its own Id and the raw ZielUG text as UG_Id. When ZielUG was
                    // resolved by Bezeichnung or as a new placeholder, that text is not an id, no
                    // entry matches, and ZielDB stays unanswered.
                    if (xmlBedeckungBund.ZielDB != "0")
                    {
                        // Single throws on zero or several matches, and an unresolved ZielUG
                        // question also makes the cast or the Single throw. The empty catch leaves
                        // ZielDB unanswered and processing of this item continues.
                        try
                        {
                            ((WertebereichslistenQuestion)bedeckung.Children.Single(c => (c).ID == "ZielDB")).SetAnswer(
                            WertebereichslistenManager.BedeckungenDB.Single(item => item.Id.ToString() == xmlBedeckungBund.ZielDB && item.UG_Id.ToString() == xmlBedeckungBund.ZielUG));
                        }
                        catch (Exception)
                        {
                        }

                    }

                    // QuelleUG is matched by Id only, with no Bezeichnung fallback and no
                    // placeholder. When no entry matches, the exception is swallowed and QuelleUG
                    // stays unanswered.
                    try
                    {
                        ((WertebereichslistenQuestion)bedeckung.Children.Single(c => (c).ID == "QuelleUG")).SetAnswer(
                    WertebereichslistenManager.BedeckungenUG.Single(item => item.Id.ToString() == xmlBedeckungBund.QuelleUG));
                    }
                    catch (Exception)
                    {
                    }

                    // QuelleDB follows the ZielDB rule: "0" skips the lookup, and the lookup needs
                    // both Id and QuelleUG as UG_Id to match.
                    if (xmlBedeckungBund.QuelleDB != "0")
                    {
                        try
                        {
                            ((WertebereichslistenQuestion)bedeckung.Children.Single(c => (c).ID == "QuelleDB")).SetAnswer(
                            WertebereichslistenManager.BedeckungenDB.Single(item => item.Id.ToString() == xmlBedeckungBund.QuelleDB && item.UG_Id.ToString() == xmlBedeckungBund.QuelleUG));
                        }
                        catch (Exception)
                        {
                        }

                    }

                    // Amounts are written per year up to nrJahre and up to the number of XML
                    // amounts. Year t goes to Questions[t + 5], so with nrJahre 3 and two amounts,
                    // Questions[5] and Questions[6] are set and Questions[7] is left as it was.
                    var anzahlBetraege = xmlBedeckungBund.Bedeckungsbetrag.Count();
                    if (anzahlBetraege != 0)
                    {
                        for (int t = 0; t < nrJahre; t++)
                        {
                            // decimal.Parse uses the current culture, and it throws
                            // FormatException on text it cannot read. That exception is not caught
                            // here, so one bad amount aborts the rest of the method.
                            if (t < xmlBedeckungBund.Bedeckungsbetrag.Count())
                                bedeckung.Questions[t + 5].SetAnswer(decimal.Parse(xmlBedeckungBund.Bedeckungsbetrag[t].Betrag));
                        }
                    }
                    // Runs once all answers of this entry are set, so the availability is computed
                    // from the final Quelle values before the next entry is added.
                    bedeckung.SetQuellbedeckungAvailability();
                    modelBedeckungErklaerung.BedeckungBund.AddBedeckung();
                }
            }

            // The four Ergebnishaushalte entries follow the Bund, Laender, Gemeinden,
            // Sozialversicherungstraeger index order.
            modelBedeckungErklaerung.Ergebnishaushalte[0].Questions.First(item => item.ID == "ErgebnishaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltErlaeuterungBund);

            modelBedeckungErklaerung.Ergebnishaushalte[1].Questions.First(item => item.ID == "ErgebnishaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltErlaeuterungLaender);

            modelBedeckungErklaerung.Ergebnishaushalte[2].Questions.First(item => item.ID == "ErgebnishaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltErlaeuterungGemeinden);

            modelBedeckungErklaerung.Ergebnishaushalte[3].Questions.First(item => item.ID == "ErgebnishaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.ErgebnishaushaltErlaeuterungSozialversicherungstraeger);
            // FinanzierungshaushalteNeu uses the same four-entry index order, with its question ID
            // shared with the other Finanzierungshaushalt lists.
            modelBedeckungErklaerung.FinanzierungshaushalteNeu[0].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltErlaeuterungBund);
            modelBedeckungErklaerung.FinanzierungshaushalteNeu[1].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltErlaeuterungLaender);
            modelBedeckungErklaerung.FinanzierungshaushalteNeu[2].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltErlaeuterungGemeinden);
            modelBedeckungErklaerung.FinanzierungshaushalteNeu[3].Questions.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").SetAnswer(
                xmlBedeckungErklaerung.FinanzierungshaushaltErlaeuterungSozialversicherungstraeger);
            // Called last so the derived values are computed from every answer and reallocation
            // set above, including the rebuilt Bund entries.
            modelBedeckungErklaerung.UpdateCalculations();
        }
    }
}
