/*
 * Unit tests for the finance module's models. Most tests build a fresh FinanzenModel for budget
 * year 2020, answer questionnaire items by element ID and check the derived sums, matrices, tables
 * and consistency messages. The constructor prepares the model and its Projekt, which the
 * model-based tests share. In those tests Waehle first picks a duration and the AEG lists. Frage
 * and Menge then fill the items those lists create, and Verteile writes year splits into a
 * DataTable. The Kumuliert tests leave the model aside and drive those classes through their
 * DataTables by column index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;
using Kumuliert = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;

namespace Lanvarex.Wfa.Tests
{
    public class FinanzenModelsTests : DeAtKultur
    {
        /// <summary>
        /// model is the whole finance module; projekt is read from model.Projekt once in the
        /// constructor and is where the tests write answers and read results.
        /// </summary>
        private readonly FinanzenModel model;
        private readonly Projekt projekt;

        /// <summary>
        /// xUnit creates a new instance for each [Fact], so every test starts from its own model
        /// and sees no other test's answers.
        /// </summary>
        public FinanzenModelsTests()
        {
            TestSupport.Dienste();
            model = new FinanzenModel();
            // 2020 is the budget year: index 0 of each year list stands for 2020, index 1 for
            // 2021, and so on.
            model.InitializeModel(2020);
            // Change handling is switched on before any answer is set, because the assertions read
            // sums that are expected to follow each answer without a further call.
            model.ActivateModelPropertyChangedEventHandler();
            ((GroessenordnungFrage)model.ProfilDesVorhabens.GetQuestion("Groessenordnung")).Answer = false;
            // Together with the Groessenordnung answer just above, this gives the base state the
            // AEG tests start from.
            model.ProjektLaufendeAuswirkungenExist.ProjektExistsQuestion.Answer = true;
            projekt = model.Projekt;
        }

        [Fact]
        public void PersonnelCostsOfStaffAndOfFullTimeEquivalentsInASalaryGroupPerYearAndInTotal()
        {
            // Three years, no representative year and only the personnel AEG ticked, which creates
            // the year lists read below.
            Waehle(3, false, "Personalaufwand");
            var mitarbeiter = ((Jahr)projekt.Personalaufwand.Jahre[0]).PersonalaufwendungenMitarbeiter[0];
            Frage<PositiveIntegerQuestion>(mitarbeiter, "Anzahl").Answer = 3;
            Frage<DecimalQuestion>(mitarbeiter, "Aufwand").Answer = 50000m;
            // The Vbae row sits in the second year (index 1) and takes the second entry of the
            // Verwendungsgruppe value list.
            var vbae = ((Jahr)projekt.Personalaufwand.Jahre[1]).PersonalaufwendungenVbae[0];
            Frage<VerwendungsgruppeQuestion>(vbae, "Verwendungsgruppe").Answer = Wertebereichslisten.Verwendungsgruppe[1];
            Frage<DecimalQuestion>(vbae, "Vbae").Answer = 1.5m;

            // Staff in 2020: 3 × 50000 = 150000. The Pbbsa amount 52500 is 35% of that, and the
            // 2020 payout of 202500 is their sum.
            Assert.Equal(150000m, mitarbeiter.PersonalaufwendungenEH);
            Assert.Equal(52500m, mitarbeiter.PbbsaAufwendungenEH);
            Assert.Equal(202500m, mitarbeiter.AuszahlungenFH.Data.Single(item => item.Jahr == 2020).Betrag);
            // The average 192413.82 × 1.5 full-time equivalents = 288620.73, and 35% of it is
            // 101017.26 after rounding to cents. The totals add both rows: 150000 + 288620.73 and
            // 52500 + 101017.26.
            Assert.Equal(192413.82m, vbae.DurchschnittlicherPersonalaufwand);
            Assert.Equal(288620.73m, vbae.PersonalaufwendungenEH);
            Assert.Equal(101017.26m, vbae.PbbsaAufwendungenEH);
            Assert.Equal(438620.73m, projekt.Personalaufwand.SummePersonalaufwendungenEH);
            Assert.Equal(153517.26m, projekt.Personalaufwand.SummePbbsaAufwendungenEH);

            // With FH set manually, raising Anzahl to 4 leaves the payouts at 202500. The expected
            // amount becomes 4 × 50000 + 35% = 270000, and CheckConsistency ends with the
            // EHUngleichFH message naming both amounts in currency format.
            mitarbeiter.SetFHManually = true;
            Frage<PositiveIntegerQuestion>(mitarbeiter, "Anzahl").Answer = 4;
            Assert.Equal(202500m, mitarbeiter.AuszahlungenFH.GetSum());
            Assert.EndsWith(string.Format(Resources.EHUngleichFH, 202500m.ToString("C"), 270000m.ToString("C")) + Environment.NewLine,
                mitarbeiter.CheckConsistency());
        }

        [Fact]
        public void OperatingCostsWorksAndTransfersAddUpInTheMatrixPerYearAndInTotalWithinTheDuration()
        {
            // Three AEG lists are filled in three different years, so each amount must land in its
            // own year and column of the matrix.
            Waehle(3, false, "BetrieblicherSachaufwand", "Werkleistungen", "Transferaufwand");
            // 4 × 2500 = 10000 in 2020, 2 × 30000 = 60000 in 2021 and 100 × -50 = -5000 in 2022; a
            // negative transfer lowers the expenses.
            Menge(projekt.BetrieblicherSachaufwand.Jahre[0].AegItems[0], 4, 2500m);
            Menge(projekt.Werkleistungen.Jahre[1].AegItems[0], 2, 30000m);
            Menge(projekt.Transferaufwand.Jahre[2].AegItems[0], 100, -50m);

            var jahre = projekt.AegMatrix2.Jahre;
            Assert.Equal(10000m, jahre[0].BetrieblicherSachaufwand);
            Assert.Equal(60000m, jahre[1].Werkleistungen);
            Assert.Equal(-5000m, jahre[2].Transferaufwand);
            // Nettoergebnis is each year's expense with the sign flipped, and the total expenses
            // are 10000 + 60000 - 5000 = 65000.
            Assert.Equal(new[] { -10000m, -60000m, 5000m }, jahre.Take(3).Select(jahr => jahr.Nettoergebnis));
            Assert.Equal(65000m, projekt.AegMatrix2.SummeSummeAufwendungen);
            Assert.Equal(-65000m, projekt.AegMatrix2.SummeNettoergebnis);

            // Shortening the duration to two years drops the third-year transfer from the totals,
            // leaving 10000 + 60000 = 70000.
            projekt.AuswirkungsdauerFrage.Answer = "2";
            Assert.Equal(0m, projekt.AegMatrix2.SummeTransferaufwand);
            Assert.Equal(70000m, projekt.AegMatrix2.SummeSummeAufwendungen);
        }

        [Fact]
        public void InvestmentIsWrittenOffMonthlyPerYearAndItsSaleBooksTheDisposalResult()
        {
            Waehle(3, false, "Investitionen");
            // The investment is built by hand with the current budget year and duration. It is
            // then linked to its parent in both directions and enabled for change events before
            // its answers are set.
            var investition = new Investition(1, projekt.Investitionen.LaufendesFinanzjahr, projekt.Investitionen.Dauer, true, false);
            projekt.Investitionen.Children.Add(investition);
            investition.Parent = projekt.Investitionen;
            investition.ReadyToRaiseModelPropertyChangedEvent = true;
            // Two units at 60000 bought on 1 July 2020 and used for five years: 120000 is paid in
            // 2020 and 24000 is written off per full year.
            Frage<PositiveIntegerQuestion>(investition, "Einheiten").Answer = 2;
            Frage<DecimalQuestion>(investition, "Kauf_Betrag_Pro_Einheit").Answer = 60000m;
            Frage<DateQuestion>(investition, "Kaufdatum").Answer = new DateTime(2020, 7, 1);
            Frage<PositiveIntegerQuestion>(investition, "Nutzungsjahre").Answer = 5;

            var ergebnishaushalt = projekt.Investitionen.Ergebnishaushalt.Data;
            var finanzierungshaushalt = projekt.Investitionen.Finanzierungshaushalt.Data;
            // Monthly write-off gives 6 of 12 months in 2020, so 12000, then 24000 in each of 2021
            // and 2022. The matrix sums these three years to 60000, while
            // GetTotalDepreciation("Bund") equals the full 120000.
            Assert.Equal(new[] { 12000m, 24000m, 24000m }, ergebnishaushalt.Take(3).Select(jahr => jahr.VerringerungsBetrag));
            Assert.Equal(120000m, finanzierungshaushalt.Single(jahr => jahr.Jahr == 2020).VerringerungsBetrag);
            Assert.Equal(60000m, projekt.AegMatrix2.SummeAfaUndVerlusteAusInvestitionen);
            Assert.Equal(120000m, projekt.Investitionen.GetTotalDepreciation("Bund"));

            // Both units are sold on 1 July 2021 for 50000 each. The book value is 120000 - 12000
            // - 12000 = 96000, so proceeds of 100000 give a gain of 4000 in 2021. The write-off
            // stops after half of 2021, and total depreciation shrinks to 24000.
            Frage<DateQuestion>(investition, "Verkaufdatum").Answer = new DateTime(2021, 7, 1);
            Frage<DecimalQuestion>(investition, "Verkauf_Betrag_Pro_Einheit").Answer = 50000m;

            Assert.Equal(96000m, investition.Buchwert);
            Assert.Equal(4000m, ergebnishaushalt.Single(jahr => jahr.Jahr == 2021).ErhoehungsBetrag);
            Assert.Equal(12000m, ergebnishaushalt.Single(jahr => jahr.Jahr == 2021).VerringerungsBetrag);
            Assert.Equal(100000m, finanzierungshaushalt.Single(jahr => jahr.Jahr == 2021).ErhoehungsBetrag);
            Assert.Equal(24000m, projekt.Investitionen.GetTotalDepreciation("Bund"));
        }

        [Fact]
        public void OverallCalculationSplitsTheRepresentativeYearPerBodyOverTheYearsAndFlagsAWrongSplit()
        {
            // Here the representative year is switched on, so the Gesamtberechnung splits that
            // year's amounts over the years for each body.
            Waehle(3, true, "BetrieblicherSachaufwand", "Werkleistungen");
            Menge(projekt.BetrieblicherSachaufwand.Jahre[0].AegItems[0], 4, 2500m);
            var werkleistung = projekt.Werkleistungen.Jahre[0].AegItems[0];
            // Assigning the Werkleistung to Länder moves its amount from the Bund table to the
            // Länder table; with no Gemeinden item, that table stays disabled.
            Frage<TextSingularSelectionQuestion>(werkleistung, "Oe_Id").Answer = "Länder";
            Menge(werkleistung, 2, 30000m);
            var gesamtberechnung = projekt.Gesamtberechnung;
            // UpdateCalculations is called explicitly before the tables are read.
            gesamtberechnung.UpdateCalculations();

            // The tables hold thousands, so 10000 shows as 10 and 60000 as 60 in row 0, column 1.
            Assert.Equal(10m, gesamtberechnung.BundDataTable.Rows[0][1]);
            Assert.Equal(60m, gesamtberechnung.LaenderDataTable.Rows[0][1]);
            Assert.False(gesamtberechnung.IsGemeindenDataTableEnabled);
            // Rows 1 to 3 receive the per-year split, and row 5 then holds the sum 4 + 6 + 0 = 10.
            // A split that matches the representative year leaves CheckConsistency empty.
            Verteile(gesamtberechnung.BundDataTable, 4m, 6m, 0m);
            Verteile(gesamtberechnung.LaenderDataTable, 20m, 20m, 20m);
            Assert.Equal(10m, gesamtberechnung.BundDataTable.Rows[5][1]);
            Assert.Equal("", gesamtberechnung.CheckConsistency());

            // Setting the third year's column 2 to 1 makes that column add up to 11 against 10, a
            // shortfall of -1 that CheckConsistency reports for the Bund.
            gesamtberechnung.BundDataTable.Rows[3][2] = 1m;
            Assert.Equal(-1m, gesamtberechnung.BundDataTable.Auszahlung_o_Invest_Fehlbetrag);
            Assert.Contains("für den Bund ist fehlerhaft", gesamtberechnung.CheckConsistency());
        }

        [Fact]
        public void CoverageOfTheFederalPayoutsPerYearMustMatchTheirSums()
        {
            // Staff payouts in 2020 and a negative transfer in 2021 feed the federal coverage once
            // UpdateCalculations runs.
            Waehle(3, false, "Personalaufwand", "Transferaufwand");
            var mitarbeiter = ((Jahr)projekt.Personalaufwand.Jahre[0]).PersonalaufwendungenMitarbeiter[0];
            Frage<PositiveIntegerQuestion>(mitarbeiter, "Anzahl").Answer = 3;
            Frage<DecimalQuestion>(mitarbeiter, "Aufwand").Answer = 50000m;
            Menge(projekt.Transferaufwand.Jahre[1].AegItems[0], 100, -50m);
            model.BedeckungErlaeuterungen.UpdateCalculations();
            var bund = model.BedeckungErlaeuterungen.BedeckungBund;

            // Amounts are in thousands: 202500 becomes 203, and the -5000 transfer appears as
            // savings of 5 and a net of -5.
            Assert.Equal(203m, bund.BedeckungsSummen[0].Auszahlungen);
            Assert.Equal(5m, bund.BedeckungsSummen[1].Einsparungen);
            Assert.Equal(-5m, bund.BedeckungsSummen[1].Netto);
            // Entering 203 in Betrag1 of the first coverage row balances that year's control sum
            // to 0, whereas 200 leaves -3 and CheckConsistency reports the mismatch.
            Frage<DecimalQuestion>(bund.Bedeckungen[0], "Betrag1").Answer = 203m;
            Assert.Equal(0m, bund.BedeckungsKontrollsummen[0].Summe);
            Assert.DoesNotContain("Kontrollsummen", bund.CheckConsistency());

            Frage<DecimalQuestion>(bund.Bedeckungen[0], "Betrag1").Answer = 200m;
            Assert.Equal(-3m, bund.BedeckungsKontrollsummen[0].Summe);
            Assert.Contains("stimmen nicht mit den Kontrollsummen überein", bund.CheckConsistency());
        }

        [Fact]
        public void SwitchingTheProjectFromEuToNonEuAndBackRemovesAndRestoresTheEuYearsOfTheFederalCoverage()
        {
            var vorhabensart = Frage<TextQuestion>(model.ProfilDesVorhabens, "Vorhabensart");
            var bund = model.BedeckungErlaeuterungen.BedeckungBund;
            // Switching to EU and then to a non-EU project type removes the columns Betrag6 and
            // Betrag7 from the first coverage row.
            vorhabensart.Answer = "EU-Richtlinie";
            vorhabensart.Answer = "Vorhaben gemäß § 58 Abs. 2 BHG 2013";

            Assert.DoesNotContain(bund.Bedeckungen[0].Children, item => item.ID == "Betrag6" || item.ID == "Betrag7");
            // Switching back to EU restores them, and after UpdateCalculations the amount in
            // Betrag7 shows up in control sum 6.
            vorhabensart.Answer = "EU-Richtlinie";
            Frage<DecimalQuestion>(bund.Bedeckungen[0], "Betrag7").Answer = 5m;
            model.BedeckungErlaeuterungen.UpdateCalculations();
            Assert.Equal(5m, bund.BedeckungsKontrollsummen[6].Summe);
        }

        [Fact]
        public void AnAegActivatedForALaterYearTicksOnlyThatYearInTheMatrix()
        {
            Waehle(3, false);
            // Activating "Per" for 2021 must tick column Aeg1 only in row 1, the 2021 row, and not
            // in 2020 or in the year-independent matrix.
            projekt.AegMatrix.ActivateAegYear("Per", 2021);

            Assert.Equal(true, projekt.AegMatrix.AegYearMatrix.Rows[1]["Aeg1"]);
            Assert.NotEqual(true, projekt.AegMatrix.AegYearMatrix.Rows[0]["Aeg1"]);
            Assert.NotEqual(true, projekt.AegMatrix.AegMatrixJahresunabhaengig.Rows[0]["Aeg1"]);
        }

        [Fact]
        public void ChoosingAnAegTellsTheViewsOfTheSelectionListThatItsBoxIsChecked()
        {
            var geaendert = new List<string>();
            // Records every PropertyChanged name raised by the selection list; the assertion keeps
            // only the names ending in IsChecked, in the order raised.
            projekt.AegAuswahlListe.PropertyChanged += (sender, e) => geaendert.Add(e.PropertyName);
            Waehle(3, false, "Personalaufwand", "Werkleistungen");

            Assert.True(projekt.AegAuswahlListe.WerkleistungenIsChecked);
            Assert.Equal(new[] { "PersonalaufwandIsChecked", "WerkleistungenIsChecked" }, geaendert.Where(name => name.EndsWith("IsChecked")));
        }

        [Fact]
        public void ANewBudgetYearKeepsTheNationalShareOfTheEuFrameworkIncrease()
        {
            // The project is made an EU project before the EU budget year is filled.
            Frage<TextQuestion>(model.ProfilDesVorhabens, "Vorhabensart").Answer = "EU-Richtlinie";
            var eu = model.EUBudget.EUHaushalt.Jahre[0];
            eu.BedeckungErhoehung = 1000m;
            eu.BedeckungFinanzrahmen = 400m;
            // A base-data change with Laufendes_Finanzjahr 2021 moves the budget year. The
            // Austrian budget must then start at 2021, and its first year's share of the framework
            // increase is expected to be 30.
            var payload = new BaseDataChangedEventPayload();
            payload.BaseDataAnswers.Add("Laufendes_Finanzjahr", new BaseDataAnswer { Text = "2021" });
            model.HandleBaseDataChanged(payload);

            Assert.Equal(2021, model.EUBudget.HaushaltOesterreich.Jahre[0].Jahr);
            Assert.Equal(30m, model.EUBudget.HaushaltOesterreich.Jahre[0].BeitragFinanzrahmenerhoehung);
        }

        [Fact]
        public void CumulativeInvestmentBoughtInJanuaryIsWrittenOffWithinItsUsefulLifeAndALeapDayMovesIntoTheFiscalYear()
        {
            // The cumulative classes are built on their own with a budget year and filled through
            // their DataTables by column index.
            var investitionen = new Kumuliert.Investitionen(2021);
            var zeile = investitionen.InvestitionenDataTable.NewRow();
            // Column 3 holds the useful years, 4 the purchase date and 5 the amount. 1200 over 3
            // years gives 400 per year for 2021 to 2023 and nothing in 2024, so a January purchase
            // counts a full first year.
            zeile[3] = 3;
            zeile[4] = new DateTime(2021, 1, 15);
            zeile[5] = 1200m;
            investitionen.InvestitionenDataTable.Rows.Add(zeile);

            Assert.Equal(new[] { 400m, 400m, 400m, 0m }, new[] { 2021, 2022, 2023, 2024 }.Select(jahr => investitionen.GetAfa(jahr)));
            // A date before the budget year, 29 February 2020, is read back as 28 February 2021,
            // since 2021 has no 29 February.
            zeile[4] = new DateTime(2020, 2, 29);
            Assert.Equal(new DateTime(2021, 2, 28), zeile[4]);
        }

        [Fact]
        public void CumulativeOtherExpensesAndRevenuesCountANewRowAndDropAClearedAmount()
        {
            var aufwendungen = new Kumuliert.WeitereAufwendungen(2020);
            var ertraege = new Kumuliert.WeitereErtraege(2020);
            foreach (var tabelle in new[] { aufwendungen.WeitereAufwendungenDataTable, ertraege.WeitereErtraegeDataTable })
            {
                var zeile = tabelle.NewRow();
                // Column 2 is the amount: adding the row raises each sum to 300, and setting the
                // cell to DBNull brings it back to 0.
                zeile[2] = 300m;
                tabelle.Rows.Add(zeile);
            }

            Assert.Equal(300m, aufwendungen.SummeWeitereAufwendungen);
            Assert.Equal(300m, ertraege.SummeWeitereErtraege);
            aufwendungen.WeitereAufwendungenDataTable.Rows[0][2] = DBNull.Value;
            ertraege.WeitereErtraegeDataTable.Rows[0][2] = DBNull.Value;
            Assert.Equal(0m, aufwendungen.SummeWeitereAufwendungen);
            Assert.Equal(0m, ertraege.SummeWeitereErtraege);
        }

        [Fact]
        public void CumulativePersonnelRowWithAGradeOutsideTheValueListIsLeftOutOfTheSums()
        {
            var personalaufwand = new Kumuliert.Personalaufwand(2020);
            var zeile = personalaufwand.PersonalaufwandDataTable.NewRow();
            // The grade is not in the value list, and the amount in column 4 is set after the row
            // is added. Even after a budget-year change, the row adds nothing to the sum.
            zeile[0] = "Sondervertrag";
            personalaufwand.PersonalaufwandDataTable.Rows.Add(zeile);
            zeile[4] = 2m;
            personalaufwand.UpdateLaufendesFinanzjahr(2021);

            Assert.Equal(0m, personalaufwand.SummePersonalaufwand);
        }

        /// <summary>
        /// Sets the duration as text and the representative-year flag, then ticks each named AEG
        /// through its YesNo question with ID "Aeg" plus the name. First throws if no such question
        /// exists.
        /// </summary>
        private void Waehle(int dauer, bool repraesentativesJahr, params string[] aegs)
        {
            projekt.AuswirkungsdauerFrage.Answer = dauer.ToString();
            projekt.RepraesentativesJahrFrage.Answer = repraesentativesJahr;
            foreach (var aeg in aegs)
            {
                ((YesNoQuestion)projekt.AegAuswahlListe.Children.First(item => item.ID == "Aeg" + aeg)).Answer = true;
            }
        }

        /// <summary>
        /// Finds a child by ID and casts it through object so that T can be any question type. A
        /// missing ID throws from First, and a wrong type throws InvalidCastException.
        /// </summary>
        private static T Frage<T>(ParentElement element, string id)
        {
            return (T)(object)element.Children.First(item => item.ID == id);
        }

        /// <summary>
        /// Fills the units and the price per unit of an AEG item; the tests' expected values treat
        /// the item's amount as their product.
        /// </summary>
        private static void Menge(AegItemBase aegItem, int einheiten, decimal betragProEinheit)
        {
            Frage<PositiveIntegerQuestion>(aegItem, "Einheiten").Answer = einheiten;
            Frage<DecimalQuestion>(aegItem, "Betrag_Pro_Einheit").Answer = betragProEinheit;
        }

        /// <summary>
        /// Writes each value into rows 1 onward, in both column 1 and column 2, and leaves row 0,
        /// which holds the representative year.
        /// </summary>
        private static void Verteile(DataTable tabelle, params decimal[] jahre)
        {
            for (int i = 0; i < jahre.Length; i++)
            {
                tabelle.Rows[i + 1][1] = jahre[i];
                tabelle.Rows[i + 1][2] = jahre[i];
            }
        }
    }
}
