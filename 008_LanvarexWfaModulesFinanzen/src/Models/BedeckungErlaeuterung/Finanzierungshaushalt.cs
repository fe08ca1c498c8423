/*
 * Builds and refreshes a per-year cash view of either the project or its ongoing effects for one
 * public body, held in Jahre, a list of 31 consecutive years starting at the current financial
 * year. UpdateCalculations picks the project or ongoing-effects source by the constructor flag,
 * resets every year, then fills in-payments, out-payments and their net for each year up to the
 * source's duration. It either sums category totals per year or, for a representative year,
 * repeats one year's figures or reads rows from a prepared overall-calculation table. It returns
 * whether any amount was nonzero and records whether every category reported default values. The
 * body name decides the labels used for inflows, outflows and net.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using ConstantValues = Lanvarex.Wfa.WfaModuleBase.Util.ConstantValues;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class Finanzierungshaushalt : ParentElement
    {
        /// <summary>
        /// Compared with "Bund" to choose labels, with four body names to choose a calculation
        /// table, and passed to each category to filter its amounts.
        /// </summary>
        public string Koerperschaft;
        /// <summary>
        /// Backing field of LaufendesFinanzjahr; several calculations read it directly and get the
        /// same value as the property.
        /// </summary>
        protected int laufendesFinanzjahr;

        private bool finanzierungshaushalteHaveDefaultValues;
        /// <summary>
        /// Fixed by the constructor; decides whether UpdateCalculations reads the project or the
        /// ongoing effects.
        /// </summary>
        private bool IsInProject;
        /// <summary>
        /// The parameter laufendesFinanzjahr shadows the field, so the field is set only through
        /// the property assignment further down.
        /// </summary>
        public Finanzierungshaushalt(string koerperschaft, FinanzenModel finanzenModel, int laufendesFinanzjahr, bool isInProject)
        {
            // The ID suffix separates the project instance from the ongoing-effects instance, so
            // both can live in the same model.
            ID = "Finanzierungshaushalt" + (isInProject ? "Projekt" : "LaufendeAuswirkungen");
            UserFriendlyName = (koerperschaft == "Bund" ? "Finanzierungshaushalt" : "Budgetäre Auswirkungen") + (isInProject ? " - Projekt" : " - LaufendeAuswirkungen");

            Auswirkungsart = isInProject ? "Projekt" : "Laufende Auswirkungen";

            FinanzenModel = finanzenModel;
            IsInProject = isInProject;
            Jahre = new List<FinanzierungshaushaltJahr>();

            // Creates 31 entries, offsets 0 to 30, so Jahre[i] always stands for the current
            // financial year plus i.
            for (var j = 0; j <= 30; j++)
            {
                Jahre.Add(new FinanzierungshaushaltJahr(laufendesFinanzjahr + j));
            }

            Koerperschaft = koerperschaft;
            // Starts from the field's default of 0, so this assignment raises a change
            // notification unless the year passed in is 0.
            LaufendesFinanzjahr = laufendesFinanzjahr;

            // The only child element is a free-text explanation of up to 50000 characters, shown
            // in 8 rows.
            Children.Add(
                new ErlaeuterungTextQuestion
                {
                    ID = "FinanzierungshaushaltErlaeuterung",
                    MaxLength = 50000,
                    Query = Resources.Erlaeuterung,
                    Rows = 8
                });
        }

        public override string Name
        {
            // "Bund" gets the financial-budget title and every other body the budgetary-effects
            // title, followed by the kind of effect.
            get { return (Koerperschaft == "Bund" ? "Finanzierungshaushalt - " : "Budgetäre Auswirkungen - ") + Auswirkungsart; }
        }

        public string Auswirkungsart { get; set; }

        /// <summary>
        /// Label for inflows: "Einzahlungen" for "Bund", "Einnahmen" for any other body.
        /// </summary>
        public string Erhoehungsbezeichnung
        {
            get { return Koerperschaft == "Bund" ? "Einzahlungen" : "Einnahmen"; }
        }

        private FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Sums the signed out-payments of all 31 years, so positive and negative years can cancel:
        /// +100 and -100 give false.
        /// </summary>
        public bool FinanzierungshaushaltHasAuszahlungen
        {
            get { return Jahre.Sum(item => item.Auszahlungen) > 0; }
        }

        /// <summary>
        /// Set at the end of each update in which the source is enabled; an update with the source
        /// disabled leaves the previous value.
        /// </summary>
        public bool FinanzierungshaushalteHaveDefaultValues
        {
            get { return finanzierungshaushalteHaveDefaultValues; }
            set
            {
                if (finanzierungshaushalteHaveDefaultValues != value)
                {
                    finanzierungshaushalteHaveDefaultValues = value;
                    RaisePropertyChanged(() => FinanzierungshaushalteHaveDefaultValues);
                }
            }
        }

        /// <summary>
        /// Indexed by offset from the current financial year; the update loops write Jahre[i] for i
        /// below the duration, so a duration above 31 would run past the list.
        /// </summary>
        public List<FinanzierungshaushaltJahr> Jahre { get; set; }

        public int LaufendesFinanzjahr
        {
            get { return laufendesFinanzjahr; }
            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        /// <summary>
        /// Label for the net line: "Nettofinanzierung" for "Bund", "Netto" otherwise.
        /// </summary>
        public string Nettobezeichnung
        {
            get { return Koerperschaft == "Bund" ? "Nettofinanzierung" : "Netto"; }
        }

        /// <summary>
        /// Label for outflows: "Auszahlungen" for "Bund", "Ausgaben" otherwise.
        /// </summary>
        public string Verringerungsbezeichnung
        {
            get { return Koerperschaft == "Bund" ? "Auszahlungen" : "Ausgaben"; }
        }

        /// <summary>
        /// Returns false for the default-values flag, so that flag, which is set during
        /// recalculation, raises no model-level change event; all other properties defer to the
        /// base rule.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            return
                propertyName != GetPropertyName(() => FinanzierungshaushalteHaveDefaultValues) &&
                base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Single entry point for recalculation. It returns true if any year received a nonzero
        /// amount, which callers can use to decide visibility.
        /// </summary>
        public bool UpdateCalculations()
        {
            return IsInProject ? UpdateProjekt() : UpdateLaufendeAuswirkungen();
        }

        /// <summary>
        /// Fills Jahre from the ongoing effects. With a representative year, one set of totals for
        /// the current year is repeated for every year of the duration. Otherwise each year gets
        /// its own totals for year current + i.
        /// </summary>
        private bool UpdateLaufendeAuswirkungen()
        {
            var laufendeAuswirkungen = FinanzenModel.LaufendeAuswirkungen;
            var visible = false;
            DoppelHaushaltsItem item;
            // Starts true and is only ever ANDed. Because && short-circuits, once it turns false
            // the remaining CheckFHHasDefaultValues calls are skipped.
            var haveDefaulftValues = true;
            decimal einzahlungen = 0;
            decimal personalaufwand = 0;
            decimal personalaufwandMitarbeiter = 0;
            decimal investitionen = 0;
            decimal auszahlungen = 0;
            decimal werkleistungen = 0;
            decimal transferzahlung = 0;

            #region aufgezinst

            // Clears all 31 years first, so years beyond the new duration lose any figures from an
            // earlier, longer run.
            foreach (var jahr in Jahre)
            {
                jahr.Auszahlungen = 0;
                jahr.Einzahlungen = 0;
                jahr.Nettofinanzierungsbedarf = 0;
                jahr.IsEnabled = false;
            }

            // The first five years stay enabled even when the source is off or the duration is
            // shorter than five.
            Jahre.Take(5).ToList().ForEach(jahr => jahr.IsEnabled = true);

            // When the ongoing effects are disabled, all years stay zero, false is returned and
            // the default-values flag is not touched.
            if (laufendeAuswirkungen.IsEnabled)
            {
                #region aufgezinst

                // Representative year: every category is evaluated once, for the current financial
                // year only, and the result is reused for each year of the duration.
                if (laufendeAuswirkungen.RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    if (laufendeAuswirkungen.EoVT.IsEnabled)
                    {
                        // Negative and positive in-payments are fetched separately and added, so
                        // the total is their signed sum.
                        einzahlungen += laufendeAuswirkungen.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr, Koerperschaft);
                        einzahlungen += laufendeAuswirkungen.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr, Koerperschaft);
                        haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.EoVT.CheckFHHasDefaultValues(Koerperschaft);
                    }

                    if (laufendeAuswirkungen.Investitionen.IsEnabled)
                    {
                        // Each investment contributes its increase amount to in-payments and its
                        // decrease amount to the investment outflow.
                        foreach (var eintrag in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                        {
                            item = eintrag.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr, Koerperschaft);
                            einzahlungen += item.ErhoehungsBetrag;
                            investitionen += item.VerringerungsBetrag;
                        }
                        haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Investitionen.CheckFHHasDefaultValues(Koerperschaft);
                    }

                    if (laufendeAuswirkungen.Sonstige.IsEnabled)
                    {
                        foreach (var eintrag in laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                        {
                            // For other expenses and income, the decrease amount goes to general
                            // out-payments, not to investments.
                            item = eintrag.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr, Koerperschaft);
                            einzahlungen += item.ErhoehungsBetrag;
                            auszahlungen += item.VerringerungsBetrag;
                        }
                        haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Sonstige.CheckFHHasDefaultValues(Koerperschaft);
                    }

                    if (laufendeAuswirkungen.Personalaufwand.IsEnabled)
                    {
                        // Only the first year of the personnel-cost data is read, and only if that
                        // year is enabled; the default-value check still runs when it is disabled.
                        var jahr = laufendeAuswirkungen.Personalaufwand.Jahre[0] as Jahr;
                        if (jahr.IsEnabled)
                        {
                            // Matches the exact runtime type, so instances of derived classes are
                            // not picked up. Only entries whose body equals this instance's body
                            // are added.
                            foreach (PersonalaufwandFallzahl eintrag in jahr.AegItems.Where(aegItem => aegItem.GetType() == typeof (PersonalaufwandFallzahl)))
                            {
                                if (eintrag.Koerperschaft == Koerperschaft)
                                {
                                    personalaufwand += eintrag.PersonalaufwendungenEH;
                                    personalaufwand += eintrag.PbbsaAufwendungenEH;
                                }
                            }
                            // Staff-based entries go into a separate sum because, unlike the other
                            // personnel entries, they are added later without the valorisation
                            // factor.
                            foreach (PersonalaufwandMitarbeiter eintrag in jahr.AegItems.Where(aegItem => aegItem.GetType() == typeof (PersonalaufwandMitarbeiter)))
                            {
                                if (eintrag.Koerperschaft == Koerperschaft)
                                {
                                    personalaufwandMitarbeiter += eintrag.PersonalaufwendungenEH;
                                    personalaufwandMitarbeiter += eintrag.PbbsaAufwendungenEH;
                                }
                            }
                            foreach (PersonalaufwandVbae eintrag in jahr.AegItems.Where(aegItem => aegItem.GetType() == typeof (PersonalaufwandVbae)))
                            {
                                if (eintrag.Koerperschaft == Koerperschaft)
                                {
                                    personalaufwand += eintrag.PersonalaufwendungenEH;
                                    personalaufwand += eintrag.PbbsaAufwendungenEH;
                                }
                            }
                        }

                        haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Personalaufwand.CheckFHHasDefaultValues(Koerperschaft);
                    }

                    // Operating material costs are added to the investment outflow variable, so
                    // they end up in Auszahlungen together with investments.
                    if (laufendeAuswirkungen.BetrieblicherSachaufwand.IsEnabled)
                    {
                        investitionen += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, Koerperschaft);
                        investitionen += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, Koerperschaft);
                        haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.BetrieblicherSachaufwand.CheckFHHasDefaultValues(Koerperschaft);
                    }

                    if (laufendeAuswirkungen.Werkleistungen.IsEnabled)
                    {
                        werkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, Koerperschaft);
                        werkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr, Koerperschaft);
                        haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Werkleistungen.CheckFHHasDefaultValues(Koerperschaft);
                    }

                    if (laufendeAuswirkungen.Transferaufwand.IsEnabled)
                    {
                        transferzahlung += laufendeAuswirkungen.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, Koerperschaft);
                        transferzahlung += laufendeAuswirkungen.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, Koerperschaft);
                        haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Transferaufwand.CheckFHHasDefaultValues(Koerperschaft);
                    }

                    // Visible as soon as any single total is nonzero, even if the totals cancel
                    // each other out in the net figure.
                    if (investitionen != 0 ||
                        personalaufwandMitarbeiter != 0 ||
                        personalaufwand != 0 ||
                        auszahlungen != 0 ||
                        transferzahlung != 0 ||
                        werkleistungen != 0 ||
                        einzahlungen != 0)
                    {
                        visible = true;
                    }

                    // Every year up to the duration gets the same base totals; only the factor on
                    // personnel costs varies with i.
                    for (var i = 0; i < laufendeAuswirkungen.Dauer; i++)
                    {
                        Jahre[i].IsEnabled = true;
                        // The factor argument reduces to Valorisierungsbasisjahr + i, so it
                        // depends only on the offset i and not on the current year. Only the
                        // case-count and full-time-equivalent personnel costs are scaled; the
                        // staff-based sum is added unscaled.
                        Jahre[i].Auszahlungen += investitionen + personalaufwandMitarbeiter +
                                                 personalaufwand*
                                                 Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + i -
                                                                                             (LaufendesFinanzjahr -
                                                                                              ConstantValues.Valorisierungsbasisjahr)) +
                                                 auszahlungen + transferzahlung + werkleistungen;
                        // Because every year was reset to zero, += here amounts to a plain
                        // assignment.
                        Jahre[i].Einzahlungen += einzahlungen;
                        // Net is in-payments minus out-payments, e.g. 300 - 500 gives -200.
                        Jahre[i].Nettofinanzierungsbedarf = Jahre[i].Einzahlungen - Jahre[i].Auszahlungen;
                    }
                }
                else
                {
                    // Per-year mode: each category is queried for year current + i, and personnel
                    // costs come from the category's own sums rather than from the item lists.
                    for (var i = 0; i < laufendeAuswirkungen.Dauer; i++)
                    {
                        // The totals are reset at the start of each year so that amounts do not
                        // carry over between years.
                        einzahlungen = 0;
                        auszahlungen = 0;
                        investitionen = 0;
                        personalaufwand = 0;
                        werkleistungen = 0;
                        transferzahlung = 0;

                        if (laufendeAuswirkungen.EoVT.IsEnabled)
                        {
                            einzahlungen += laufendeAuswirkungen.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + i, Koerperschaft);
                            einzahlungen += laufendeAuswirkungen.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + i, Koerperschaft);
                            // Default-value checks do not depend on the year, so the same category
                            // is checked again in every year; after the first false,
                            // short-circuiting skips the checks.
                            haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.EoVT.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (laufendeAuswirkungen.Investitionen.IsEnabled)
                        {
                            foreach (var eintrag in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                            {
                                item = eintrag.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + i, Koerperschaft);
                                einzahlungen += item.ErhoehungsBetrag;
                                investitionen += item.VerringerungsBetrag;
                            }
                            haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Investitionen.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (laufendeAuswirkungen.Sonstige.IsEnabled)
                        {
                            foreach (var eintrag in laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                            {
                                item = eintrag.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + i, Koerperschaft);
                                einzahlungen += item.ErhoehungsBetrag;
                                auszahlungen += item.VerringerungsBetrag;
                            }
                            haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Sonstige.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (laufendeAuswirkungen.Personalaufwand.IsEnabled)
                        {
                            personalaufwand += laufendeAuswirkungen.Personalaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            personalaufwand += laufendeAuswirkungen.Personalaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Personalaufwand.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (laufendeAuswirkungen.BetrieblicherSachaufwand.IsEnabled)
                        {
                            investitionen += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            investitionen += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.BetrieblicherSachaufwand.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (laufendeAuswirkungen.Werkleistungen.IsEnabled)
                        {
                            werkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            werkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Werkleistungen.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (laufendeAuswirkungen.Transferaufwand.IsEnabled)
                        {
                            transferzahlung += laufendeAuswirkungen.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            transferzahlung += laufendeAuswirkungen.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && laufendeAuswirkungen.Transferaufwand.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        // The visibility flag accumulates over all years, so one nonzero year
                        // makes the whole table visible.
                        if (investitionen != 0 ||
                            personalaufwand != 0 ||
                            auszahlungen != 0 ||
                            transferzahlung != 0 ||
                            werkleistungen != 0 ||
                            einzahlungen != 0)
                        {
                            visible = true;
                        }

                        Jahre[i].IsEnabled = true;
                        // All five outflow totals, investments included, go into Auszahlungen;
                        // in-payments are kept separate.
                        Jahre[i].Auszahlungen += investitionen + personalaufwand + auszahlungen + transferzahlung + werkleistungen;
                        Jahre[i].Einzahlungen += einzahlungen;
                        Jahre[i].Nettofinanzierungsbedarf = Jahre[i].Einzahlungen - Jahre[i].Auszahlungen;
                    }
                }

                // Written only on this enabled path, right before returning.
                FinanzierungshaushalteHaveDefaultValues = haveDefaulftValues;
                return visible;

                #endregion
            }

            #endregion

            // Reached only when the ongoing effects are disabled, so it always returns false.
            return visible;
        }

        /// <summary>
        /// Renumbers all 31 years consecutively from the new year. The stored amounts stay as they
        /// are until UpdateCalculations runs again with the new year.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            LaufendesFinanzjahr = neuesFinanzjahr;
            for (var i = 0; i < Jahre.Count; i++)
            {
                Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
        }

        /// <summary>
        /// Fills Jahre from the project. With a representative year the figures come from the
        /// project's overall-calculation table for this body. Otherwise they come from per-year
        /// category sums, like the non-representative ongoing-effects path.
        /// </summary>
        private bool UpdateProjekt()
        {
            var projekt = FinanzenModel.Projekt;
            var visible = false;
            DoppelHaushaltsItem item;
            var haveDefaulftValues = true;
            decimal sumEinzahlungen;
            decimal sumAuszahlungen;
            decimal einzahlungen;
            decimal personalaufwand;
            decimal investitionen;
            decimal auszahlungen;
            decimal werkleistungen;
            decimal transferzahlung;

            #region aufgezinst

            foreach (var jahr in Jahre)
            {
                jahr.Auszahlungen = 0;
                jahr.Einzahlungen = 0;
                jahr.Nettofinanzierungsbedarf = 0;
                jahr.IsEnabled = false;
            }

            // As with ongoing effects, the first five years stay enabled regardless of the
            // duration.
            Jahre.Take(5).ToList().ForEach(jahr => jahr.IsEnabled = true);

            if (projekt.IsEnabled)
            {
                #region aufgezinst

                if (projekt.RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    // The overall calculation is recomputed first so that the data tables read
                    // below reflect the current inputs.
                    FinanzenModel.Projekt.Gesamtberechnung.UpdateCalculations();

                    for (var i = 0; i < projekt.Dauer; i++)
                    {
                        decimal nett;
                        decimal nettokpi;
                        decimal nettokiv;
                        decimal nettok;
                        System.Data.DataTable gesamtberechnung = null;

                        sumEinzahlungen = 0;
                        sumAuszahlungen = 0;
                        einzahlungen = 0;
                        investitionen = 0;
                        personalaufwand = 0;
                        auszahlungen = 0;
                        werkleistungen = 0;
                        transferzahlung = 0;

                        // Only four body names select a table. Any other name leaves the table
                        // null, and the year then stays at its reset zeros.
                        switch (Koerperschaft)
                        {
                            case "Bund":
                            {
                                gesamtberechnung = projekt.Gesamtberechnung.BundDataTable;
                                break;
                            }

                            case "Länder":
                            {
                                gesamtberechnung = projekt.Gesamtberechnung.LaenderDataTable;
                                break;
                            }

                            case "Gemeinden":
                            {
                                gesamtberechnung = projekt.Gesamtberechnung.GemeindenDataTable;
                                break;
                            }

                            case "Sozialversicherungsträger":
                            {
                                gesamtberechnung = projekt.Gesamtberechnung.SozialversicherungstraegerDataTable;
                                break;
                            }
                        }

                        if (gesamtberechnung != null)
                        {
                            // Year i is read from row i + 1, so row 0 is never used and the table
                            // needs at least duration + 1 rows. Columns 4 and 8 form in-payments
                            // and columns 2 and 6 form out-payments, e.g. 100 and 50 give 150. A
                            // cell that fails to parse adds nothing, so a failing first column
                            // leaves that sum at 0.
                            if (decimal.TryParse(gesamtberechnung.Rows[i + 1][4].ToString(), out nett))
                            {
                                sumEinzahlungen = nett;
                            }
                            if (decimal.TryParse(gesamtberechnung.Rows[i + 1][8].ToString(), out nettokpi))
                            {
                                sumEinzahlungen += nettokpi;
                            }
                            if (decimal.TryParse(gesamtberechnung.Rows[i + 1][2].ToString(), out nettokiv))
                            {
                                sumAuszahlungen = nettokiv;
                            }
                            if (decimal.TryParse(gesamtberechnung.Rows[i + 1][6].ToString(), out nettok))
                            {
                                sumAuszahlungen += nettok;
                            }
                            // Visibility here depends only on the two table sums for the year.
                            if (sumEinzahlungen != 0 || sumAuszahlungen != 0)
                            {
                                visible = true;
                            }
                            // Unlike the ongoing-effects path, the table values are assigned, not
                            // added.
                            Jahre[i].IsEnabled = true;
                            Jahre[i].Auszahlungen = sumAuszahlungen;
                            Jahre[i].Einzahlungen = sumEinzahlungen;
                            Jahre[i].Nettofinanzierungsbedarf = Jahre[i].Einzahlungen - Jahre[i].Auszahlungen;
                        }
                    }
                    // The representative-year path performs no per-category default checks and
                    // always reports that the values are not defaults.
                    haveDefaulftValues = false;
                }
                else
                {
                    // Per-year mode for the project: the same category sequence as the ongoing
                    // effects, each queried for year current + i.
                    for (var i = 0; i < projekt.Dauer; i++)
                    {
                        sumEinzahlungen = 0;
                        sumAuszahlungen = 0;
                        einzahlungen = 0;
                        personalaufwand = 0;
                        investitionen = 0;
                        auszahlungen = 0;
                        werkleistungen = 0;
                        transferzahlung = 0;

                        if (projekt.EoVT.IsEnabled)
                        {
                            einzahlungen += projekt.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + i, Koerperschaft);
                            einzahlungen += projekt.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && projekt.EoVT.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (projekt.Investitionen.IsEnabled)
                        {
                            foreach (var eintrag in projekt.Investitionen.GetaetigteInvestitionen)
                            {
                                // Investment increases count as in-payments and decreases as
                                // investment outflow, just as on the ongoing-effects path.
                                item = eintrag.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + i, Koerperschaft);
                                einzahlungen += item.ErhoehungsBetrag;
                                investitionen += item.VerringerungsBetrag;
                            }
                            haveDefaulftValues = haveDefaulftValues && projekt.Investitionen.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (projekt.Sonstige.IsEnabled)
                        {
                            foreach (var eintrag in projekt.Sonstige.GetaetigteAufwendungenUndErtraege)
                            {
                                item = eintrag.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + i, Koerperschaft);
                                einzahlungen += item.ErhoehungsBetrag;
                                auszahlungen += item.VerringerungsBetrag;
                            }
                            haveDefaulftValues = haveDefaulftValues && projekt.Sonstige.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (projekt.Personalaufwand.IsEnabled)
                        {
                            // Personnel costs come from the category's own signed sums for the
                            // year, with no valorisation factor.
                            personalaufwand += projekt.Personalaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            personalaufwand += projekt.Personalaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && projekt.Personalaufwand.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (projekt.BetrieblicherSachaufwand.IsEnabled)
                        {
                            // Operating material costs are again added to the investment outflow
                            // variable.
                            investitionen += projekt.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            investitionen += projekt.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && projekt.BetrieblicherSachaufwand.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (projekt.Werkleistungen.IsEnabled)
                        {
                            werkleistungen += projekt.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            werkleistungen += projekt.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && projekt.Werkleistungen.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        if (projekt.Transferaufwand.IsEnabled)
                        {
                            transferzahlung += projekt.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            transferzahlung += projekt.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, Koerperschaft);
                            haveDefaulftValues = haveDefaulftValues && projekt.Transferaufwand.CheckFHHasDefaultValues(Koerperschaft);
                        }

                        // Any nonzero category total in any year makes the result visible.
                        if (investitionen != 0 ||
                            personalaufwand != 0 ||
                            auszahlungen != 0 ||
                            transferzahlung != 0 ||
                            werkleistungen != 0 ||
                            einzahlungen != 0)
                        {
                            visible = true;
                        }


                        Jahre[i].IsEnabled = true;
                        // The five outflow totals are assigned directly; each year was already
                        // reset at the start.
                        Jahre[i].Auszahlungen = investitionen + personalaufwand + auszahlungen + transferzahlung + werkleistungen;
                        Jahre[i].Einzahlungen = einzahlungen;
                        Jahre[i].Nettofinanzierungsbedarf = Jahre[i].Einzahlungen - Jahre[i].Auszahlungen;
                    }
                }

                // Records the combined default check, which stays false if any enabled category
                // failed in any year.
                FinanzierungshaushalteHaveDefaultValues = haveDefaulftValues;
                return visible;

                #endregion
            }

            #endregion

            // Reached only when the project is disabled, so it always returns false and leaves the
            // default-values flag unchanged.
            return visible;
        }
    }
}
