/*
 * Copies the explanation texts and the Bund funding entries from the edited model into the XML
 * model, filling the properties of one freshly created XmlBedeckungErlaeuterung. The cumulative
 * explanations come first, then, only when non-cumulative values exist, the texts of the Projekt
 * and LaufendeAuswirkungen sections and finally the Bund entries with their yearly amounts. Each
 * of the four groups (Bund, Laender, Gemeinden, Sozialversicherungstraeger) is read by a fixed
 * position in the model's lists, and each text is found by matching the ID of a child question.
 * The method only writes into xmlModel and reads model, so it depends on the model's flags such as
 * IsEnabled and the various HasValues properties being current when it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
	public partial class FinanzenDataTransformer : WfaModuleDataTransformer
	{
		/// <summary>
		/// Fills xmlModel.BedeckungErlaeuterung from model.BedeckungErlaeuterungen and returns
		/// nothing. Every text lookup uses First or Single on the children, so a child ID that is
		/// absent makes the call throw instead of leaving a property unset.
		/// </summary>
		private void BedeckungErlaeuterungModelToXmlModel(FinanzenModel model, FinanzenXmlModel xmlModel)
		{
			var bedeckungErlaeuterungen = model.BedeckungErlaeuterungen;
			// The XML object is replaced before the enabled check, so a disabled section still
			// yields an empty XmlBedeckungErlaeuterung rather than keeping one from an earlier
			// call or staying null.
			xmlModel.BedeckungErlaeuterung = new XmlBedeckungErlaeuterung();
			var xmlBedeckungErlaeuterung = xmlModel.BedeckungErlaeuterung;

			// When the section is disabled nothing else is copied, and every text and list keeps
			// the default of the new object.
			if (!bedeckungErlaeuterungen.IsEnabled) return;

			// The cumulative part is independent of the non-cumulative part below, and both can be
			// written in the same call.
			if (bedeckungErlaeuterungen.KumuliertHasValues)
			{
				if (bedeckungErlaeuterungen.KumuliertBundHasValues)
				{
					// Kumuliert is read by position: index 0 feeds the Bund properties, 1 Laender,
					// 2 Gemeinden and 3 Sozialversicherungstraeger, so the list must hold at least
					// four entries in that order whenever the matching flag is set.
					xmlBedeckungErlaeuterung.KumuliertErlaeuterungBund = bedeckungErlaeuterungen.Kumuliert[0].Children.First(item => item.ID == "KumuliertErlaeuterung").Value;
					xmlBedeckungErlaeuterung.KumuliertBedeckungErlaeuterungBund = bedeckungErlaeuterungen.Kumuliert[0].Children.First(item => item.ID == "KumuliertBedeckungErlaeuterung").Value;
				}
				if (bedeckungErlaeuterungen.KumuliertLaenderHasValues)
				{
					xmlBedeckungErlaeuterung.KumuliertErlaeuterungLaender = bedeckungErlaeuterungen.Kumuliert[1].Children.First(item => item.ID == "KumuliertErlaeuterung").Value;
					xmlBedeckungErlaeuterung.KumuliertBedeckungErlaeuterungLaender = bedeckungErlaeuterungen.Kumuliert[1].Children.First(item => item.ID == "KumuliertBedeckungErlaeuterung").Value;
				}
				if (bedeckungErlaeuterungen.KumuliertGemeindenHasValues)
				{
					xmlBedeckungErlaeuterung.KumuliertErlaeuterungGemeinden = bedeckungErlaeuterungen.Kumuliert[2].Children.First(item => item.ID == "KumuliertErlaeuterung").Value;
					xmlBedeckungErlaeuterung.KumuliertBedeckungErlaeuterungGemeinden = bedeckungErlaeuterungen.Kumuliert[2].Children.First(item => item.ID == "KumuliertBedeckungErlaeuterung").Value;
				}
				if (bedeckungErlaeuterungen.KumuliertSozialversicherungstraegerHasValues)
				{
					xmlBedeckungErlaeuterung.KumuliertErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.Kumuliert[3].Children.First(item => item.ID == "KumuliertErlaeuterung").Value;
					xmlBedeckungErlaeuterung.KumuliertBedeckungErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.Kumuliert[3].Children.First(item => item.ID == "KumuliertBedeckungErlaeuterung").Value;
				}
			}
			// Everything from here down, including the Bund entries at the end, is written only
			// when non-cumulative values exist.
			if (bedeckungErlaeuterungen.NichtKumuliertHasValues)
			{
				if (bedeckungErlaeuterungen.IsAnyNonDefaultFHActive)
				{
					// The overall explanation is taken only when a non-default FH is active and
					// does not depend on the Projekt or LaufendeAuswirkungen sections.
					xmlBedeckungErlaeuterung.FinanzierungshaushaltGesamtErlaeuterung = bedeckungErlaeuterungen.FinanzierungshaushaltGesamt.Children.First(item => item.ID == "FinanzierungshaushaltGesamtErlaeuterung").Value;
				}

				// The Projekt block and the LaufendeAuswirkungen block below are checked
				// separately, so both can run in one call and write to some of the same
				// properties.
				if (model.Projekt.IsEnabled)
				{
					// Each group is skipped for an EU project even when it has values, and the
					// same rule applies in all four groups of both blocks.
					if (bedeckungErlaeuterungen.BundHasValues && !model.ProfilDesVorhabens.IsEUVorhaben)
					{
						// Indices 0 to 3 of ErgebnishaushalteProjekt, Ergebnishaushalte,
						// FinanzierungshaushalteProjekt and FinanzierungshaushalteNeu follow the
						// same group order as Kumuliert.
						if (bedeckungErlaeuterungen.ErgebnishaushalteProjekt[0].ErgebnishaushaltProjektExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltProjektErlaeuterungBund = bedeckungErlaeuterungen.ErgebnishaushalteProjekt[0].Children.First(item => item.ID == "ErgebnishaushaltProjektErlaeuterung").Value;
						}
						if (bedeckungErlaeuterungen.Ergebnishaushalte[0].ErgebnishaushaltExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltErlaeuterungBund = bedeckungErlaeuterungen.Ergebnishaushalte[0].Children.First(item => item.ID == "ErgebnishaushaltErlaeuterung").Value;
						}
						// A Finanzierungshaushalt text is exported only when its values differ
						// from the defaults, which is the opposite test from the Exists flags used
						// for the Ergebnishaushalt texts.
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[0].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltProjektErlaeuterungBund = bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[0].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
						// FinanzierungshaushalteNeu feeds the same property in the
						// LaufendeAuswirkungen block, so when both blocks run this value is
						// written twice from the same source.
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteNeu[0].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltErlaeuterungBund = bedeckungErlaeuterungen.FinanzierungshaushalteNeu[0].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
					}
					if (bedeckungErlaeuterungen.LaenderHasValues && !model.ProfilDesVorhabens.IsEUVorhaben)
					{
						if (bedeckungErlaeuterungen.ErgebnishaushalteProjekt[1].ErgebnishaushaltProjektExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltProjektErlaeuterungLaender = bedeckungErlaeuterungen.ErgebnishaushalteProjekt[1].Children.First(item => item.ID == "ErgebnishaushaltProjektErlaeuterung").Value;
						}
						if (bedeckungErlaeuterungen.Ergebnishaushalte[1].ErgebnishaushaltExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltErlaeuterungLaender = bedeckungErlaeuterungen.Ergebnishaushalte[1].Children.First(item => item.ID == "ErgebnishaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[1].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltProjektErlaeuterungLaender = bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[1].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteNeu[1].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltErlaeuterungLaender = bedeckungErlaeuterungen.FinanzierungshaushalteNeu[1].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}

						// BedeckungLGSProjekt has no Bund entry and is shifted by one: index 0
						// belongs to Laender, 1 to Gemeinden and 2 to Sozialversicherungstraeger.
						// Its explanation is copied whenever the group is exported, whether or not
						// the yearly values below are added.
						xmlBedeckungErlaeuterung.BedeckungLGSProjektErlaeuterungLaender = bedeckungErlaeuterungen.BedeckungLGSProjekt[0].Children.First(item => item.ID == "BedeckungLGSErlaeuterung").Value;
						// The yearly values are added only when the Projekt Finanzierungshaushalt
						// of the same group has Auszahlungen, which is a different test from the
						// BedeckungHasValues check used in the LaufendeAuswirkungen block.
						if (bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[1].FinanzierungshaushaltHasAuszahlungen)
						{
							// Adds one Umschichtungen value per Jahr in the order of Jahre.
							// AddRange appends to the list, so the result starts from whatever
							// list the new XML object was created with.
							xmlBedeckungErlaeuterung.BedeckungProjektLaender.AddRange(bedeckungErlaeuterungen.BedeckungLGSProjekt[0].Jahre.Select(item => item.Umschichtungen));
						}
					}
					if (bedeckungErlaeuterungen.GemeindenHasValues && !model.ProfilDesVorhabens.IsEUVorhaben)
					{
						if (bedeckungErlaeuterungen.ErgebnishaushalteProjekt[2].ErgebnishaushaltProjektExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltProjektErlaeuterungGemeinden = bedeckungErlaeuterungen.ErgebnishaushalteProjekt[2].Children.First(item => item.ID == "ErgebnishaushaltProjektErlaeuterung").Value;
						}
						if (bedeckungErlaeuterungen.Ergebnishaushalte[2].ErgebnishaushaltExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltErlaeuterungGemeinden = bedeckungErlaeuterungen.Ergebnishaushalte[2].Children.First(item => item.ID == "ErgebnishaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[2].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltProjektErlaeuterungGemeinden = bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[2].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteNeu[2].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltErlaeuterungGemeinden = bedeckungErlaeuterungen.FinanzierungshaushalteNeu[2].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}

						// Index 1 of BedeckungLGSProjekt is the Gemeinden entry, one less than the
						// group index 2 used on the lists above.
						xmlBedeckungErlaeuterung.BedeckungLGSProjektErlaeuterungGemeinden = bedeckungErlaeuterungen.BedeckungLGSProjekt[1].Children.First(item => item.ID == "BedeckungLGSErlaeuterung").Value;
						if (bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[2].FinanzierungshaushaltHasAuszahlungen)
						{
							xmlBedeckungErlaeuterung.BedeckungProjektGemeinden.AddRange(bedeckungErlaeuterungen.BedeckungLGSProjekt[1].Jahre.Select(item => item.Umschichtungen));
						}
					}
					if (bedeckungErlaeuterungen.SozialversicherungstraegerHasValues && !model.ProfilDesVorhabens.IsEUVorhaben)
					{
						if (bedeckungErlaeuterungen.ErgebnishaushalteProjekt[3].ErgebnishaushaltProjektExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltProjektErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.ErgebnishaushalteProjekt[3].Children.First(item => item.ID == "ErgebnishaushaltProjektErlaeuterung").Value;
						}
						if (bedeckungErlaeuterungen.Ergebnishaushalte[3].ErgebnishaushaltExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.Ergebnishaushalte[3].Children.First(item => item.ID == "ErgebnishaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[3].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltProjektErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[3].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteNeu[3].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.FinanzierungshaushalteNeu[3].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}

						// Index 2 of BedeckungLGSProjekt is the Sozialversicherungstraeger entry,
						// while the other lists in this group use index 3.
						xmlBedeckungErlaeuterung.BedeckungLGSProjektErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.BedeckungLGSProjekt[2].Children.First(item => item.ID == "BedeckungLGSErlaeuterung").Value;
						if (bedeckungErlaeuterungen.FinanzierungshaushalteProjekt[3].FinanzierungshaushaltHasAuszahlungen)
						{
							xmlBedeckungErlaeuterung.BedeckungProjektSozialversicherungstraeger.AddRange(bedeckungErlaeuterungen.BedeckungLGSProjekt[2].Jahre.Select(item => item.Umschichtungen));
						}
					}
				}
				// This block mirrors the Projekt block group by group, reading the
				// LaufendeAuswirkungen lists and the shared Ergebnishaushalte and
				// FinanzierungshaushalteNeu lists.
				if (model.LaufendeAuswirkungen.IsEnabled)
				{
					if (bedeckungErlaeuterungen.BundHasValues && !model.ProfilDesVorhabens.IsEUVorhaben)
					{
						if (bedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen[0].ErgebnishaushaltLaufendeAuswirkungenExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltLaufendeAuswirkungenErlaeuterungBund = bedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen[0].Children.First(item => item.ID == "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung").Value;
						}
						if (bedeckungErlaeuterungen.Ergebnishaushalte[0].ErgebnishaushaltExists)
						{
							// Ergebnishaushalte[0] is the same source the Projekt block reads, so
							// the property ends with the same text whichever block writes it last.
							xmlBedeckungErlaeuterung.ErgebnishaushaltErlaeuterungBund = bedeckungErlaeuterungen.Ergebnishaushalte[0].Children.First(item => item.ID == "ErgebnishaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen[0].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungBund = bedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen[0].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteNeu[0].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltErlaeuterungBund = bedeckungErlaeuterungen.FinanzierungshaushalteNeu[0].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
					}
					if (bedeckungErlaeuterungen.LaenderHasValues && !model.ProfilDesVorhabens.IsEUVorhaben)
					{
						if (bedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen[1].ErgebnishaushaltLaufendeAuswirkungenExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltLaufendeAuswirkungenErlaeuterungLaender = bedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen[1].Children.First(item => item.ID == "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung").Value;
						}
						if (bedeckungErlaeuterungen.Ergebnishaushalte[1].ErgebnishaushaltExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltErlaeuterungLaender = bedeckungErlaeuterungen.Ergebnishaushalte[1].Children.First(item => item.ID == "ErgebnishaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen[1].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungLaender = bedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen[1].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteNeu[1].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltErlaeuterungLaender = bedeckungErlaeuterungen.FinanzierungshaushalteNeu[1].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}

						// BedeckungLGSLaufendeAuswirkungen uses the same shifted indexing as
						// BedeckungLGSProjekt, with Laender at 0.
						xmlBedeckungErlaeuterung.BedeckungLGSLaufendeAuswirkungenErlaeuterungLaender = bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[0].Children.First(item => item.ID == "BedeckungLGSErlaeuterung").Value;
						// Here the yearly values depend on the entry's own BedeckungHasValues flag
						// and not on any Finanzierungshaushalt.
						if (bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[0].BedeckungHasValues)
						{
							xmlBedeckungErlaeuterung.BedeckungLaufendeAuswirkungenLaender.AddRange(bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[0].Jahre.Select(item => item.Umschichtungen));
						}
					}
					if (bedeckungErlaeuterungen.GemeindenHasValues && !model.ProfilDesVorhabens.IsEUVorhaben)
					{
						if (bedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen[2].ErgebnishaushaltLaufendeAuswirkungenExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltLaufendeAuswirkungenErlaeuterungGemeinden = bedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen[2].Children.First(item => item.ID == "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung").Value;
						}
						if (bedeckungErlaeuterungen.Ergebnishaushalte[2].ErgebnishaushaltExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltErlaeuterungGemeinden = bedeckungErlaeuterungen.Ergebnishaushalte[2].Children.First(item => item.ID == "ErgebnishaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen[2].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungGemeinden = bedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen[2].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteNeu[2].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltErlaeuterungGemeinden = bedeckungErlaeuterungen.FinanzierungshaushalteNeu[2].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}

						// Index 1 holds the Gemeinden entry, matching the shift used for
						// BedeckungLGSProjekt.
						xmlBedeckungErlaeuterung.BedeckungLGSLaufendeAuswirkungenErlaeuterungGemeinden = bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[1].Children.First(item => item.ID == "BedeckungLGSErlaeuterung").Value;
						if (bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[1].BedeckungHasValues)
						{
							xmlBedeckungErlaeuterung.BedeckungLaufendeAuswirkungenGemeinden.AddRange(bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[1].Jahre.Select(item => item.Umschichtungen));
						}
					}
					if (bedeckungErlaeuterungen.SozialversicherungstraegerHasValues && !model.ProfilDesVorhabens.IsEUVorhaben)
					{
						if (bedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen[3].ErgebnishaushaltLaufendeAuswirkungenExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen[3].Children.First(item => item.ID == "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung").Value;
						}
						if (bedeckungErlaeuterungen.Ergebnishaushalte[3].ErgebnishaushaltExists)
						{
							xmlBedeckungErlaeuterung.ErgebnishaushaltErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.Ergebnishaushalte[3].Children.First(item => item.ID == "ErgebnishaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen[3].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen[3].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}
						if (!bedeckungErlaeuterungen.FinanzierungshaushalteNeu[3].FinanzierungshaushalteHaveDefaultValues)
						{
							xmlBedeckungErlaeuterung.FinanzierungshaushaltErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.FinanzierungshaushalteNeu[3].Children.First(item => item.ID == "FinanzierungshaushaltErlaeuterung").Value;
						}

						// Index 2 holds the Sozialversicherungstraeger entry, while group index 3
						// is used on the other lists.
						xmlBedeckungErlaeuterung.BedeckungLGSLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger = bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[2].Children.First(item => item.ID == "BedeckungLGSErlaeuterung").Value;
						if (bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[2].BedeckungHasValues)
						{
							xmlBedeckungErlaeuterung.BedeckungLaufendeAuswirkungenSozialversicherungstraeger.AddRange(bedeckungErlaeuterungen.BedeckungLGSLaufendeAuswirkungen[2].Jahre.Select(item => item.Umschichtungen));
						}
					}
				}

				var bedeckungBundNeu = bedeckungErlaeuterungen.BedeckungBund;
				// The overall Bund explanation is the first question's value and is copied even
				// when BundHasValues is false, as long as non-cumulative values exist.
				xmlBedeckungErlaeuterung.BedeckungBundGesamterlaeuterung = bedeckungBundNeu.Questions[0].Value;
				if (bedeckungErlaeuterungen.BundHasValues)
				{
					// The loop variable names BedeckungBundNeuEintrag explicitly, so an element of
					// another type in Bedeckungen causes an InvalidCastException.
					foreach (BedeckungBundNeuEintrag bedeckungEintrag in bedeckungBundNeu.Bedeckungen)
					{
						// Empty entries produce no XmlBedeckungBund at all, so the exported list
						// can be shorter than Bedeckungen.
						if (!bedeckungEintrag.IsEmpty)
						{
							var xmlBedeckungBund = new XmlBedeckungBund();
							xmlBedeckungBund.Bedart_Id = bedeckungEintrag.Bedeckungsart;
							// Single throws if there is no ZielUG child or more than one. If the
							// child is not a WertebereichslistenQuestion, the as cast gives null
							// and reading Answer throws.
							EntryBase zielUg = (bedeckungEintrag.Children.Single(c => c.ID == "ZielUG") as WertebereichslistenQuestion).Answer;
							// If the chosen answer's Id matches the UG_Id of any entry in
							// WertebereichslistenManager.Bedeckungen, the Id is exported as text.
							// Otherwise the answer's Bezeichnung is exported. For example, an
							// answer with Id 12 that no UG_Id equals is written by its
							// Bezeichnung.
							if (WertebereichslistenManager.Bedeckungen.Select(b => b.UG_Id).Contains(zielUg.Id))
								xmlBedeckungBund.ZielUG = (bedeckungEintrag.Children.Single(c => c.ID == "ZielUG") as WertebereichslistenQuestion).Answer.Id.ToString();
							else
								xmlBedeckungBund.ZielUG = zielUg.Bezeichnung;
							// ZielDB, QuelleUG and QuelleDB are always exported as Ids, without
							// the lookup used for ZielUG. Each lookup throws on a missing or
							// duplicated child ID, like ZielUG.
							xmlBedeckungBund.ZielDB = (bedeckungEintrag.Children.Single(c => c.ID == "ZielDB") as WertebereichslistenQuestion).Answer.Id.ToString();
							xmlBedeckungBund.QuelleUG = (bedeckungEintrag.Children.Single(c => c.ID == "QuelleUG") as WertebereichslistenQuestion).Answer.Id.ToString();
							xmlBedeckungBund.QuelleDB = (bedeckungEintrag.Children.Single(c => c.ID == "QuelleDB") as WertebereichslistenQuestion).Answer.Id.ToString();
							// The number of year rows comes from the static BetrachtungszeitraumEU
							// and is the same for every entry, EU project or not.
							int betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
							for (int row = 0; row < betrachtungszeitraum; row++)
							{
								// An amount row is written only while row + 5 is below the child
								// count. With 8 children, rows 0, 1 and 2 pass (5, 6 and 7 are
								// below 8) and row 3 fails. Because the count does not change,
								// every later row fails as well.
								if (row + 5 < bedeckungEintrag.Children.Count)
								{
									var xmlBedeckungsbetrag = new XmlBedeckungsbetrag();
									// GetBetrag is called with a one-based index, so row 0 reads
									// amount 1.
									xmlBedeckungsbetrag.Betrag = bedeckungEintrag.GetBetrag(row + 1).ToString();
									// The year counts up from the current financial year, so row 0
									// gets LaufendesFinanzjahr itself and row 2 gets it plus 2.
									xmlBedeckungsbetrag.Jahr_FH = (bedeckungErlaeuterungen.LaufendesFinanzjahr + row).ToString();
									xmlBedeckungBund.Bedeckungsbetrag.Add(xmlBedeckungsbetrag);
								}
							}
							// Entries are appended in the order of Bedeckungen, after any items
							// the list already holds.
							xmlBedeckungErlaeuterung.BedeckungBund.Add(xmlBedeckungBund);
						}
					}
				}
			}
		}
	}
}
