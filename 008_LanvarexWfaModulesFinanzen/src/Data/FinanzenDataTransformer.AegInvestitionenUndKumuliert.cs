/*
 * Converts AEG finance models for investments, cumulative years and the new personnel costs into
 * XML model objects and back. Saving copies question answers, child values and DataTable cells
 * into string fields by fixed position. Loading parses those strings back into the same positions,
 * mostly with TryParse. For cumulative years, AegsKumuliertModelToXmlModel calls
 * AegsKumuliertJahrModelToXmlModel once per enabled year, and each call appends one XmlJahr.
 * AegsKumuliertXmlModelToModel fills year slots from that list in order and then recalculates.
 * Both directions depend on the question, child and column positions matching exactly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Kumuliert;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
	public partial class FinanzenDataTransformer : WfaModuleDataTransformer
	{
		#region Methods

		#region Various

		/// <summary>
		/// Copies Questions 0 and 2 to 10 by position into the XML fields. The acquisition type is
		/// taken from the Anschaffungstyp property rather than from Questions[1].
		/// </summary>
		private void AegInvestitionenModelToXmlModel(Investition investition, Models.Xml.AEGs.Investitionen.XmlInvestition xmlInvestition)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

			//Basisdaten
			xmlInvestition.Bezeichnung = investition.Questions[0].Value;
			xmlInvestition.AnschTyp_Id = investition.Anschaffungstyp;
			xmlInvestition.Beschreibung = investition.Questions[2].Value;
			xmlInvestition.Oe_Id = investition.Questions[3].Value;
			xmlInvestition.Einheiten = investition.Questions[4].Value;
			xmlInvestition.Kaufdatum = investition.Questions[5].Value;
			xmlInvestition.Verkaufdatum = investition.Questions[6].Value;
			xmlInvestition.Kauf_Betrag_pro_Einheit = investition.Questions[7].Value;
			xmlInvestition.Verkauf_Betrag_pro_Einheit = investition.Questions[8].Value;
			xmlInvestition.Nutzungsjahre = investition.Questions[9].Value;
			xmlInvestition.Kalkulationserlaeuterung = investition.Questions[10].Value;
			// Each enabled year becomes two entries, first an "A" with the decrease amount and
			// then an "E" with the increase amount. AegInvestitionenXmlModelToModel depends on
			// this A-then-E order. For example, enabled years 2024 and 2025 give A2024, E2024,
			// A2025, E2025.
			foreach (DoppelHaushaltsItem item in investition.Finanzierungshaushalt.Data)
			{
				if (item.IsEnabled)
				{
					XmlFHItem itemFHA = new XmlFHItem();
					itemFHA.Art_FH = "A";
					itemFHA.Betrag_FH = item.VerringerungsBetrag.ToString();
					itemFHA.Jahr_FH = item.Jahr.ToString();
					xmlInvestition.FH.Add(itemFHA);

					XmlFHItem itemFHE = new XmlFHItem();
					itemFHE.Art_FH = "E";
					itemFHE.Betrag_FH = item.ErhoehungsBetrag.ToString();
					itemFHE.Jahr_FH = item.Jahr.ToString();
					xmlInvestition.FH.Add(itemFHE);
				}
			}
			// bool.ToString yields "True" or "False", which bool.Parse in the loading method reads
			// back.
			xmlInvestition.Set_FH_Manually = investition.SetFHManually.ToString();
			xmlInvestition.IsSaleEnabled = investition.IsSaleEnabled.ToString();
		}

		/// <summary>
		/// Restores an Investition from its XML form. Only the XML object and the Investition are
		/// read in the body shown.
		/// </summary>
		private void AegInvestitionenXmlModelToModel(Investition investition, Models.Xml.AEGs.Investitionen.XmlInvestition xmlInvestition, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

			int intValue;
			decimal decimalValue;
			DateTime dateValue;

			// Set before any property or answer below is assigned, so it is already in effect for
			// all of those assignments.
			investition.ReadyToRaiseModelPropertyChangedEvent = true;
			// bool.Parse throws if the stored text is null or is not a boolean literal, so both
			// flags must be present in the XML.
			investition.SetFHManually = bool.Parse(xmlInvestition.Set_FH_Manually);
			investition.IsSaleEnabled = bool.Parse(xmlInvestition.IsSaleEnabled);

			//Basisdaten
			((TextQuestion)investition.Questions[0]).Answer = xmlInvestition.Bezeichnung;
			// An empty stored type leaves the question's current answer unchanged instead of
			// clearing it.
			if (!string.IsNullOrEmpty(xmlInvestition.AnschTyp_Id))
			{
				((AnschaffungstypQuestion)investition.Questions[1]).Answer = xmlInvestition.AnschTyp_Id;
			}
			((TextQuestion)investition.Questions[2]).Answer = xmlInvestition.Beschreibung;
			((TextSingularSelectionQuestion)investition.Questions[3]).Answer = xmlInvestition.Oe_Id;
			// Each TryParse guard leaves the question's previous answer in place when the stored
			// text cannot be parsed. Dates and decimals are parsed with the current culture.
			if (int.TryParse(xmlInvestition.Einheiten, out intValue))
			{
				((PositiveIntegerQuestion)investition.Questions[4]).Answer = intValue;
			}
			if (DateTime.TryParse(xmlInvestition.Kaufdatum, out dateValue))
			{
				((DateQuestion)investition.Questions[5]).Answer = dateValue;
			}
			if (DateTime.TryParse(xmlInvestition.Verkaufdatum, out dateValue))
			{
				((DateQuestion)investition.Questions[6]).Answer = dateValue;
			}
			if (decimal.TryParse(xmlInvestition.Kauf_Betrag_pro_Einheit, out decimalValue))
			{
				((DecimalQuestion)investition.Questions[7]).Answer = decimalValue;
			}
			if (decimal.TryParse(xmlInvestition.Verkauf_Betrag_pro_Einheit, out decimalValue))
			{
				((DecimalQuestion)investition.Questions[8]).Answer = decimalValue;
			}
			if (int.TryParse(xmlInvestition.Nutzungsjahre, out intValue))
			{
				((PositiveIntegerQuestion)investition.Questions[9]).Answer = intValue;
			}
			((TextQuestion)investition.Questions[10]).Answer = xmlInvestition.Kalkulationserlaeuterung;

			// jahrIndex advances only after a non-"A" entry, so each A/E pair fills one slot. For
			// A2024, E2024, A2025, E2025, Data[0] gets year 2024 and Data[1] gets 2025, and
			// jahrIndex ends at 2. Data needs at least as many slots as pairs. int.Parse and
			// decimal.Parse throw on malformed text.
			int jahrIndex = 0;
			foreach (XmlFHItem itemFH in xmlInvestition.FH)
			{
				// Only an "A" entry sets the year. Any other Art_FH value is treated as the
				// increase half of the current pair.
				if (itemFH.Art_FH == "A")
				{
					investition.Finanzierungshaushalt.Data[jahrIndex].Jahr = int.Parse(itemFH.Jahr_FH);
					investition.Finanzierungshaushalt.Data[jahrIndex].VerringerungsBetrag = decimal.Parse(itemFH.Betrag_FH);
				}
				else
				{
					investition.Finanzierungshaushalt.Data[jahrIndex].ErhoehungsBetrag = decimal.Parse(itemFH.Betrag_FH);
					jahrIndex++;
				}
			}
		}

		#endregion

		#region Kumuliert

		/// <summary>
		///     transform Model to XmlModel for Aegs_Kumuliert
		/// </summary>
		private void AegsKumuliertModelToXmlModel(FinanzenModel model, FinanzenXmlModel xmlModel)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

			AegsKumuliert aegs = model.AegsKumuliert;
			// A disabled section writes nothing, so the duration, the representative year and the
			// year list all keep their previous XML values.
			if (aegs.IsEnabled)
			{
				xmlModel.Auswirkungsdauer = aegs.Dauer.ToString();
				// Children[1].Value is stored as text and read back by
				// AegsKumuliertXmlModelToModel through GetNullableBoolFromString and the switch on
				// "True" and "False".
				xmlModel.Repraesentatives_Jahr = aegs.Children[1].Value;

				foreach (Models.AEGs.Kumuliert.Jahr jahr in aegs.Jahre)
				{
					// Disabled years are skipped, so the XML list holds only enabled years, in the
					// order of Jahre.
					if (jahr.IsEnabled)
						AegsKumuliertJahrModelToXmlModel(jahr, xmlModel);
				}
			}
		}

		/// <summary>
		///     transform Xml Model to Model for Aegs_Kumuliert
		/// </summary>
		private void AegsKumuliertXmlModelToModel(FinanzenModel model, FinanzenXmlModel xmlModel)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

			short nextJahrIndex = 0;
			AegsKumuliert aegsKumuliert = model.AegsKumuliert;
			// The presence of at least one stored year is what marks the section as saved. With an
			// empty list, the model is left untouched even if Auswirkungsdauer has a value.
			if (xmlModel.Aegs_Kumuliert.Count > 0)
			{
				((AuswirkungsdauerFrage)aegsKumuliert.Children[0]).Answer = xmlModel.Auswirkungsdauer;
				((YesNoUnknownQuestion)aegsKumuliert.Children[1]).Answer = GetNullableBoolFromString(xmlModel.Repraesentatives_Jahr);
				// int.Parse throws when the stored duration is missing or not an integer.
				aegsKumuliert.Dauer = int.Parse(xmlModel.Auswirkungsdauer);
				// The match is exact, so only "True" and "False" as written by bool.ToString are
				// recognised. Null or any other text becomes NotDefined.
				switch (xmlModel.Repraesentatives_Jahr)
				{
					case "True":
						aegsKumuliert.RepraesentativesJahr = YesNoUndefined.Yes;
						break;
					case "False":
						aegsKumuliert.RepraesentativesJahr = YesNoUndefined.No;
						break;
					default:
						aegsKumuliert.RepraesentativesJahr = YesNoUndefined.NotDefined;
						break;
				}

				// Years are matched by position. The n-th XmlJahr fills Jahre[n] and enables it,
				// and xmlJahr.Jahr is not read. Jahre must have at least as many entries as the
				// stored list.
				foreach (Models.Xml.AEGs.Kumuliert.XmlJahr xmlJahr in xmlModel.Aegs_Kumuliert)
				{
					Models.AEGs.Kumuliert.Jahr currentJahr = aegsKumuliert.Jahre[nextJahrIndex];
					AegsKumuliertJahrXmlModelToModel(currentJahr, xmlJahr);
					currentJahr.IsEnabled = true;
					nextJahrIndex++;
				}

				// Runs only after every stored year has been filled. Availability is set first,
				// then the calculations, then the sum availability.
				aegsKumuliert.SetJahrAvailability();
				aegsKumuliert.UpdateCalculations();
				aegsKumuliert.UpdateSumAvailability();
			}
		}

		/// <summary>
		///     transforms Model to Xml Model for Jahr
		/// </summary>
		private void AegsKumuliertJahrModelToXmlModel(Models.AEGs.Kumuliert.Jahr jahr, FinanzenXmlModel xmlModel)
		{
			// Builds one XmlJahr from the year's four tables and its child questions, then appends
			// it to xmlModel.Aegs_Kumuliert.
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

			Models.Xml.AEGs.Kumuliert.XmlJahr xmlJahr = new Models.Xml.AEGs.Kumuliert.XmlJahr();
			foreach (DataRow dataRow in jahr.Personalaufwand.PersonalaufwandDataTable.Rows)
			{
				// Rows that IsEmptyRow reports as empty for the given column/value pairs are
				// skipped. This check gets column 3 "Bund" and column 5 "35", and the later tables
				// get column 1 "Bund".
				if (IsEmptyRow(dataRow, new KeyValuePair<int, string>(3, "Bund"), new KeyValuePair<int, string>(5, "35")))
					continue;
				XmlPersonalaufwand xmlPersonalaufwand = new XmlPersonalaufwand();
				// Columns 0 to 6 map one-to-one to the XML fields.
				// AegsKumuliertJahrXmlModelToModel writes them back to the same columns.
				xmlPersonalaufwand.Vwgr_Id = dataRow[0].ToString();
				xmlPersonalaufwand.Vwgr_Gehalt = dataRow[1].ToString();
				xmlPersonalaufwand.Vwgr_Leistungsstunden = dataRow[2].ToString();
				xmlPersonalaufwand.Oe_Id = dataRow[3].ToString();
				xmlPersonalaufwand.Vbae = dataRow[4].ToString();
				xmlPersonalaufwand.PbbSa_Prozentsatz = dataRow[5].ToString();
				xmlPersonalaufwand.PbbSa_Erlaeuterung = dataRow[6].ToString();
				xmlJahr.Personalaufwaende.Add(xmlPersonalaufwand);
			}
			xmlJahr.Pbbsa_Prozentsatz = jahr.Children[2].Value;
			xmlJahr.Oe_Id = jahr.Children[3].Value;
			xmlJahr.Pbbsa_Erlaeuterung = jahr.Children[4].Value;

			// Investment rows are saved only when the investment section is enabled. The other
			// three tables are always saved.
			if (jahr.Investitionen.IsEnabled)
			{
				foreach (DataRow dataRow in jahr.Investitionen.InvestitionenDataTable.Rows)
				{
					if (IsEmptyRow(dataRow, new KeyValuePair<int, string>(1, "Bund")))
						continue;
					Models.Xml.AEGs.Kumuliert.XmlInvestition xmlInvestition = new Models.Xml.AEGs.Kumuliert.XmlInvestition();
					xmlInvestition.Bezeichnung = dataRow[0].ToString();
					xmlInvestition.Oe_Id = dataRow[1].ToString();
					xmlInvestition.Anschtyp_Id = dataRow[2].ToString();
					xmlInvestition.Anschtyp_Nutzungsdauer = dataRow[3].ToString();
					xmlInvestition.Anschaffungsdatum = dataRow[4].ToString();
					xmlInvestition.Anschaffungskosten = dataRow[5].ToString();
					xmlJahr.Investitionen.Add(xmlInvestition);
				}
			}

			foreach (DataRow dataRow in jahr.WeitereAufwendungen.WeitereAufwendungenDataTable.Rows)
			{
				if (IsEmptyRow(dataRow, new KeyValuePair<int, string>(1, "Bund")))
					continue;
				XmlWeitererAufwand xmlAufwand = new XmlWeitererAufwand();
				xmlAufwand.Bezeichnung = dataRow[0].ToString();
				xmlAufwand.Oe_Id = dataRow[1].ToString();
				xmlAufwand.Gesamtaufwand = dataRow[2].ToString();
				xmlJahr.WeitereAufwendungen.Add(xmlAufwand);
			}

			foreach (DataRow dataRow in jahr.WeitereErtraege.WeitereErtraegeDataTable.Rows)
			{
				if (IsEmptyRow(dataRow, new KeyValuePair<int, string>(1, "Bund")))
					continue;
				XmlWeitererErtrag xmlErtrag = new XmlWeitererErtrag();
				xmlErtrag.Bezeichnung = dataRow[0].ToString();
				xmlErtrag.Oe_Id = dataRow[1].ToString();
				xmlErtrag.Gesamtertrag = dataRow[2].ToString();
				xmlJahr.WeitereErtraege.Add(xmlErtrag);
			}

			// The year number is written here but is not used when loading.
			xmlJahr.Jahr = jahr.Number.ToString();

			xmlModel.Aegs_Kumuliert.Add(xmlJahr);
		}

		/// <summary>
		///     transforms XmlModel to Model for Jahr
		/// </summary>
		private void AegsKumuliertJahrXmlModelToModel(Models.AEGs.Kumuliert.Jahr jahr, Models.Xml.AEGs.Kumuliert.XmlJahr xmlJahr)
		{
			// Restores one cumulative year. Text fields are copied as-is, and numeric or date
			// fields are written only when they parse.
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

			decimal decimalValue;
			if (decimal.TryParse(xmlJahr.Pbbsa_Prozentsatz, out decimalValue))
			{
				((DecimalQuestion)jahr.Children[2]).Answer = decimalValue;
			}
			((TextSingularSelectionQuestion)jahr.Children[3]).Answer = xmlJahr.Oe_Id;
			((TextQuestion)jahr.Children[4]).Answer = xmlJahr.Pbbsa_Erlaeuterung;

			Models.AEGs.Kumuliert.Personalaufwand personalaufwand = jahr.Personalaufwand;
			Models.AEGs.Kumuliert.Investitionen investitionen;
			WeitereAufwendungen weitereAufwendungen;
			WeitereErtraege weitereErtraege;

			foreach (XmlPersonalaufwand item in xmlJahr.Personalaufwaende)
			{
				// Each item fills the table's last row and then appends a fresh row, so the table
				// always ends with one blank row. For example, a table with one blank row and two
				// items ends with rows 0 and 1 filled and row 2 blank. The table must start with
				// at least one row, or Rows[Count - 1] fails.
				DataRow row = personalaufwand.PersonalaufwandDataTable.Rows[personalaufwand.PersonalaufwandDataTable.Rows.Count - 1];
				row[0] = item.Vwgr_Id;
				// A failed TryParse sets the out value to 0 and leaves the cell unchanged.
				// decimalValue and intValue therefore hold 0 when the text cannot be parsed.
				if (decimal.TryParse(item.Vwgr_Gehalt, out decimalValue))
				{
					row[1] = decimalValue;
				}
				int intValue;
				if (int.TryParse(item.Vwgr_Leistungsstunden, out intValue))
				{
					row[2] = intValue;
				}
				// An unknown usage group id is registered with the salary and hours just parsed
				// from this item, which are 0 if either failed to parse. It is registered before
				// decimalValue is reused for the columns below.
				if (!Wertebereichslisten.Verwendungsgruppe.Contains(item.Vwgr_Id))
				{
					Wertebereichslisten.AddVerwendungsgruppe(item.Vwgr_Id, decimalValue, intValue);
				}
				row[3] = item.Oe_Id;
				if (decimal.TryParse(item.Vbae, out decimalValue))
				{
					row[4] = decimalValue;
				}
				if (decimal.TryParse(item.PbbSa_Prozentsatz, out decimalValue))
				{
					row[5] = decimalValue;
				}
				row[6] = item.PbbSa_Erlaeuterung;
				row = personalaufwand.PersonalaufwandDataTable.NewRow();
				personalaufwand.PersonalaufwandDataTable.Rows.Add(row);
			}

			investitionen = jahr.Investitionen;
			foreach (Models.Xml.AEGs.Kumuliert.XmlInvestition item in xmlJahr.Investitionen)
			{
				// Uses the same fill-last-row-then-append pattern as the personnel table. Columns
				// 3, 4 and 5 stay unset when the stored text does not parse.
				DataRow row = investitionen.InvestitionenDataTable.Rows[investitionen.InvestitionenDataTable.Rows.Count - 1];
				row[0] = item.Bezeichnung;
				row[1] = item.Oe_Id;
				row[2] = item.Anschtyp_Id;
				int intValue;
				if (int.TryParse(item.Anschtyp_Nutzungsdauer, out intValue))
				{
					row[3] = intValue;
				}
				DateTime dateTimeValue;
				if (DateTime.TryParse(item.Anschaffungsdatum, out dateTimeValue))
				{
					row[4] = dateTimeValue;
				}
				if (decimal.TryParse(item.Anschaffungskosten, out decimalValue))
				{
					row[5] = decimalValue;
				}
				row = investitionen.InvestitionenDataTable.NewRow();
				investitionen.InvestitionenDataTable.Rows.Add(row);
			}

			weitereAufwendungen = jahr.WeitereAufwendungen;
			foreach (XmlWeitererAufwand item in xmlJahr.WeitereAufwendungen)
			{
				// Uses the same pattern with three columns. The total is written only when it
				// parses as a decimal.
				DataRow row = weitereAufwendungen.WeitereAufwendungenDataTable.Rows[weitereAufwendungen.WeitereAufwendungenDataTable.Rows.Count - 1];
				row[0] = item.Bezeichnung;
				row[1] = item.Oe_Id;
				decimal itemDbl;
				if (decimal.TryParse(item.Gesamtaufwand, out itemDbl))
				{
					row[2] = itemDbl;
				}

				row = weitereAufwendungen.WeitereAufwendungenDataTable.NewRow();
				weitereAufwendungen.WeitereAufwendungenDataTable.Rows.Add(row);
			}

			weitereErtraege = jahr.WeitereErtraege;
			foreach (XmlWeitererErtrag item in xmlJahr.WeitereErtraege)
			{
				// Uses the same pattern as the expenses table, applied to the income rows.
				DataRow row = weitereErtraege.WeitereErtraegeDataTable.Rows[weitereErtraege.WeitereErtraegeDataTable.Rows.Count - 1];
				row[0] = item.Bezeichnung;
				row[1] = item.Oe_Id;
				decimal itemDbl;
				if (decimal.TryParse(item.Gesamtertrag, out itemDbl))
				{
					row[2] = itemDbl;
				}
				row = weitereErtraege.WeitereErtraegeDataTable.NewRow();
				weitereErtraege.WeitereErtraegeDataTable.Rows.Add(row);
			}

			// Every table is recalculated after all rows are filled, and the year's own totals are
			// recalculated last.
			jahr.Investitionen.UpdateCalculations();
			jahr.Personalaufwand.UpdateCalculations();
			jahr.WeitereAufwendungen.UpdateCalculations();
			jahr.WeitereErtraege.UpdateCalculations();
			jahr.UpdateCalculations();
		}

		#endregion

		#region PersoanlaufwandNeu

		/// <summary>
		/// Writes the non-empty items of the year's three personnel-cost lists into xmlJahr,
		/// together with their manual flags and "A" payment entries.
		/// </summary>
		private void AegPersonalaufwandModelToXmlModel(Models.AEGs.PersonalaufwandNeu.Jahr jahr, Models.Xml.AEGs.PersonalaufwandNeu.XmlJahr xmlJahr)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

			// Jahr_EH stores the year number, and every item list below is appended to this same
			// xmlJahr.
			xmlJahr.Jahr_EH = jahr.Number.ToString();
			XmlPersonalaufwandFallzahl xmlPersonalaufwandFallzahl;
			XmlPersonalaufwandMitarbeiter xmlPersonalaufwandMitarbeiter;
			XmlPersonalaufwandVbae xmlPersonalaufwandVbae;
			XmlFHItem itemFHA;

			foreach (PersonalaufwandFallzahl item in jahr.PersonalaufwendungenFallzahl)
			{
				// Items reporting IsEmpty are not saved.
				if (item.IsEmpty)
					continue;

				xmlPersonalaufwandFallzahl = new XmlPersonalaufwandFallzahl();

				xmlPersonalaufwandFallzahl.MassnahmeLeistung = item.Children[0].Value;
				xmlPersonalaufwandFallzahl.Bezeichnung = item.Children[1].Value;
				xmlPersonalaufwandFallzahl.Oe_Id = item.Children[2].Value;
				xmlPersonalaufwandFallzahl.Durchfuehrende_OE = item.Children[3].Value;
				xmlPersonalaufwandFallzahl.VwGr_Id = item.Children[4].Value;
				xmlPersonalaufwandFallzahl.VwGr_Leistungsstunden = item.Children[5].Value;
				// The stored cost is the summed amount divided by the Valorisierungsfaktor for the
				// item's year. For example, a sum of 1100 with a factor of 1.1 is stored as
				// "1000".
				xmlPersonalaufwandFallzahl.VwGr_Aufwand = (((CurrencySumElement)item.Children[6]).Sum / Wertebereichslisten.GetValorisierungsfaktor(item.Jahr)).ToString();
				xmlPersonalaufwandFallzahl.Einheiten = item.Children[7].Value;
				xmlPersonalaufwandFallzahl.Zeiteinheit = item.Children[8].Value;
				xmlPersonalaufwandFallzahl.Zeitaufwand = item.Children[9].Value;
				// Children 10 and 11 are not written. Only Children[12] is stored as the
				// percentage.
				xmlPersonalaufwandFallzahl.Prozentsatz = item.Children[12].Value;

				// Only "A" entries are written, one per enabled year, with the single Betrag. This
				// differs from the A/E pairs used for investments.
				foreach (HaushaltsItem iItem in item.AuszahlungenFH.Data)
				{
					if (iItem.IsEnabled)
					{
						itemFHA = new XmlFHItem();
						itemFHA.Art_FH = "A";
						itemFHA.Betrag_FH = iItem.Betrag.ToString();
						itemFHA.Jahr_FH = iItem.Jahr.ToString();
						xmlPersonalaufwandFallzahl.FH.Add(itemFHA);
					}
				}
				xmlPersonalaufwandFallzahl.Set_FH_Manually = item.SetFHManually.ToString();

				xmlJahr.PersonalaufwendungenFallzahl.Add(xmlPersonalaufwandFallzahl);
			}

			foreach (PersonalaufwandMitarbeiter item in jahr.PersonalaufwendungenMitarbeiter)
			{
				if (item.IsEmpty)
					continue;

				xmlPersonalaufwandMitarbeiter = new XmlPersonalaufwandMitarbeiter();

				xmlPersonalaufwandMitarbeiter.MassnahmeLeistung = item.Children[0].Value;
				xmlPersonalaufwandMitarbeiter.Oe_Id = item.Children[1].Value;
				xmlPersonalaufwandMitarbeiter.Bezeichnung = item.Children[2].Value;
				xmlPersonalaufwandMitarbeiter.Anzahl = item.Children[3].Value;
				xmlPersonalaufwandMitarbeiter.Aufwand = item.Children[4].Value;
				// Children[5] is not written. The percentage comes from Children[6].
				xmlPersonalaufwandMitarbeiter.Prozentsatz = item.Children[6].Value;
				foreach (HaushaltsItem iItem in item.AuszahlungenFH.Data)
				{
					if (iItem.IsEnabled)
					{
						itemFHA = new XmlFHItem();
						itemFHA.Art_FH = "A";
						itemFHA.Betrag_FH = iItem.Betrag.ToString();
						itemFHA.Jahr_FH = iItem.Jahr.ToString();
						xmlPersonalaufwandMitarbeiter.FH.Add(itemFHA);
					}
				}
				xmlPersonalaufwandMitarbeiter.Set_FH_Manually = item.SetFHManually.ToString();
				xmlJahr.PersonalaufwendungenMitarbeiter.Add(xmlPersonalaufwandMitarbeiter);
			}

			foreach (PersonalaufwandVbae item in jahr.PersonalaufwendungenVbae)
			{
				if (item.IsEmpty)
					continue;

				xmlPersonalaufwandVbae = new XmlPersonalaufwandVbae();

				xmlPersonalaufwandVbae.MassnahmeLeistung = item.Children[0].Value;
				xmlPersonalaufwandVbae.Oe_Id = item.Children[1].Value;
				xmlPersonalaufwandVbae.Durchfuehrende_OE = item.Children[2].Value;
				xmlPersonalaufwandVbae.VwGr_Id = item.Children[3].Value;
				xmlPersonalaufwandVbae.VwGr_Leistungsstunden = item.Children[4].Value;
				// Uses the same division by the year's Valorisierungsfaktor as the case-count
				// items. Here the sum sits in Children[5].
				xmlPersonalaufwandVbae.VwGr_Aufwand = (((CurrencySumElement)item.Children[5]).Sum / Wertebereichslisten.GetValorisierungsfaktor(item.Jahr)).ToString();
				xmlPersonalaufwandVbae.Einheiten = item.Children[6].Value;
				// Children[7] is not written. The percentage is taken from Children[8].
				xmlPersonalaufwandVbae.Prozentsatz = item.Children[8].Value;

				foreach (HaushaltsItem iItem in item.AuszahlungenFH.Data)
				{
					if (iItem.IsEnabled)
					{
						itemFHA = new XmlFHItem();
						itemFHA.Art_FH = "A";
						itemFHA.Betrag_FH = iItem.Betrag.ToString();
						itemFHA.Jahr_FH = iItem.Jahr.ToString();
						xmlPersonalaufwandVbae.FH.Add(itemFHA);
					}
				}
				xmlPersonalaufwandVbae.Set_FH_Manually = item.SetFHManually.ToString();

				xmlJahr.PersonalaufwendungenVbae.Add(xmlPersonalaufwandVbae);
			}
		}

		#endregion

		#endregion
	}
}
