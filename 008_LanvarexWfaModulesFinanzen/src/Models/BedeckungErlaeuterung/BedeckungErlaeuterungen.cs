/*
 * Builds and maintains the Bedeckung/Erläuterung section as a tree of child models. The
 * constructor creates one child per entry of Wertebereichslisten.Koerperschaft for each kind of
 * sub-model, plus several single totals, and registers each one in Children. UpdateCalculations is
 * the main entry point. It clears all existence flags, asks every child to recalculate in a fixed
 * order, and raises the flags again for each Körperschaft whose child reports values, split into
 * Projekt and Laufende Auswirkungen. UpdateLaufendesFinanzjahr pushes a new current year down to
 * every child, and GetRoundedValue scales amounts by Granularity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// A ParentElement whose Children hold every sub-model built in the constructor. The typed
    /// lists and properties below point to the same instances, so a child reached through a list
    /// and through Children is one object.
    /// </summary>
    public class BedeckungErlaeuterungen : ParentElement
    {
        /// <summary>
        /// Internal static fields, visible to the whole assembly. They are plain mutable statics,
        /// so a write anywhere changes the value for every instance.
        /// </summary>
        internal static int BetrachtungszeitraumEU = 7;
        internal static int BetrachtgungszeitraumStandard = 5;

        /// <summary>
        /// Divisor used by GetRoundedValue. It is public, static and writable, so changing it
        /// changes the rounding of every caller at once.
        /// </summary>
        public static int Granularity = 1000;

        /// <summary>
        /// Holds the last result of BedeckungBund.UpdateCalculations, stored by
        /// UpdateBedeckungBund.
        /// </summary>
        private bool bedeckungBundHasPositiveAuszahlungen;

        /// <summary>
        /// Backing fields for the per-Körperschaft existence flags. UpdateCalculations clears them
        /// at the start of each pass, and within a pass only SetExistanceProperties turns them back
        /// to true.
        /// </summary>
        private bool bundHasValues;
        private bool bundLaufendeAuswirkungenHasValues;
        private bool bundProjektHasValues;
        private bool gemeindenHasValues;
        private bool gemeindenLaufendeAuswirkungenHasValues;
        private bool gemeindenProjektHasValues;

        /// <summary>
        /// Backing fields for the Kumuliert flags. UpdateCalculations clears them, and only
        /// UpdateKumuliert sets them, independently of the NichtKumuliert flags.
        /// </summary>
        private bool kumuliertHasValues;
        private bool kumuliertBundHasValues;
        private bool kumuliertGemeindenHasValues;
        private bool kumuliertLaenderHasValues;
        private bool kumuliertSozialversicherungstraegerHasValues;
        private bool laenderHasValues;
        private bool laenderLaufendeAuswirkungenHasValues;
        private bool laenderProjektHasValues;

        private bool nichtKumuliertHasValues;
        private bool sozialversicherungstraegerHasValues;
        private bool sozialversicherungstraegerLaufendeAuswirkungenHasValues;
        private bool sozialversicherungstraegerProjektHasValues;
        /// <summary>
        /// Protected so derived classes can read or write the year directly without raising the
        /// change notification of LaufendesFinanzjahr.
        /// </summary>
        protected int laufendesFinanzjahr;

        #region constructor

        /// <summary>
        /// Children are added in the order of the statements below, so the order of Children
        /// follows construction order. Most groups get one element per Körperschaft entry; the
        /// BedeckungLGS groups skip "Bund", which has its single BedeckungBundNeu instead.
        /// </summary>
        public BedeckungErlaeuterungen(int laufendesFinanzjahr, FinanzenModel finanzenModel)
        {
            ID = "BedeckungErlaeuterung";
            UserFriendlyName = "Bedeckung/Erläuterung";
            // Assigns through the property, so a change notification for LaufendesFinanzjahr is
            // already raised during construction (the initial field value is 0, so any other year
            // passes the equality guard).
            LaufendesFinanzjahr = laufendesFinanzjahr;
            // Must be set before the BedeckungLGS loops below, because they read
            // FinanzenModel.EUBudget through this property rather than the parameter.
            FinanzenModel = finanzenModel;
            Kumuliert = new List<Kumuliert>();
            // Calling Last() right after Add hands the just-created instance to Children, so the
            // list and Children share it.
            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                Kumuliert.Add(new Kumuliert(koerperschaft, finanzenModel, laufendesFinanzjahr));
                Children.Add(Kumuliert.Last());
            }
            // A single instance covering all Körperschaften, unlike the per-Körperschaft lists
            // around it.
            FinanzierungshaushaltGesamt = new FinanzierungshaushaltGesamt(laufendesFinanzjahr, finanzenModel);
            Children.Add(FinanzierungshaushaltGesamt);

            ErgebnishaushalteProjekt = new List<ErgebnishaushaltProjektNeu>();

            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                ErgebnishaushalteProjekt.Add(new ErgebnishaushaltProjektNeu(laufendesFinanzjahr, koerperschaft,
                    finanzenModel));
                Children.Add(ErgebnishaushalteProjekt.Last());
            }

            VbaeProjekt = new List<VbaeProjektNeu>();
            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                VbaeProjekt.Add(new VbaeProjektNeu(laufendesFinanzjahr, finanzenModel, koerperschaft));
                Children.Add(VbaeProjekt.Last());
            }

            FinanzierungshaushalteProjekt = new List<Finanzierungshaushalt>();

            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                // The final argument true builds the Projekt variant. The loop at the Laufende
                // Auswirkungen list passes false with otherwise identical arguments.
                FinanzierungshaushalteProjekt.Add(new Finanzierungshaushalt(koerperschaft, finanzenModel, laufendesFinanzjahr, true));
                Children.Add(FinanzierungshaushalteProjekt.Last());
            }

            ErgebnishaushalteLaufendeAuswirkungen = new List<ErgebnishaushaltLaufendeAuswirkungen>();

            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                ErgebnishaushalteLaufendeAuswirkungen.Add(new ErgebnishaushaltLaufendeAuswirkungen(laufendesFinanzjahr, koerperschaft, finanzenModel));
                Children.Add(ErgebnishaushalteLaufendeAuswirkungen.Last());
            }

            VbaeLaufendeAuswirkungen = new List<VbaeLaufendeAuswirkungen>();
            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                VbaeLaufendeAuswirkungen.Add(new VbaeLaufendeAuswirkungen(laufendesFinanzjahr, finanzenModel, koerperschaft));
                Children.Add(VbaeLaufendeAuswirkungen.Last());
            }

            FinanzierungshaushalteLaufendeAuswirkungen = new List<Finanzierungshaushalt>();

            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                FinanzierungshaushalteLaufendeAuswirkungen.Add(new Finanzierungshaushalt(koerperschaft, finanzenModel, laufendesFinanzjahr, false));
                Children.Add(FinanzierungshaushalteLaufendeAuswirkungen.Last());
            }

            // Single Bund instance. Bund gets no BedeckungLGS entry in the loops that follow.
            BedeckungBund = new BedeckungBundNeu(finanzenModel, laufendesFinanzjahr);
            Children.Add(BedeckungBund);

            BedeckungLGSProjekt = new List<BedeckungLGS>();
            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                // "Bund" is skipped here, so each BedeckungLGS list has one element fewer than the
                // Körperschaft list (if "Bund" is in that list).
                if (koerperschaft == "Bund") continue;

                // First finds the Projekt Finanzierungshaushalt with the same Körperschaft. The
                // match exists because FinanzierungshaushalteProjekt was filled from the same
                // Körperschaft list above, so that list must be built before this loop.
                BedeckungLGSProjekt.Add(new BedeckungLGS(laufendesFinanzjahr, koerperschaft, true, FinanzierungshaushalteProjekt.First(item => item.Koerperschaft == koerperschaft), FinanzenModel.EUBudget));
                Children.Add(BedeckungLGSProjekt.Last());
            }

            BedeckungLGSLaufendeAuswirkungen = new List<BedeckungLGS>();
            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                if (koerperschaft == "Bund") continue;

                // Same pairing as the Projekt loop, but with the Laufende Auswirkungen
                // Finanzierungshaushalt and false as the Projekt switch.
                BedeckungLGSLaufendeAuswirkungen.Add(new BedeckungLGS(laufendesFinanzjahr, koerperschaft, false, FinanzierungshaushalteLaufendeAuswirkungen.First(item => item.Koerperschaft == koerperschaft), FinanzenModel.EUBudget));
                Children.Add(BedeckungLGSLaufendeAuswirkungen.Last());
            }

            FinanzierungshaushaltGesamtKumuliert = new FinanzierungshaushaltGesamtKumuliert(laufendesFinanzjahr, finanzenModel);
            Children.Add(FinanzierungshaushaltGesamtKumuliert);

            NettofinanzierungGesamt = new NettofinanzierungGesamt(laufendesFinanzjahr, finanzenModel);
            Children.Add(NettofinanzierungGesamt);

            NettofinanzierungGesamtKumuliert = new NettofinanzierungGesamtKumuliert(laufendesFinanzjahr,
                finanzenModel);
            Children.Add(NettofinanzierungGesamtKumuliert);

            Ergebnishaushalte = new List<Ergebnishaushalt>();

            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                Ergebnishaushalte.Add(new Ergebnishaushalt(laufendesFinanzjahr, koerperschaft, finanzenModel));
                Children.Add(Ergebnishaushalte.Last());
            }

            FinanzierungshaushalteNeu = new List<FinanzierungshaushaltNeu>();

            foreach (string koerperschaft in Wertebereichslisten.Koerperschaft)
            {
                FinanzierungshaushalteNeu.Add(
                    new FinanzierungshaushaltNeu(koerperschaft, finanzenModel, laufendesFinanzjahr));
                Children.Add(FinanzierungshaushalteNeu.Last());
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Display name is taken from the localized resources, while ID and UserFriendlyName are
        /// fixed strings set in the constructor.
        /// </summary>
        public override string Name
        {
            get { return Resources.BedeckungErlaeuterungen; }
        }

        public bool BedeckungBundHasPositiveAuszahlungen
        {
            get { return bedeckungBundHasPositiveAuszahlungen; }
            // Unlike the other flag setters, there is no equality guard here. Every assignment,
            // including UpdateBedeckungBund storing the same value again, raises a change
            // notification.
            set
            {
                bedeckungBundHasPositiveAuszahlungen = value;
                RaisePropertyChanged(() => BedeckungBundHasPositiveAuszahlungen);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Bund dependet fields.
        /// This is needed to determine whether the Tabs should be visible.
        /// </summary>
        public bool BundHasValues
        {
            // The setters below all share one pattern: an unchanged value returns early without
            // notifying. Only a real change is stored and announced through RaisePropertyChanged.
            get { return bundHasValues; }
            set
            {
                if (bundHasValues == value) return;
                bundHasValues = value;
                RaisePropertyChanged(() => BundHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in Bund-dependent fields, that do not effect the Projekt
        /// values. This is needed to determine whether the Tab Bund Laufende Auswirkungen should be visible.
        /// </summary>
        public bool BundLaufendeAuswirkungenHasValues
        {
            get { return bundLaufendeAuswirkungenHasValues; }
            set
            {
                if (bundLaufendeAuswirkungenHasValues == value) return;
                bundLaufendeAuswirkungenHasValues = value;
                RaisePropertyChanged(() => BundLaufendeAuswirkungenHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in Bund-dependent fields, that do effect the Projekt
        /// values. This is needed to determine whether the Tab Bund Projekt should be visible.
        /// </summary>
        public bool BundProjektHasValues
        {
            get { return bundProjektHasValues; }
            set
            {
                if (bundProjektHasValues == value) return;
                bundProjektHasValues = value;
                RaisePropertyChanged(() => BundProjektHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Gemeinden-dependet fields. This is needed to
        /// determine whether the Tabs should be visible.
        /// </summary>
        public bool GemeindenHasValues
        {
            get { return gemeindenHasValues; }
            set
            {
                if (gemeindenHasValues == value) return;
                gemeindenHasValues = value;
                RaisePropertyChanged(() => GemeindenHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Gemeinden-dependent fields, that do not effect the
        /// Projekt values. This is needed to determine whether the Tab Gemeinden Laufende Auswirkungen should be visible.
        /// </summary>
        public bool GemeindenLaufendeAuswirkungenHasValues
        {
            get { return gemeindenLaufendeAuswirkungenHasValues; }
            set
            {
                if (gemeindenLaufendeAuswirkungenHasValues == value) return;
                gemeindenLaufendeAuswirkungenHasValues = value;
                RaisePropertyChanged(() => GemeindenLaufendeAuswirkungenHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Gemeinden-dependent fields, that do effect the
        /// Projekt values. This is needed to determine whether the Tab Gemeinden Projekt should be visible.
        /// </summary>
        public bool GemeindenProjektHasValues
        {
            get { return gemeindenProjektHasValues; }
            set
            {
                if (gemeindenProjektHasValues == value) return;
                gemeindenProjektHasValues = value;
                RaisePropertyChanged(() => GemeindenProjektHasValues);
            }
        }

        /// <summary>
        /// True when at least one Kumuliert child reported values in the last UpdateKumuliert run.
        /// </summary>
        public bool KumuliertHasValues
        {
            get { return kumuliertHasValues; }
            set
            {
                if (kumuliertHasValues == value) return;
                kumuliertHasValues = value;
                RaisePropertyChanged(() => KumuliertHasValues);
            }
        }

        public bool KumuliertBundHasValues
        {
            get { return kumuliertBundHasValues; }
            set
            {
                if (kumuliertBundHasValues == value) return;
                kumuliertBundHasValues = value;
                RaisePropertyChanged(() => KumuliertBundHasValues);
            }
        }

        public bool KumuliertGemeindenHasValues
        {
            get { return kumuliertGemeindenHasValues; }
            set
            {
                if (kumuliertGemeindenHasValues == value) return;
                kumuliertGemeindenHasValues = value;
                RaisePropertyChanged(() => KumuliertGemeindenHasValues);
            }
        }

        public bool KumuliertLaenderHasValues
        {
            get { return kumuliertLaenderHasValues; }
            set
            {
                if (kumuliertLaenderHasValues == value) return;
                kumuliertLaenderHasValues = value;
                RaisePropertyChanged(() => KumuliertLaenderHasValues);
            }
        }

        public bool KumuliertSozialversicherungstraegerHasValues
        {
            get { return kumuliertSozialversicherungstraegerHasValues; }
            set
            {
                if (kumuliertSozialversicherungstraegerHasValues == value) return;
                kumuliertSozialversicherungstraegerHasValues = value;
                RaisePropertyChanged(() => KumuliertSozialversicherungstraegerHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Länder-dependent fields. This is needed to
        /// determine whether the Tabs should be visible.
        /// </summary>
        public bool LaenderHasValues
        {
            get { return laenderHasValues; }
            set
            {
                if (laenderHasValues == value) return;
                laenderHasValues = value;
                RaisePropertyChanged(() => LaenderHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Länder-dependent fields, that do not effect the
        /// Projekt values. This is needed to determine whether the Tab Länder Laufende Auswirkungen should be visible.
        /// </summary>
        public bool LaenderLaufendeAuswirkungenHasValues
        {
            get { return laenderLaufendeAuswirkungenHasValues; }
            set
            {
                if (laenderLaufendeAuswirkungenHasValues == value) return;
                laenderLaufendeAuswirkungenHasValues = value;
                RaisePropertyChanged(() => LaenderLaufendeAuswirkungenHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Länder-dependent fields, that do effect the
        /// Projekt values. This is needed to determine whether the Tab Länder Projekt should be visible.
        /// </summary>
        public bool LaenderProjektHasValues
        {
            get { return laenderProjektHasValues; }
            set
            {
                if (laenderProjektHasValues == value) return;
                laenderProjektHasValues = value;
                RaisePropertyChanged(() => LaenderProjektHasValues);
            }
        }

        /// <summary>
        /// Set by SetExistanceProperties whenever any non-cumulated child of one of the four
        /// handled Körperschaften reports values. It is CheckChildrenConsistency's second test
        /// alongside KumuliertHasValues.
        /// </summary>
        public bool NichtKumuliertHasValues
        {
            get { return nichtKumuliertHasValues; }
            set
            {
                if (nichtKumuliertHasValues == value) return;
                nichtKumuliertHasValues = value;
                RaisePropertyChanged(() => NichtKumuliertHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Sozialversicherungsträger-dependent fields. This
        /// is needed to determine whether the Tabs should be visible.
        /// </summary>
        public bool SozialversicherungstraegerHasValues
        {
            get { return sozialversicherungstraegerHasValues; }
            set
            {
                if (sozialversicherungstraegerHasValues == value) return;
                sozialversicherungstraegerHasValues = value;
                RaisePropertyChanged(() => SozialversicherungstraegerHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Sozialversicherungsträger-dependent fields, 
        /// that do not effect the Projekt values. This is needed to determine
        /// whether the Tab Sozialversicherungsträger Laufende Auswirkungen should be visible.
        /// </summary>
        public bool SozialversicherungstraegerLaufendeAuswirkungenHasValues
        {
            get { return sozialversicherungstraegerLaufendeAuswirkungenHasValues; }
            set
            {
                if (sozialversicherungstraegerLaufendeAuswirkungenHasValues == value) return;
                sozialversicherungstraegerLaufendeAuswirkungenHasValues = value;
                RaisePropertyChanged(() => SozialversicherungstraegerLaufendeAuswirkungenHasValues);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are values in the Sozialversicherungsträger-dependent fields, 
        /// that do effect the Projekt values. This is needed to determine
        /// whether the Tab Sozialversicherungsträger Projekt should be visible.
        /// </summary>
        public bool SozialversicherungstraegerProjektHasValues
        {
            get { return sozialversicherungstraegerProjektHasValues; }
            set
            {
                if (sozialversicherungstraegerProjektHasValues == value) return;
                sozialversicherungstraegerProjektHasValues = value;
                RaisePropertyChanged(() => SozialversicherungstraegerProjektHasValues);
            }
        }

        /// <summary>
        /// Changing this property only stores the year and notifies listeners. Propagation to the
        /// children happens in UpdateLaufendesFinanzjahr.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get { return laufendesFinanzjahr; }
            set
            {
                if (laufendesFinanzjahr == value) return;
                laufendesFinanzjahr = value;
                RaisePropertyChanged(() => LaufendesFinanzjahr);
            }
        }

        public BedeckungBundNeu BedeckungBund { get; set; }
        public List<BedeckungLGS> BedeckungLGSLaufendeAuswirkungen { get; set; }
        public List<BedeckungLGS> BedeckungLGSProjekt { get; set; }
        public List<Ergebnishaushalt> Ergebnishaushalte { get; set; }

        public List<ErgebnishaushaltLaufendeAuswirkungen> ErgebnishaushalteLaufendeAuswirkungen { get; set; }

        public List<ErgebnishaushaltProjektNeu> ErgebnishaushalteProjekt { get; set; }
        public FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Summe Finanzierungshaushalt Projekt + Laufende Auswirkungen (Gesamt)
        /// </summary>
        public FinanzierungshaushaltGesamt FinanzierungshaushaltGesamt { get; set; }

        public NettofinanzierungGesamt NettofinanzierungGesamt { get; set; }
        public NettofinanzierungGesamtKumuliert NettofinanzierungGesamtKumuliert { get; set; }

        public FinanzierungshaushaltGesamtKumuliert FinanzierungshaushaltGesamtKumuliert { get; set; }

        public List<Finanzierungshaushalt> FinanzierungshaushalteLaufendeAuswirkungen { get; set; }
        public List<Finanzierungshaushalt> FinanzierungshaushalteProjekt { get; set; }
        public List<FinanzierungshaushaltNeu> FinanzierungshaushalteNeu { get; set; }

        /// <summary>
        /// Gets a value indicating whether any non-default FH is active. default fh is:
        /// ProjektFH.All.All=true, LaufendeAuswirkungen.All.All=true
        /// </summary>
        public bool IsAnyNonDefaultFHActive
        {
            // Example: Projekt enabled with one Projekt Finanzierungshaushalt off its defaults
            // gives true, even if Laufende Auswirkungen is disabled. With both sections disabled
            // it is false, whatever the values.
            get
            {
                return (FinanzenModel.Projekt.IsEnabled && !HaveAllFinanzierungshaushalteProjektDefaultValues)
                       || (FinanzenModel.LaufendeAuswirkungen.IsEnabled && !HaveAllFinanzierungshaushalteLaufendeAuswirkungenDefaultValues);
            }
        }

        public bool HaveAllFinanzierungshaushalteLaufendeAuswirkungenDefaultValues
        {
            get
            {
                // All returns true for an empty list, so with no Laufende Auswirkungen children
                // this counts as default.
                return FinanzierungshaushalteLaufendeAuswirkungen.All(
                    fh => fh.FinanzierungshaushalteHaveDefaultValues);
            }
        }

        public bool HaveAllFinanzierungshaushalteProjektDefaultValues
        {
            get
            {
                return FinanzierungshaushalteProjekt.All(
                    fh => fh.FinanzierungshaushalteHaveDefaultValues);
            }
        }
        /// <summary>
        /// True only when both the Laufende Auswirkungen list and the Projekt list report default
        /// values for every element. This ignores whether the sections are enabled, unlike
        /// IsAnyNonDefaultFHActive.
        /// </summary>
        public bool HaveAllFinanzierungshaushalteDefaultValues
        {
            get
            {
                return HaveAllFinanzierungshaushalteLaufendeAuswirkungenDefaultValues
                       && HaveAllFinanzierungshaushalteProjektDefaultValues;
            }
        }

        public List<Kumuliert> Kumuliert { get; set; }

        public List<VbaeLaufendeAuswirkungen> VbaeLaufendeAuswirkungen { get; set; }

        public List<VbaeProjektNeu> VbaeProjekt { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Returns an empty string when the section or both of Projekt and Laufende Auswirkungen
        /// are disabled. Otherwise it runs a full recalculation, which refreshes all children and
        /// existence flags. result stays empty on every path shown.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            string result = "";
            // This early return comes before UpdateCalculations, so in the disabled cases the
            // children and flags keep their previous state.
            if (!IsEnabled || (!FinanzenModel.Projekt.IsEnabled && !FinanzenModel.LaufendeAuswirkungen.IsEnabled))
            {
                return "";
            }

            UpdateCalculations();
            if (!KumuliertHasValues && !NichtKumuliertHasValues)
            {
                return "";
            }
            return result;
        }

        /// <summary>
        /// Divides by Granularity and rounds halves away from zero. With Granularity 1000: 2500
        /// becomes 2.5, then 3; -2500 becomes -3. With 1234567 and decimalPlaces 1 the result is
        /// 1234.6.
        /// </summary>
        public static decimal GetRoundedValue(decimal value, int decimalPlaces = 0)
        {
            return Math.Round(value / Granularity, decimalPlaces, MidpointRounding.AwayFromZero);
        }

        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // Returns false for every existence flag and for BedeckungBundHasPositiveAuszahlungen.
            // Recalculating these flags therefore never surfaces as a model property change, while
            // all other names are still decided by the base class.
            return propertyName != GetPropertyName(() => NichtKumuliertHasValues)
                   && propertyName != GetPropertyName(() => BundHasValues)
                   && propertyName != GetPropertyName(() => BundLaufendeAuswirkungenHasValues)
                   && propertyName != GetPropertyName(() => BundProjektHasValues)
                   && propertyName != GetPropertyName(() => GemeindenHasValues)
                   && propertyName != GetPropertyName(() => GemeindenLaufendeAuswirkungenHasValues)
                   && propertyName != GetPropertyName(() => GemeindenProjektHasValues)
                   && propertyName != GetPropertyName(() => LaenderHasValues)
                   && propertyName != GetPropertyName(() => LaenderLaufendeAuswirkungenHasValues)
                   && propertyName != GetPropertyName(() => LaenderProjektHasValues)
                   && propertyName != GetPropertyName(() => SozialversicherungstraegerHasValues)
                   && propertyName != GetPropertyName(() => SozialversicherungstraegerLaufendeAuswirkungenHasValues)
                   && propertyName != GetPropertyName(() => SozialversicherungstraegerProjektHasValues)
                   && propertyName != GetPropertyName(() => KumuliertHasValues)
                   && propertyName != GetPropertyName(() => KumuliertBundHasValues)
                   && propertyName != GetPropertyName(() => KumuliertGemeindenHasValues)
                   && propertyName != GetPropertyName(() => KumuliertLaenderHasValues)
                   && propertyName != GetPropertyName(() => KumuliertSozialversicherungstraegerHasValues)
                   && propertyName != GetPropertyName(() => BedeckungBundHasPositiveAuszahlungen)
                   && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Only ever sets flags to true, never back to false. Example: ("Länder", true) sets
        /// LaenderHasValues, LaenderProjektHasValues and NichtKumuliertHasValues, and leaves
        /// LaenderLaufendeAuswirkungenHasValues as it was.
        /// </summary>
        private void SetExistanceProperties(string koerperschaft, bool concernsProjekt)
        {
            // The match is an exact string comparison. Any Körperschaft name other than these four
            // cases, including different spelling or casing, falls through and sets nothing.
            switch (koerperschaft)
            {
                case "Bund":
                    BundHasValues = true;
                    if (concernsProjekt)
                    {
                        BundProjektHasValues = true;
                    }
                    else
                    {
                        BundLaufendeAuswirkungenHasValues = true;
                    }
                    // Every case also sets NichtKumuliertHasValues, so any non-cumulated value of
                    // a handled Körperschaft marks the non-cumulated part as filled.
                    NichtKumuliertHasValues = true;
                    break;
                case "Gemeinden":
                    GemeindenHasValues = true;
                    if (concernsProjekt)
                    {
                        GemeindenProjektHasValues = true;
                    }
                    else
                    {
                        GemeindenLaufendeAuswirkungenHasValues = true;
                    }
                    NichtKumuliertHasValues = true;
                    break;
                case "Länder":
                    LaenderHasValues = true;
                    if (concernsProjekt)
                    {
                        LaenderProjektHasValues = true;
                    }
                    else
                    {
                        LaenderLaufendeAuswirkungenHasValues = true;
                    }
                    NichtKumuliertHasValues = true;
                    break;
                case "Sozialversicherungsträger":
                    SozialversicherungstraegerHasValues = true;
                    if (concernsProjekt)
                    {
                        SozialversicherungstraegerProjektHasValues = true;
                    }
                    else
                    {
                        SozialversicherungstraegerLaufendeAuswirkungenHasValues = true;
                    }
                    NichtKumuliertHasValues = true;
                    break;
            }
        }

        /// <summary>
        /// Stores BedeckungBund's recalculation result in the flag property before checking it, so
        /// the flag holds the latest result even when it is false.
        /// </summary>
        public void UpdateBedeckungBund()
        {
            BedeckungBundHasPositiveAuszahlungen = BedeckungBund.UpdateCalculations();
            if (BedeckungBundHasPositiveAuszahlungen)
            {
                // A positive result is recorded as Bund Laufende Auswirkungen (concernsProjekt
                // false), not as Bund Projekt.
                SetExistanceProperties("Bund", false);
            }
        }

        /// <summary>
        /// Each BedeckungLGS that reports a value marks its own Körperschaft as having Laufende
        /// Auswirkungen values. Elements reporting false leave the flags as they are.
        /// </summary>
        public void UpdateBedeckungenLGSLaufendeAuswirkungen()
        {
            bool potentialValue;
            foreach (BedeckungLGS bedeckungLgs in BedeckungLGSLaufendeAuswirkungen)
            {
                potentialValue = bedeckungLgs.UpdateCalculations();
                if (potentialValue)
                {
                    SetExistanceProperties(bedeckungLgs.Koerperschaft, false);
                }
            }
        }

        /// <summary>
        /// Same as the Laufende Auswirkungen variant, but marks the Projekt flags of each reporting
        /// Körperschaft.
        /// </summary>
        public void UpdateBedeckungenLGSProjekt()
        {
            bool potentialValue;
            foreach (BedeckungLGS bedeckungLgs in BedeckungLGSProjekt)
            {
                potentialValue = bedeckungLgs.UpdateCalculations();
                if (potentialValue)
                {
                    SetExistanceProperties(bedeckungLgs.Koerperschaft, true);
                }
            }
        }

        /// <summary>
        ///     Updates all calculated properties on all children in this object and the existance properties
        /// </summary>
        public void UpdateCalculations()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            SaveState saveState = FinanzenModel.SaveState;

            // Clearing all flags first makes each flag mean "some child reported values in this
            // pass". A flag that was true and ends true again still raises two notifications,
            // false and then true, because the setters only skip unchanged values.
            NichtKumuliertHasValues = false;
            BundHasValues = false;
            BundLaufendeAuswirkungenHasValues = false;
            BundProjektHasValues = false;

            GemeindenHasValues = false;
            GemeindenLaufendeAuswirkungenHasValues = false;
            GemeindenProjektHasValues = false;

            LaenderHasValues = false;
            LaenderLaufendeAuswirkungenHasValues = false;
            LaenderProjektHasValues = false;

            SozialversicherungstraegerHasValues = false;
            SozialversicherungstraegerLaufendeAuswirkungenHasValues = false;
            SozialversicherungstraegerProjektHasValues = false;

            KumuliertHasValues = false;
            KumuliertBundHasValues = false;
            KumuliertGemeindenHasValues = false;
            KumuliertLaenderHasValues = false;
            KumuliertSozialversicherungstraegerHasValues = false;

            // Fixed order of child recalculation. Within each half, Projekt and then Laufende
            // Auswirkungen, the Finanzierungshaushalt update runs before the BedeckungLGS update,
            // whose elements hold those same Finanzierungshaushalt instances from the constructor.
            UpdateKumuliert();
            UpdateFinanzierungshaushaltGesamtKumuliert();
            UpdateFinanzierungshaushaltGesamt();
            UpdateErgebnishaushalteProjekt();
            UpdateVbaeProjekte();
            UpdateFinanzierungshaushalteProjekt();
            // From here the Projekt flags are complete: Ergebnishaushalte, VBÄ,
            // Finanzierungshaushalte and Bedeckungen of the Projekt side have each had their
            // chance to set them.
            UpdateBedeckungenLGSProjekt();
            UpdateErgebnishaushalteLaufendeAuswirkungen();
            UpdateVbaeLaufendeAuswirkungen();
            UpdateFinanzierungshaushalteLaufendeAuswirkungen();
            UpdateBedeckungenLGSLaufendeAuswirkungen();
            // BedeckungBund runs after both LGS groups and can still add the Bund Laufende
            // Auswirkungen flags.
            UpdateBedeckungBund();
            // The totals and the Ergebnishaushalte and FinanzierungshaushalteNeu groups run last.
            // Their results do not change any existence flag.
            UpdateNettofinanzierungGesamt();
            UpdateNettofinanzierungGesamtKumuliert();
            UpdateErgebnishaushalte();
            UpdateFinanzierungshaushalteNeu();
        }

        /// <summary>
        /// Each element reporting values marks its Körperschaft under Laufende Auswirkungen
        /// (concernsProjekt false).
        /// </summary>
        public void UpdateErgebnishaushalteLaufendeAuswirkungen()
        {
            bool hasValues;

            foreach (ErgebnishaushaltLaufendeAuswirkungen erghhlla in ErgebnishaushalteLaufendeAuswirkungen)
            {
                hasValues = erghhlla.UpdateCalculations();
                if (hasValues)
                {
                    SetExistanceProperties(erghhlla.Koerperschaft, false);
                }
            }
        }

        /// <summary>
        /// Uses the return value of UpdateCalculations inline. A true result marks the element's
        /// Körperschaft under Projekt.
        /// </summary>
        public void UpdateErgebnishaushalteProjekt()
        {
            foreach (ErgebnishaushaltProjektNeu erghhp in ErgebnishaushalteProjekt)
            {
                if (erghhp.UpdateCalculations())
                {
                    SetExistanceProperties(erghhp.Koerperschaft, true);
                }
            }
        }

        /// <summary>
        /// Recalculates each Ergebnishaushalt and ignores the returned value, so these children
        /// never affect the existence flags.
        /// </summary>
        public void UpdateErgebnishaushalte()
        {
            foreach (Ergebnishaushalt erghh in Ergebnishaushalte)
            {
                erghh.UpdateCalculations();
            }
        }

        public void UpdateFinanzierungshaushalteLaufendeAuswirkungen()
        {
            bool existance = false;

            foreach (Finanzierungshaushalt finhhlla in FinanzierungshaushalteLaufendeAuswirkungen)
            {
                existance = finhhlla.UpdateCalculations();
                if (existance)
                {
                    SetExistanceProperties(finhhlla.Koerperschaft, false);
                }
            }
        }

        public void UpdateFinanzierungshaushalteProjekt()
        {
            bool existance = false;

            foreach (Finanzierungshaushalt finhhp in FinanzierungshaushalteProjekt)
            {
                existance = finhhp.UpdateCalculations();
                if (existance)
                {
                    SetExistanceProperties(finhhp.Koerperschaft, true);
                }
            }
        }

        /// <summary>
        /// The per-element result is stored in existance but not passed to SetExistanceProperties.
        /// This group therefore does not influence the existence flags.
        /// </summary>
        public void UpdateFinanzierungshaushalteNeu()
        {
            bool existance = false;
            foreach (FinanzierungshaushaltNeu finhhp in FinanzierungshaushalteNeu)
            {
                existance = finhhp.UpdateCalculations();

            }
        }

        /// <summary>
        /// A single-instance total; its result does not affect any existence flag.
        /// </summary>
        public void UpdateFinanzierungshaushaltGesamt()
        {
            FinanzierungshaushaltGesamt.UpdateCalculations();
        }

        public void UpdateFinanzierungshaushaltGesamtKumuliert()
        {
            FinanzierungshaushaltGesamtKumuliert.UpdateCalculations();
        }

        /// <summary>
        /// Sets only the Kumuliert flags; it never touches NichtKumuliertHasValues or the
        /// per-section flags. Like the other Update methods it does not clear flags on its own.
        /// </summary>
        public void UpdateKumuliert()
        {
            bool hasValues = false;
            foreach (Kumuliert kum in Kumuliert)
            {
                hasValues = kum.UpdateCalculations();
                if (hasValues)
                {
                    // Any Körperschaft name other than these four is ignored, so such a child can
                    // report values without raising KumuliertHasValues.
                    switch (kum.Koerperschaft)
                    {
                        case "Bund":
                            KumuliertBundHasValues = true;
                            KumuliertHasValues = true;
                            break;
                        case "Länder":
                            KumuliertLaenderHasValues = true;
                            KumuliertHasValues = true;
                            break;
                        case "Gemeinden":
                            KumuliertGemeindenHasValues = true;
                            KumuliertHasValues = true;
                            break;
                        case "Sozialversicherungsträger":
                            KumuliertSozialversicherungstraegerHasValues = true;
                            KumuliertHasValues = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the new year into every child group created in the constructor, all sixteen of
        /// them. It does not trigger a recalculation itself, so calculated values stay as they were
        /// until UpdateCalculations runs.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // The property setter skips the notification when the year is unchanged, but the
            // children below are updated either way.
            LaufendesFinanzjahr = neuesFinanzjahr;
            BedeckungBund.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            foreach (BedeckungLGS bedeckungLgs in BedeckungLGSLaufendeAuswirkungen)
            {
                bedeckungLgs.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (BedeckungLGS bedeckungLgs in BedeckungLGSProjekt)
            {
                bedeckungLgs.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (ErgebnishaushaltProjektNeu erghhproj in ErgebnishaushalteProjekt)
            {
                erghhproj.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (
                ErgebnishaushaltLaufendeAuswirkungen erghhlla in ErgebnishaushalteLaufendeAuswirkungen)
            {
                erghhlla.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            FinanzierungshaushaltGesamt.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            FinanzierungshaushaltGesamtKumuliert.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            NettofinanzierungGesamt.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            NettofinanzierungGesamtKumuliert.UpdateLaufendesFinanzjahr(neuesFinanzjahr);

            foreach (Finanzierungshaushalt finhhl in FinanzierungshaushalteLaufendeAuswirkungen)
            {
                finhhl.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (Finanzierungshaushalt finhhproj in FinanzierungshaushalteProjekt)
            {
                finhhproj.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (Kumuliert kum in Kumuliert)
            {
                kum.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (VbaeLaufendeAuswirkungen vbaella in VbaeLaufendeAuswirkungen)
            {
                vbaella.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (VbaeProjektNeu vbaeproj in VbaeProjekt)
            {
                vbaeproj.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (Ergebnishaushalt erghh in Ergebnishaushalte)
            {
                erghh.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            foreach (FinanzierungshaushaltNeu finhhp in FinanzierungshaushalteNeu)
            {
                finhhp.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
        }

        /// <summary>
        /// Recalculates the single net financing total; its result does not affect any flag.
        /// </summary>
        public void UpdateNettofinanzierungGesamt()
        {
            NettofinanzierungGesamt.UpdateCalculations();
        }

        /// <summary>
        /// Recalculates the single cumulated net financing total; like the other totals, it does
        /// not affect the flags.
        /// </summary>
        public void UpdateNettofinanzierungGesamtKumuliert()
        {
            NettofinanzierungGesamtKumuliert.UpdateCalculations();
        }

        /// <summary>
        /// Each VBÄ Laufende Auswirkungen element reporting values marks its Körperschaft with
        /// concernsProjekt false.
        /// </summary>
        public void UpdateVbaeLaufendeAuswirkungen()
        {
            bool hasValues;

            foreach (VbaeLaufendeAuswirkungen vbaella in VbaeLaufendeAuswirkungen)
            {
                hasValues = vbaella.UpdateCalculations();
                if (hasValues)
                {
                    SetExistanceProperties(vbaella.Koerperschaft, false);
                }
            }
        }

        /// <summary>
        /// Each VBÄ Projekt element reporting values marks its Körperschaft with concernsProjekt
        /// true.
        /// </summary>
        public void UpdateVbaeProjekte()
        {
            bool hasValues;

            foreach (VbaeProjektNeu vbaeproj in VbaeProjekt)
            {
                hasValues = vbaeproj.UpdateCalculations();
                if (hasValues)
                {
                    SetExistanceProperties(vbaeproj.Koerperschaft, true);
                }
            }
        }

        #endregion
    }
}
