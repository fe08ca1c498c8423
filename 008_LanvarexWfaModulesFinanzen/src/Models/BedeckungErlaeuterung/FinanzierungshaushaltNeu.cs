/*
 * Builds the yearly cash-flow tables for the coverage explanation from data already held in
 * FinanzenModel. FinanzierungshaushaltNeu keeps 31 consecutive years for one Koerperschaft. Its
 * UpdateCalculations copies the rounded project figures into those years and adds the rounded
 * ongoing-effect figures for the same body. The type of undertaking then decides whether years
 * after the fifth stay enabled. NettofinanzierungGesamtKumuliert works out net financing needs for
 * Bund, Länder, Gemeinden and Sozialversicherungsträger from AegsKumuliert, either by projecting
 * one representative year or year by year. Both read FinanzenModel on every recalculation, so the
 * source models must be filled first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using ConstantValues = Lanvarex.Wfa.WfaModuleBase.Util.ConstantValues;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// Aggregated financing table for one Koerperschaft; the same instance is refilled by
    /// UpdateCalculations rather than rebuilt.
    /// </summary>
    public class FinanzierungshaushaltNeu : ParentElement
    {
        /// <summary>
        /// Backing field for FinanzierungshaushalteHaveDefaultValues; it is only ever derived from
        /// the source tables at the end of UpdateCalculations.
        /// </summary>
        private bool finanzierungshaushalteHaveDefaultValues;
        /// <summary>
        /// Compared literally with "Bund" to pick the labels. It also selects which source table
        /// UpdateCalculations matches, so it must equal the Koerperschaft of exactly one project
        /// table and one ongoing-effects table.
        /// </summary>
        public string Koerperschaft;
        protected int laufendesFinanzjahr;

        private FinanzenModel FinanzenModel { get; set; }
        public override string Name
        {
            get
            {
                return (Koerperschaft == "Bund") ? "Finanzierungshaushalt" : "Budgetäre Auswirkungen";
            }
        }

        /// <summary>
        /// Auszahlungen all years
        /// </summary>
        public decimal AuszahlungenGesamt
        {
            get
            {
                // Only enabled years count, so values left in years that UpdateCalculations
                // disabled are excluded from this total.
                return Jahre.Where(jahr=>jahr.IsEnabled).Sum(item => item.Auszahlungen);
            }
        }

        /// <summary>
        /// Einzahlungen all years
        /// </summary>
        public decimal EinzahlungenGesamt
        {
            get
            {
                return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Einzahlungen);
            }
        }
        
        /// <summary>
        /// Nettofinanzierungsbedarf all years
        /// </summary>
        public decimal NettofinanzierungsbedarfGesamt
        {
            get
            {
                return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Nettofinanzierungsbedarf);
            }
        }

        /// <summary>
        /// Set by UpdateCalculations from the Vorhabensart; when false, every year after the fifth
        /// is disabled.
        /// </summary>
        public bool CalculateLaterYears { get; set; }
        public string Erhoehungsbezeichnung
        {
            get
            {
                return (Koerperschaft == "Bund") ? "Einzahlungen" : "Einnahmen";
            }
        }
        public bool FinanzierungshaushaltHasAuszahlungen
        {
            get
            {
                // Unlike AuszahlungenGesamt this sums all 31 years, enabled or not. A mix of
                // positive and negative years can net to zero or less and report false.
                return (Jahre.Sum(item => item.Auszahlungen) > 0);
            }
        }

        public bool FinanzierungshaushalteHaveDefaultValues
        {
            get
            {
                return finanzierungshaushalteHaveDefaultValues;
            }
            set
            {
                if (finanzierungshaushalteHaveDefaultValues != value)
                {
                    finanzierungshaushalteHaveDefaultValues = value;
                    // Raised only on an actual change, which avoids redundant notifications when
                    // UpdateCalculations assigns the same result again.
                    RaisePropertyChanged(() => FinanzierungshaushalteHaveDefaultValues);
                }
            }
        }
        /// <summary>
        /// Index i holds year LaufendesFinanzjahr + i. UpdateCalculations assumes at least 31
        /// entries and looks years up by Number.
        /// </summary>
        public List<FinanzierungshaushaltJahr> Jahre { get; set; }

        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }

            set
            {
                // The field starts at 0, so the constructor raises a change notification unless
                // the given year is 0.
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        public string Nettobezeichnung
        {
            get
            {
                return (Koerperschaft == "Bund") ? "Nettofinanzierung" : "Netto";
            }
        }

        public string Verringerungsbezeichnung
        {
            get
            {
                return (Koerperschaft == "Bund") ? "Auszahlungen" : "Ausgaben";
            }
        }

        public FinanzierungshaushaltNeu(string koerperschaft, FinanzenModel finanzenModel, int laufendesFinanzjahr)
        {
            ID = "Finanzierungshaushalt";
            // Uses the constructor argument because Koerperschaft is not assigned yet; the result
            // matches what Name returns once it is.
            UserFriendlyName = (koerperschaft == "Bund") ? "Finanzierungshaushalt" : "Budgetäre Auswirkungen";

            FinanzenModel = finanzenModel;

            Jahre = new List<FinanzierungshaushaltJahr>();
            // Builds 31 entries (offsets 0 to 30): with a start year of 100, index 0 is year 100
            // and index 30 is year 130.
            for (int i = 0; i <= 30; i++) { Jahre.Add(new FinanzierungshaushaltJahr(laufendesFinanzjahr + i)); }
            
            Koerperschaft = koerperschaft;
            LaufendesFinanzjahr = laufendesFinanzjahr;

            // The only child is a free-text explanation field limited to 50000 characters.
            this.Children.Add(new ErlaeuterungTextQuestion() { Query = Resources.Erlaeuterung, ID = "FinanzierungshaushaltErlaeuterung", MaxLength = 50000, Rows = 8});
        }

        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // The default-values flag is derived from other tables, so its changes are kept from
            // being reported as model changes. Every other property falls through to the base
            // rule.
            if (propertyName == GetPropertyName(() => FinanzierungshaushalteHaveDefaultValues))
            {
                return false;
            }

            return base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Returns true when any year, enabled or not, has nonzero payments in or out. Any
        /// exception is printed and swallowed; one thrown before the result is computed makes the
        /// method return false.
        /// </summary>
        public bool UpdateCalculations()
        {
            bool res = false;

            try
            {
                LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name);
                
                // Single throws if no table, or more than one, has this Koerperschaft; the catch
                // below then turns that into a false result.
                Finanzierungshaushalt projekt = FinanzenModel.BedeckungErlaeuterungen.FinanzierungshaushalteProjekt.Single(eh => eh.Koerperschaft == Koerperschaft);
                Finanzierungshaushalt laufendeAuswirkungen = FinanzenModel.BedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen.Single(eh => eh.Koerperschaft == Koerperschaft);

                // Every year is cleared first so figures from an earlier run cannot survive. The
                // first five years are then always enabled, even if no source has data for them.
                for (int i = 0; i <= 30; i++)
                {
                    Jahre[i].Auszahlungen = 0;
                    Jahre[i].Einzahlungen = 0;
                    Jahre[i].Nettofinanzierungsbedarf = 0;
                    Jahre[i].IsEnabled = false;
                }
                Jahre.Take(5).ToList().ForEach(jahr => jahr.IsEnabled = true);

                if (FinanzenModel.Projekt.IsEnabled)
                {
                    // Project values are assigned with "=" and must come before the ongoing
                    // effects, which add with "+=". Reversing the two loops would overwrite the
                    // ongoing effects. Each enabled source year is matched to the entry with the
                    // same Number, and Single throws if none exists.
                    foreach (FinanzierungshaushaltJahr projektJahr in projekt.Jahre.Where(j => j.IsEnabled))
                    {
                        FinanzierungshaushaltJahr fhJahr = Jahre.Single(item => item.Number == projektJahr.Number);
                        // Each source value is rounded on its own before it is combined, so the
                        // total for a year is a sum of rounded parts.
                        fhJahr.Auszahlungen = BedeckungErlaeuterungen.GetRoundedValue(projektJahr.Auszahlungen, 0);
                        fhJahr.Einzahlungen = BedeckungErlaeuterungen.GetRoundedValue(projektJahr.Einzahlungen, 0);
                        fhJahr.IsEnabled = true;
                        fhJahr.Nettofinanzierungsbedarf = BedeckungErlaeuterungen.GetRoundedValue(projektJahr.Nettofinanzierungsbedarf, 0);
                    }
                }

                if (FinanzenModel.LaufendeAuswirkungen.IsEnabled)
                {
                    foreach (FinanzierungshaushaltJahr laufendeAuswirkungenJahr in laufendeAuswirkungen.Jahre.Where(j => j.IsEnabled))
                    {
                        var fhJahr = Jahre.Single(item => item.Number == laufendeAuswirkungenJahr.Number);
                        // Adds onto the project value for the same year. For example, project
                        // Auszahlungen of 10 plus ongoing Auszahlungen of 4 gives 14.
                        fhJahr.Auszahlungen += BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.Auszahlungen, 0);
                        fhJahr.Einzahlungen += BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.Einzahlungen, 0);
                        fhJahr.IsEnabled = true;
                        fhJahr.Nettofinanzierungsbedarf += BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.Nettofinanzierungsbedarf, 0);
                    }
                }

                // Only these four exact strings allow years beyond the fifth; any other value,
                // including an unmatched spelling, limits the table to five years.
                switch (FinanzenModel.ProfilDesVorhabens.Vorhabensart)
                {
                    case "sonstige rechtsetzende Maßnahme grundsätzlicher Art gemäß § 16 Abs. 2 BHG 2013":
                    case "Vorhaben gemäß § 58 Abs. 2 BHG 2013":
                    case "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner":
                    case "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner":
                        this.CalculateLaterYears = true;
                        break;
                    default:
                        this.CalculateLaterYears = false;
                        break;
                }

                if (!CalculateLaterYears)
                {
                    // Only disables the later years; their values stay in place. The result below
                    // and FinanzierungshaushaltHasAuszahlungen still see them.
                    Jahre.Skip(5).ToList().ForEach(jahr => jahr.IsEnabled = false);
                }

                res = Jahre.Any(jahr => jahr.Auszahlungen != 0 || jahr.Einzahlungen != 0);
                // A source that is switched off counts as holding default values, so the flag is
                // false only when an enabled source reports non-default data.
                FinanzierungshaushalteHaveDefaultValues = (FinanzenModel.Projekt.IsEnabled ? projekt.FinanzierungshaushalteHaveDefaultValues : true) && (FinanzenModel.LaufendeAuswirkungen.IsEnabled ? laufendeAuswirkungen.FinanzierungshaushalteHaveDefaultValues : true);
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }
            return res;
        }

        /// <summary>
        /// Shifts the years while keeping them consecutive. With 100 as the new year, index 0
        /// becomes 100 and index 3 becomes 103.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            LaufendesFinanzjahr = neuesFinanzjahr;
            for (int i = 0; i < Jahre.Count; i++)
            {
                Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
        }
    }

    /// <summary>
    /// Variant of the net-financing table whose figures come from the cumulated AEG data.
    /// </summary>
    public class NettofinanzierungGesamtKumuliert : NettofinanzierungGesamt
    {
        public NettofinanzierungGesamtKumuliert(int laufendesFinanzjahr, FinanzenModel finanzenModel): base(laufendesFinanzjahr, finanzenModel)
        {
            
        }

        public override void UpdateCalculations()
        {
            // Counts the written target slots in the year-by-year branch. Enabled source years are
            // packed without gaps: if only source years 1 and 3 are enabled, they fill Jahre[0]
            // and Jahre[1].
            int jahrCounter = 0;
            Jahre.ForEach(jahr => jahr.IsEnabled = false);

            // EU projects span 7 years, all others 5. Jahre needs at least 7 entries. Every year
            // is reset to zero, and only these first years are enabled.
            int projektdauerMax = 5;
            if (this.FinanzenModel.ProfilDesVorhabens.IsEUVorhaben) {
                projektdauerMax = 7;
            }
            for (var j = 0; j < Jahre.Count; j++)
            {
                Jahre[j].IsEnabled = j < projektdauerMax;
                Jahre[j].NettofinanzierungsbedarfBund = 0;
                Jahre[j].NettofinanzierungsbedarfGemeinden = 0;
                Jahre[j].NettofinanzierungsbedarfLaender = 0;
                Jahre[j].NettofinanzierungsbedarfSozialversicherungstraeger = 0;
                Jahre[j].NettofinanzierungsbedarfGesamt = 0;
            }

            AegsKumuliert aeg = FinanzenModel.AegsKumuliert;

            if (aeg.RepraesentativesJahr == YesNoUndefined.Yes)
            {
				decimal ertragBund = 0, ertragGemeinden = 0, ertragLaender = 0, ertragSozialversicherung = 0;
                decimal aufwandBundPersonal = 0, aufwandBundSonstige = 0;
                decimal aufwandLaenderPersonal = 0, aufwandLaenderSonstige = 0;
                decimal aufwandGemeindenPersonal = 0, aufwandGemeindenSonstige = 0;
                decimal aufwandSozialversicherungstraegerPersonal = 0, aufwandSozialversicherungstraegerSonstige = 0;
                // The representative-year branch reads only the first AEG year and reuses its sums
                // for every projected year. Personnel costs here include the Pbbsa sum, and
                // investments are not part of this branch.
                aufwandBundPersonal = aeg.Jahre.First().Personalaufwand.GetSummePersonalaufwand("Bund") + aeg.Jahre.First().Personalaufwand.GetSummePbbsa("Bund");
                aufwandLaenderPersonal = aeg.Jahre.First().Personalaufwand.GetSummePersonalaufwand("Länder") + aeg.Jahre.First().Personalaufwand.GetSummePbbsa("Länder");
                aufwandGemeindenPersonal = aeg.Jahre.First().Personalaufwand.GetSummePersonalaufwand("Gemeinden") + aeg.Jahre.First().Personalaufwand.GetSummePbbsa("Gemeinden");
                aufwandSozialversicherungstraegerPersonal = aeg.Jahre.First().Personalaufwand.GetSummePersonalaufwand("Sozialversicherungsträger") + aeg.Jahre.First().Personalaufwand.GetSummePbbsa("Sozialversicherungsträger");
                aufwandBundSonstige = aeg.Jahre.First().WeitereAufwendungen.GetSummeAufwendungen("Bund");
                aufwandLaenderSonstige = aeg.Jahre.First().WeitereAufwendungen.GetSummeAufwendungen("Länder");
                aufwandGemeindenSonstige = aeg.Jahre.First().WeitereAufwendungen.GetSummeAufwendungen("Gemeinden");
                aufwandSozialversicherungstraegerSonstige = aeg.Jahre.First().WeitereAufwendungen.GetSummeAufwendungen("Sozialversicherungsträger");
                ertragBund = aeg.Jahre.First().WeitereErtraege.GetSummeErtraege("Bund");
                ertragLaender = aeg.Jahre.First().WeitereErtraege.GetSummeErtraege("Länder");
                ertragGemeinden = aeg.Jahre.First().WeitereErtraege.GetSummeErtraege("Gemeinden");
                ertragSozialversicherung = aeg.Jahre.First().WeitereErtraege.GetSummeErtraege("Sozialversicherungsträger");
                
                // Projects at most projektdauerMax years, fewer if the AEG duration is shorter.
                // Each projected year takes its enabled state from the first AEG year.
                for (var j = 0; j < Math.Min(aeg.Dauer, projektdauerMax); j++)
                {
                    Jahre[j].IsEnabled = aeg.Jahre.First().IsEnabled;
                    // The factor index simplifies to Valorisierungsbasisjahr + j, whatever the
                    // current year. Only personnel costs are scaled. For example, income 100,
                    // other costs 30, personnel 50 and factor 1.02 give 100 - (30 + 51) = 19
                    // before rounding.
                    Jahre[j].NettofinanzierungsbedarfBund = BedeckungErlaeuterungen.GetRoundedValue((ertragBund - (aufwandBundSonstige + aufwandBundPersonal * Wertebereichslisten.GetValorisierungsfaktor(this.LaufendesFinanzjahr + j - (this.LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)))), 0);
                    Jahre[j].NettofinanzierungsbedarfGemeinden = BedeckungErlaeuterungen.GetRoundedValue((ertragGemeinden - (aufwandGemeindenSonstige + aufwandGemeindenPersonal * Wertebereichslisten.GetValorisierungsfaktor(this.LaufendesFinanzjahr + j - (this.LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)))), 0);
                    Jahre[j].NettofinanzierungsbedarfLaender = BedeckungErlaeuterungen.GetRoundedValue((ertragLaender - (aufwandLaenderSonstige + aufwandLaenderPersonal * Wertebereichslisten.GetValorisierungsfaktor(this.LaufendesFinanzjahr + j - (this.LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)))), 0);
                    Jahre[j].NettofinanzierungsbedarfSozialversicherungstraeger = BedeckungErlaeuterungen.GetRoundedValue((ertragSozialversicherung - (aufwandSozialversicherungstraegerSonstige + aufwandSozialversicherungstraegerPersonal * Wertebereichslisten.GetValorisierungsfaktor(this.LaufendesFinanzjahr + j - (this.LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)))), 0);

                    // The total is summed from the four already-rounded body values, so it needs
                    // no further rounding.
                    Jahre[j].NettofinanzierungsbedarfGesamt = Jahre[j].NettofinanzierungsbedarfBund + Jahre[j].NettofinanzierungsbedarfGemeinden + Jahre[j].NettofinanzierungsbedarfLaender + Jahre[j].NettofinanzierungsbedarfSozialversicherungstraeger;
				}
            }
            else
            { 
                foreach (var jahr in aeg.Jahre.Where(jahr => jahr.IsEnabled))
                {
					decimal aufwandBund = 0, ertragBund = 0, ertragGemeinden = 0, ertragLaender = 0, ertragSozialversicherung = 0;
                    decimal aufwandBundPersonal = 0;
					decimal aufwandLaender = 0, aufwandLaenderPersonal = 0;
					decimal aufwandGemeinden = 0, aufwandGemeindenPersonal = 0;
					decimal aufwandSozialversicherungstraeger = 0, aufwandSozialversicherungstraegerPersonal = 0;
                    
                    // In this branch each enabled AEG year yields one target year. Costs per body
                    // are personnel (including Pbbsa), plus acquisition costs of investments, plus
                    // further expenses.
                    aufwandBundPersonal = jahr.Personalaufwand.GetSummePersonalaufwand("Bund") + jahr.Personalaufwand.GetSummePbbsa("Bund");
					aufwandLaenderPersonal = jahr.Personalaufwand.GetSummePersonalaufwand("Länder") + jahr.Personalaufwand.GetSummePbbsa("Länder");
					aufwandGemeindenPersonal = jahr.Personalaufwand.GetSummePersonalaufwand("Gemeinden") + jahr.Personalaufwand.GetSummePbbsa("Gemeinden");
					aufwandSozialversicherungstraegerPersonal = jahr.Personalaufwand.GetSummePersonalaufwand("Sozialversicherungsträger") + jahr.Personalaufwand.GetSummePbbsa("Sozialversicherungsträger");

                    aufwandBund = aufwandBundPersonal + jahr.Investitionen.GetSummeAnschaffungskosten("Bund");
					aufwandLaender = aufwandLaenderPersonal + jahr.Investitionen.GetSummeAnschaffungskosten("Länder");
					aufwandGemeinden = aufwandGemeindenPersonal + jahr.Investitionen.GetSummeAnschaffungskosten("Gemeinden");
					aufwandSozialversicherungstraeger = aufwandSozialversicherungstraegerPersonal + jahr.Investitionen.GetSummeAnschaffungskosten("Sozialversicherungsträger");

                    aufwandBund += jahr.WeitereAufwendungen.GetSummeAufwendungen("Bund");
					aufwandLaender += jahr.WeitereAufwendungen.GetSummeAufwendungen("Länder");
					aufwandGemeinden += jahr.WeitereAufwendungen.GetSummeAufwendungen("Gemeinden");
					aufwandSozialversicherungstraeger += jahr.WeitereAufwendungen.GetSummeAufwendungen("Sozialversicherungsträger");

                    ertragBund = jahr.WeitereErtraege.GetSummeErtraege("Bund");
                    ertragLaender = jahr.WeitereErtraege.GetSummeErtraege("Länder");
                    ertragGemeinden = jahr.WeitereErtraege.GetSummeErtraege("Gemeinden");
                    ertragSozialversicherung = jahr.WeitereErtraege.GetSummeErtraege("Sozialversicherungsträger");

                    // Always true here because only enabled source years reach the loop. Slots
                    // past projektdauerMax are enabled this way if more source years are enabled.
                    Jahre[jahrCounter].IsEnabled = jahr.IsEnabled;
                    // Net need is income minus costs. For example, income 20 and costs 50 give
                    // -30, so a cost surplus shows as a negative value.
                    Jahre[jahrCounter].NettofinanzierungsbedarfBund = BedeckungErlaeuterungen.GetRoundedValue((ertragBund - aufwandBund), 0);
                    Jahre[jahrCounter].NettofinanzierungsbedarfGemeinden = BedeckungErlaeuterungen.GetRoundedValue((ertragGemeinden - aufwandGemeinden), 0);
                    Jahre[jahrCounter].NettofinanzierungsbedarfLaender = BedeckungErlaeuterungen.GetRoundedValue((ertragLaender - aufwandLaender), 0);
                    Jahre[jahrCounter].NettofinanzierungsbedarfSozialversicherungstraeger =BedeckungErlaeuterungen.GetRoundedValue((ertragSozialversicherung - aufwandSozialversicherungstraeger), 0);

                    Jahre[jahrCounter].NettofinanzierungsbedarfGesamt = Jahre[jahrCounter].NettofinanzierungsbedarfBund + Jahre[jahrCounter].NettofinanzierungsbedarfGemeinden + Jahre[jahrCounter].NettofinanzierungsbedarfLaender + Jahre[jahrCounter].NettofinanzierungsbedarfSozialversicherungstraeger;
                    jahrCounter++;
                }
            }
            // All years were zeroed at the start, so a flag is true only when this run wrote a
            // nonzero value for that body into some year, enabled or not.
            NettofinanzierungsbedarfBundExist = Jahre.Any(jahr => jahr.NettofinanzierungsbedarfBund != 0);
            NettofinanzierungsbedarfGemeindenExist = Jahre.Any(jahr => jahr.NettofinanzierungsbedarfGemeinden != 0);
            NettofinanzierungsbedarfLaenderExist = Jahre.Any(jahr => jahr.NettofinanzierungsbedarfLaender != 0);
            NettofinanzierungsbedarfSozialversicherungstraegerExist = Jahre.Any(jahr => jahr.NettofinanzierungsbedarfSozialversicherungstraeger != 0);
            // Number of bodies with any nonzero net need, from 0 to 4.
            NettofinanzierungsbedarfCounter = new List<bool>() {NettofinanzierungsbedarfBundExist, NettofinanzierungsbedarfGemeindenExist, NettofinanzierungsbedarfLaenderExist, NettofinanzierungsbedarfSozialversicherungstraegerExist}.Count(item=> item);
        }
    }
}
