/*
 * Copies the long-term financial effects section of the XML model into the in-memory
 * FinanzenModel. Yes/no flags, checkbox and text answers are written onto questions found by ID.
 * Per-year payment amounts are read from one XML list, and federal outflows are then overwritten
 * from a second list of raw amounts. Availability flags and the Finanzierungshaushalte are
 * recalculated only at the end, once every value is loaded.
 */
using System;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.LFinA;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
	public partial class FinanzenDataTransformer : WfaModuleDataTransformer
	{
		private void LangfristigeFinanzielleAuswirkungenXmlModelToModel2(FinanzenModel model, FinanzenXmlModel xmlModel)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
			bool result;
			LangfristigeFinanzielleAuswirkungen langfristigeFinanzielleAuswirkungen = model.LangfristigeFinanzielleAuswirkungen;
			// The parsed flag goes to both the model property and the matching question's Answer,
			// so the two hold the same value; the same pattern repeats for the external-factors
			// flag.
			bool? nullable2 = (langfristigeFinanzielleAuswirkungen.FuenftesJahrIstRepraesentativ = GetNullableBoolFromString(xmlModel.langfr_Ausw_5_Jahr_repr));
			((Question<bool?>)langfristigeFinanzielleAuswirkungen.fuenftesJahrIstRepresentativQuestion).Answer = nullable2;
			nullable2 = (langfristigeFinanzielleAuswirkungen.HasExterneFaktoren = GetNullableBoolFromString(xmlModel.langfr_Ausw_ext_Faktoren));
			((Question<bool?>)langfristigeFinanzielleAuswirkungen.hasExterneFaktorenQuestion).Answer = nullable2;
			((Question<string>)((TextQuestion)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "Anmerkungen"))).Answer = xmlModel.langfr_Ausw_Anmerkung;
			// TryParse leaves the checkbox untouched when the XML text is missing or is not a
			// boolean, so its default survives; the same holds for the next three checkboxes.
			if (bool.TryParse(xmlModel.langfr_Ausw_Bund, out result))
			{
				((Question<bool>)((CheckedQuestion)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "ShowBund"))).Answer = result;
			}
			if (bool.TryParse(xmlModel.langfr_Ausw_Laender, out result))
			{
				((Question<bool>)((CheckedQuestion)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "ShowLaender"))).Answer = result;
			}
			if (bool.TryParse(xmlModel.langfr_Ausw_Gemeinden, out result))
			{
				((Question<bool>)((CheckedQuestion)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "ShowGemeinden"))).Answer = result;
			}
			if (bool.TryParse(xmlModel.langfr_Ausw_Sozialversicherungstraeger, out result))
			{
				((Question<bool>)((CheckedQuestion)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "ShowSozialversicherungstraeger"))).Answer = result;
			}
			((Question<string>)((TextQuestion)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "Erlaeuterung"))).Answer = xmlModel.langfr_Ausw_Erlaeuterung;
			// Each XML year is matched to a model year by comparing the year's Number, as text,
			// with Jahr; Single throws if no year or more than one year matches.
			for (int i = 0; i < xmlModel.langfristige_finanzielle_Auswirkungen.Count; i++)
			{
				XmlLangfristigeFinanzielleAuswirkungenJahr xmlJahr = xmlModel.langfristige_finanzielle_Auswirkungen[i];
				LangfristigeFinanzielleAuswirkungenJahr langfristigeFinanzielleAuswirkungenJahr = langfristigeFinanzielleAuswirkungen.Jahre.Single((LangfristigeFinanzielleAuswirkungenJahr item) => item.Number.ToString() == xmlJahr.Jahr);
				// decimal.Parse uses the current culture and throws on null or malformed text, so
				// one bad amount aborts the whole load.
				langfristigeFinanzielleAuswirkungenJahr.BundAuszahlungen = decimal.Parse(xmlJahr.BundAuszahlungen);
				langfristigeFinanzielleAuswirkungenJahr.BundEinzahlungen = decimal.Parse(xmlJahr.BundEinzahlungen);
				langfristigeFinanzielleAuswirkungenJahr.GemeindenAuszahlungen = decimal.Parse(xmlJahr.GemeindenAuszahlungen);
				langfristigeFinanzielleAuswirkungenJahr.GemeindenEinzahlungen = decimal.Parse(xmlJahr.GemeindenEinzahlungen);
				langfristigeFinanzielleAuswirkungenJahr.LaenderAuszahlungen = decimal.Parse(xmlJahr.LaenderAuszahlungen);
				langfristigeFinanzielleAuswirkungenJahr.LaenderEinzahlungen = decimal.Parse(xmlJahr.LaenderEinzahlungen);
				langfristigeFinanzielleAuswirkungenJahr.SozialversicherungstraegerAuszahlungen = decimal.Parse(xmlJahr.SozialversicherungstraegerAuszahlungen);
				langfristigeFinanzielleAuswirkungenJahr.SozialversicherungstraegerEinzahlungen = decimal.Parse(xmlJahr.SozialversicherungstraegerEinzahlungen);
			}
			// The calculation-mode answer is set only when the element exists; bool.Parse still
			// throws on any non-boolean text.
			if (xmlModel.Berechnung_durch_Tool != null)
			{
				((Question<bool>)((YesNoQuestion)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "Berechnungsart"))).Answer = bool.Parse(xmlModel.Berechnung_durch_Tool);
			}
			((Question<string>)((TextSingularSelectionQuestion)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "Multiplikatoren"))).Answer = xmlModel.Multiplikatoren;
			((Question<string>)((TextQuestionTextTop)langfristigeFinanzielleAuswirkungen.Questions.Single((IQuestion q) => ((IModelBase)q).ID == "ErläuterungBerechnung"))).Answer = xmlModel.ErlaeuterungBerechnungen;
			if (xmlModel.langfristige_Auswirkungen.Count > 0)
			{
				// The first Jahr_FH fixes the start index, for example 2026 minus
				// LaufendesFinanzjahr 2024 gives index 2. Each following item goes to the next
				// year, so the items are taken as consecutive years.
				int num = int.Parse(xmlModel.langfristige_Auswirkungen[0].Jahr_FH);
				int num2 = num - model.LaufendesFinanzjahr;
				foreach (XmlFHItem item2 in xmlModel.langfristige_Auswirkungen)
				{
					// Betrag_FH is scaled down by one million, so 2500000 becomes 2.5. This
					// replaces any BundAuszahlungen value set by the year loop above.
					langfristigeFinanzielleAuswirkungen.Jahre[num2].BundAuszahlungen = decimal.Parse(item2.Betrag_FH) / 1000000m;
					num2++;
				}
			}
			// These recalculations run after all answers and amounts are in place, so they work
			// from the loaded data and not from defaults.
			model.SetLangfristigeFinanzielleAuswirkungenAvailability();
			model.SetExterneFaktorenAvailability();
			langfristigeFinanzielleAuswirkungen.SetFinanzierungshaushalteAvailability();
			langfristigeFinanzielleAuswirkungen.UpdateFinanzierungshaushalte(false);
		}
	}
}
