/*
 * Builds a per-year summary of payments out, payments in and net financing need for each
 * Körperschaft name that Wertebereichslisten.GetKoerperschaften returns; the switch statements
 * handle four names: Bund, Länder, Gemeinden and Sozialversicherungsträger. The constructor
 * creates 31 FinanzierungshaushaltGesamtJahr rows, one per budget year counted from the given
 * fiscal year, and adds a free-text explanation question as a child. UpdateCalculations zeroes
 * every row and flag, then for each Körperschaft fills the rows from the project section and adds
 * the running-cost section on top. Only after that loop does it derive the counters that show how
 * many Körperschaften carry values. UpdateLaufendesFinanzjahr renumbers the rows to a new starting
 * year and does not recalculate them.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using ConstantValues = Lanvarex.Wfa.WfaModuleBase.Util.ConstantValues;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// Derives from ParentElement and adds one child question. It holds 31 year rows in Jahre and
    /// fifteen notifying display properties: for payments out, payments in and net need, one bool
    /// per Körperschaft that says whether any year holds a non-zero value, and one counter of how
    /// many Körperschaften have such values. Only UpdateCalculations writes these fifteen values,
    /// so they reflect the model as of its last call and go stale if the sections change without
    /// another call.
    /// </summary>
    public class FinanzierungshaushaltGesamt : ParentElement
    {
        #region Properties

        /// <summary>
        /// Backing fields for the display properties. This code writes them only through the
        /// properties below, so every change raises a notification, including the |= updates in
        /// UpdateCalculations. The exception is laufendesFinanzjahr, which one running-cost branch
        /// also reads directly.
        /// </summary>
        private bool auszahlungenBundExist;
        /// <summary>
        /// Number of Körperschaften, from 0 to 4, whose payments out are non-zero in at least one
        /// year. The rule at the end of UpdateCalculations may raise it to 2 when the single
        /// payments-out body and the single payments-in body differ.
        /// </summary>
        private int auszahlungenCounter;
        private bool auszahlungenGemeindenExist;
        private bool auszahlungenLaenderExist;
        private bool auszahlungenSozialversicherungstraegerExist;
        private bool einzahlungenBundExist;
        private int einzahlungenCounter;
        private bool einzahlungenGemeindenExist;
        private bool einzahlungenLaenderExist;
        private bool einzahlungenSozialversicherungstraegerExist;
        private bool nettofinanzierungsbedarfBundExist;
        /// <summary>
        /// Counts the Körperschaften with a non-zero net need in some year. It is computed on its
        /// own and is then only ever raised, never lowered, by the mixed-body rule at the end of
        /// UpdateCalculations.
        /// </summary>
        private int nettofinanzierungsbedarfCounter;
        private bool nettofinanzierungsbedarfGemeindenExist;
        private bool nettofinanzierungsbedarfLaenderExist;
        private bool nettofinanzierungsbedarfSozialversicherungstraegerExist;
        /// <summary>
        /// Protected, so subclasses can read it as well. Because the field starts at 0 and the
        /// property setter ignores unchanged values, the constructor's assignment raises a
        /// notification unless the given year is itself 0.
        /// </summary>
        protected int laufendesFinanzjahr;

        // Name der Ebene
        public override string Name
        {
            get
            {
                // An EU project gets the plain title; any other project gets the title limited to
                // the first five years. The getter dereferences FinanzenModel and its
                // ProfilDesVorhabens, so both must be set before Name is read.
                return FinanzenModel.ProfilDesVorhabens.IsEUVorhaben
                    ? "Finanzierungshaushalt - Gesamt"
                    : "Finanzierungshaushalt - Gesamt für die ersten fünf Jahre";
            }
        }

        // Sind die Auszahlungen von verschiedenen Koerperschaften vorhanden?
        public bool AuszahlungenBundExist
        {
            get { return auszahlungenBundExist; }
            // Like every flag and counter setter in this class, it stores and notifies even when
            // the value is unchanged. Each |= in UpdateCalculations therefore raises a
            // notification on every pass, not only when the flag flips.
            set
            {
                auszahlungenBundExist = value;
                RaisePropertyChanged(() => AuszahlungenBundExist);
            }
        }

        /// <summary>
        /// Set only at the end of UpdateCalculations, from the four Auszahlungen flags. While the
        /// per-year loops run it still holds the value from the previous call.
        /// </summary>
        public int AuszahlungenCounter
        {
            get { return auszahlungenCounter; }
            set
            {
                auszahlungenCounter = value;
                RaisePropertyChanged(() => AuszahlungenCounter);
            }
        }

        public bool AuszahlungenGemeindenExist
        {
            get { return auszahlungenGemeindenExist; }
            set
            {
                auszahlungenGemeindenExist = value;
                RaisePropertyChanged(() => AuszahlungenGemeindenExist);
            }
        }

        public bool AuszahlungenLaenderExist
        {
            get { return auszahlungenLaenderExist; }
            set
            {
                auszahlungenLaenderExist = value;
                RaisePropertyChanged(() => AuszahlungenLaenderExist);
            }
        }

        public bool AuszahlungenSozialversicherungstraegerExist
        {
            get { return auszahlungenSozialversicherungstraegerExist; }
            set
            {
                auszahlungenSozialversicherungstraegerExist = value;
                RaisePropertyChanged(() => AuszahlungenSozialversicherungstraegerExist);
            }
        }

        // Sind die Einzahlungen von verschiedenen Koerperschaften vorhanden?
        public bool EinzahlungenBundExist
        {
            get { return einzahlungenBundExist; }
            set
            {
                einzahlungenBundExist = value;
                RaisePropertyChanged(() => EinzahlungenBundExist);
            }
        }

        /// <summary>
        /// Counterpart of AuszahlungenCounter for payments in. It is computed from the four
        /// Einzahlungen flags in the same order, Bund, Gemeinden, Länder,
        /// Sozialversicherungsträger, so the index comparison at the end of UpdateCalculations
        /// refers to the same body.
        /// </summary>
        public int EinzahlungenCounter
        {
            get { return einzahlungenCounter; }
            set
            {
                einzahlungenCounter = value;
                RaisePropertyChanged(() => EinzahlungenCounter);
            }
        }

        public bool EinzahlungenGemeindenExist
        {
            get { return einzahlungenGemeindenExist; }
            set
            {
                einzahlungenGemeindenExist = value;
                RaisePropertyChanged(() => EinzahlungenGemeindenExist);
            }
        }

        public bool EinzahlungenLaenderExist
        {
            get { return einzahlungenLaenderExist; }
            set
            {
                einzahlungenLaenderExist = value;
                RaisePropertyChanged(() => EinzahlungenLaenderExist);
            }
        }

        public bool EinzahlungenSozialversicherungstraegerExist
        {
            get { return einzahlungenSozialversicherungstraegerExist; }
            set
            {
                einzahlungenSozialversicherungstraegerExist = value;
                RaisePropertyChanged(() => EinzahlungenSozialversicherungstraegerExist);
            }
        }

        // Hat der Nettofinanzierungsbedarf von verschiedenen Koerperschaften Werte?
        public bool NettofinanzierungsbedarfBundExist
        {
            get { return nettofinanzierungsbedarfBundExist; }
            set
            {
                nettofinanzierungsbedarfBundExist = value;
                RaisePropertyChanged(() => NettofinanzierungsbedarfBundExist);
            }
        }

        /// <summary>
        /// Net-need counter. The mixed-body rule at the end of UpdateCalculations may lift it to at
        /// least 2, using Math.Max so that a higher count is kept.
        /// </summary>
        public int NettofinanzierungsbedarfCounter
        {
            get { return nettofinanzierungsbedarfCounter; }
            set
            {
                nettofinanzierungsbedarfCounter = value;
                RaisePropertyChanged(() => NettofinanzierungsbedarfCounter);
            }
        }

        public bool NettofinanzierungsbedarfGemeindenExist
        {
            get { return nettofinanzierungsbedarfGemeindenExist; }
            set
            {
                nettofinanzierungsbedarfGemeindenExist = value;
                RaisePropertyChanged(() => NettofinanzierungsbedarfGemeindenExist);
            }
        }

        public bool NettofinanzierungsbedarfLaenderExist
        {
            get { return nettofinanzierungsbedarfLaenderExist; }
            set
            {
                nettofinanzierungsbedarfLaenderExist = value;
                RaisePropertyChanged(() => NettofinanzierungsbedarfLaenderExist);
            }
        }

        public bool NettofinanzierungsbedarfSozialversicherungstraegerExist
        {
            get { return nettofinanzierungsbedarfSozialversicherungstraegerExist; }
            set
            {
                nettofinanzierungsbedarfSozialversicherungstraegerExist = value;
                RaisePropertyChanged(() => NettofinanzierungsbedarfSozialversicherungstraegerExist);
            }
        }

        /// <summary>
        /// Source of everything UpdateCalculations reads: Projekt, LaufendeAuswirkungen and
        /// ProfilDesVorhabens. The constructor assigns it first because the Name getter and all the
        /// calculations dereference it.
        /// </summary>
        public FinanzenModel FinanzenModel { get; set; }

        // Detailhaushalte der Jahre
        public List<FinanzierungshaushaltGesamtJahr> Jahre { get; set; }

        /// <summary>
        /// Starting year of the summary. Row i of Jahre stands for this year plus i, and both the
        /// constructor and UpdateLaufendesFinanzjahr keep that rule.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get { return laufendesFinanzjahr; }
            set
            {
                // Only a real change is stored and announced. Setting the same year again is
                // silent, which also keeps a constructor call with year 0 from notifying.
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        #endregion Properties

        #region Constructor

        // Konstruktor
        public FinanzierungshaushaltGesamt(int laufendesFinanzjahr, FinanzenModel finanzenModel)
        {
            // Assigned before the rows and the child question are created. Each row receives this
            // instance as its parent, and the Name getter depends on this property.
            FinanzenModel = finanzenModel;
            LaufendesFinanzjahr = laufendesFinanzjahr;

            // Replaces any list set earlier, so a new instance always starts with freshly numbered
            // rows and no amounts carried over.
            Jahre = new List<FinanzierungshaushaltGesamtJahr>();

            // Creates 31 rows, i = 0 to 30 inclusive. With starting year Y, row i represents Y +
            // i, so row 4 is Y + 4. UpdateCalculations indexes rows 0 to 30 directly and needs at
            // least these 31 rows.
            for (var i = 0; i <= 30; i++)
                Jahre.Add(new FinanzierungshaushaltGesamtJahr(laufendesFinanzjahr + i, this));

            //erläuterungsfeld wird hinzugefügt
            Children.Add(new ErlaeuterungTextQuestion
            {
                ID = "FinanzierungshaushaltGesamtErlaeuterung",
                MaxLength = 50000,
                Query = Resources.Erlaeuterung,
                Rows = 8
            });
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Keeps the fifteen display flags and counters out of model change events. For their names
        /// it returns false without consulting the base class; every other name, including
        /// LaufendesFinanzjahr, is decided by ParentElement. A new display property added to this
        /// class must also be listed here, or its changes will reach the base rule.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // Each name is produced from the same lambda form that the setters pass to
            // RaisePropertyChanged, so the compared names match the names those setters raise.
            if (propertyName == GetPropertyName(() => AuszahlungenBundExist)
                || propertyName == GetPropertyName(() => AuszahlungenCounter)
                || propertyName == GetPropertyName(() => AuszahlungenGemeindenExist)
                || propertyName == GetPropertyName(() => AuszahlungenLaenderExist)
                || propertyName == GetPropertyName(() => AuszahlungenSozialversicherungstraegerExist)
                || propertyName == GetPropertyName(() => EinzahlungenBundExist)
                || propertyName == GetPropertyName(() => EinzahlungenCounter)
                || propertyName == GetPropertyName(() => EinzahlungenGemeindenExist)
                || propertyName == GetPropertyName(() => EinzahlungenLaenderExist)
                || propertyName == GetPropertyName(() => EinzahlungenSozialversicherungstraegerExist)
                || propertyName == GetPropertyName(() => NettofinanzierungsbedarfBundExist)
                || propertyName == GetPropertyName(() => NettofinanzierungsbedarfCounter)
                || propertyName == GetPropertyName(() => NettofinanzierungsbedarfGemeindenExist)
                || propertyName == GetPropertyName(() => NettofinanzierungsbedarfLaenderExist)
                || propertyName == GetPropertyName(() => NettofinanzierungsbedarfSozialversicherungstraegerExist)
                )
                return false;

            // Any property name not listed above is passed to the base rule unchanged.
            return base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        #endregion Protected Methods

        #region Public Methods

        // Setzt alle Werte aus den einzelnen Angaben zusammen
        public void UpdateCalculations()
        {
            // Runs a full recomputation in three stages: reset all rows and flags, fill each
            // Körperschaft from the project section (only if it is enabled) and then from the
            // running-cost section, and finally derive the counters. Because everything is zeroed
            // first, repeated calls with the same model give the same result. The running-cost
            // branches add with += onto whatever the project branch stored, so they depend on this
            // reset.
            var projekt = FinanzenModel.Projekt;
            // Local reference used by most running-cost reads below. A few lines go through
            // FinanzenModel.LaufendeAuswirkungen instead.
            var laufendeAuswirkungen = FinanzenModel.LaufendeAuswirkungen;

            // Alle Jahre deaktivieren, die ersten fünf Jahre aktivieren
            for (var datentabelleIndex = 0; datentabelleIndex <= 30; datentabelleIndex++)
                Jahre[datentabelleIndex].IsEnabled = false;

            // Rows 0 to 4 end up enabled even when they hold no data. Later rows become enabled
            // only when a branch below writes figures for that year index. Take(5) on the 31-row
            // list always yields exactly five rows.
            Jahre.Take(5).ToList().ForEach(jahr => jahr.IsEnabled = true);

            // Alle Inhalte auf null setzen
            for (var datentabelleIndex = 0;
                datentabelleIndex <= 30;
                datentabelleIndex++)
            {
                //Bund
                Jahre[datentabelleIndex].AuszahlungenBund = 0;
                Jahre[datentabelleIndex].EinzahlungenBund = 0;
                Jahre[datentabelleIndex].NettofinanzierungsbedarfBund = 0;

                // Resetting the flags here, before any Körperschaft is processed, lets the |=
                // updates below start from false. Each of the 31 passes sets them to the same
                // value.
                AuszahlungenBundExist = false;
                EinzahlungenBundExist = false;
                NettofinanzierungsbedarfBundExist = false;

                //Gemeinden
                Jahre[datentabelleIndex].AuszahlungenGemeinden = 0;
                Jahre[datentabelleIndex].EinzahlungenGemeinden = 0;
                Jahre[datentabelleIndex].NettofinanzierungsbedarfGemeinden = 0;

                AuszahlungenGemeindenExist = false;
                EinzahlungenGemeindenExist = false;
                NettofinanzierungsbedarfGemeindenExist = false;

                //Länder
                Jahre[datentabelleIndex].AuszahlungenLaender = 0;
                Jahre[datentabelleIndex].EinzahlungenLaender = 0;
                Jahre[datentabelleIndex].NettofinanzierungsbedarfLaender = 0;

                AuszahlungenLaenderExist = false;
                EinzahlungenLaenderExist = false;
                NettofinanzierungsbedarfLaenderExist = false;

                //Sozialversicherungsträger
                Jahre[datentabelleIndex].AuszahlungenSozialversicherungstraeger = 0;
                Jahre[datentabelleIndex].EinzahlungenSozialversicherungstraeger = 0;
                Jahre[datentabelleIndex].NettofinanzierungsbedarfSozialversicherungstraeger = 0;

                AuszahlungenSozialversicherungstraegerExist = false;
                EinzahlungenSozialversicherungstraegerExist = false;
                NettofinanzierungsbedarfSozialversicherungstraegerExist = false;
            }

            // Jede Körperschaft einzeln verrechnen
            foreach (var koerperschaft in Wertebereichslisten.GetKoerperschaften())
            {
                #region Projekt

                // Ist die Ebene sichtbar?
                if (projekt.IsEnabled)
                {
                    // Hat die Ebene ein repräsentatives Jahr?
                    if (projekt.RepraesentativesJahr == YesNoUndefined.Yes)
                    {
                        // Called before any table is read below. Because it sits inside the
                        // foreach loop, it runs once per Körperschaft while the project uses a
                        // representative year.
                        projekt.Gesamtberechnung.UpdateCalculations();

                        // Haushaltsjahre
                        DataTable datenTabelle = null;
                        // Declared per Körperschaft pass as null and false. A name that matches no
                        // switch case leaves the table null, and the check further down then skips
                        // every year of that pass.
                        bool eintragAktiv = false;
                        // EU projects process Dauer years; other projects process the smaller of
                        // Dauer and BetrachtgungszeitraumStandard. The bound is inclusive, so
                        // subtracting one turns the count into the last index. With Dauer 3 and a
                        // larger standard the indices are 0, 1 and 2. Dauer 0 runs no pass. Index
                        // i writes to Jahre[i], the row for the starting year plus i.
                        for (var repraesentativesJahreIndex = 0;
                            repraesentativesJahreIndex <= (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben
                                ? projekt.Dauer
                                : Math.Min(projekt.Dauer, BedeckungErlaeuterungen.BetrachtgungszeitraumStandard)) - 1;
                            repraesentativesJahreIndex++)
                        {
                            // Both sums start at zero for each year. A cell that fails to parse
                            // adds nothing, and a year without an active table keeps its reset
                            // zeros.
                            decimal summeEinzahlungen = 0;
                            decimal summeAuszahlungen = 0;
                            // Shared out-target for the two payments-in cells. TryParse writes it
                            // on every call, but its value is used only when parsing succeeds.
                            decimal haushaltsItemEinzahlung;

                            // Selects the table and its enabled switch from the project's overall
                            // calculation. The choice depends only on koerperschaft, so every year
                            // of this pass reads the same table.
                            switch (koerperschaft)
                            {
                                #region Bund

                                case "Bund":

                                    datenTabelle = projekt.Gesamtberechnung.BundDataTable;
                                    eintragAktiv = projekt.Gesamtberechnung.IsBundDataTableEnabled;

                                    break;

                                #endregion Bund

                                #region Länder

                                case "Länder":

                                    datenTabelle = projekt.Gesamtberechnung.LaenderDataTable;
                                    eintragAktiv = projekt.Gesamtberechnung.IsLaenderDataTableEnabled;

                                    break;

                                #endregion Länder

                                #region Gemeinden

                                case "Gemeinden":

                                    datenTabelle = projekt.Gesamtberechnung.GemeindenDataTable;
                                    eintragAktiv = projekt.Gesamtberechnung.IsGemeindenDataTableEnabled;

                                    break;

                                #endregion Gemeinden

                                #region Sozialversicherungsträger

                                case "Sozialversicherungsträger":

                                    datenTabelle = projekt.Gesamtberechnung.SozialversicherungstraegerDataTable;
                                    eintragAktiv = projekt.Gesamtberechnung.IsSozialversicherungstraegerDataTableEnabled;

                                    break;

                                    #endregion Sozialversicherungsträger
                            }


                            // Years are skipped when the Körperschaft has no table or its table is
                            // switched off. Such years keep their zeros and are not enabled here,
                            // although rows 0 to 4 are already enabled by the reset.
                            if (datenTabelle != null && eintragAktiv)
                            {
                                // ab 3. Spalte (=Zeile 4): Gesamt
                                if (decimal.TryParse(datenTabelle.Rows[repraesentativesJahreIndex + 1][4].ToString(),
                                    out haushaltsItemEinzahlung))
                                    summeEinzahlungen = haushaltsItemEinzahlung;

                                // The table row is the year index plus one, so table row 0 is
                                // never read as a year; year index 2 reads row 3. Payments in are
                                // column 4 plus column 8. A failing first cell leaves the sum at
                                // 0, and a failing second cell leaves the first value alone.
                                if (decimal.TryParse(datenTabelle.Rows[repraesentativesJahreIndex + 1][8].ToString(),
                                    out haushaltsItemEinzahlung))
                                    summeEinzahlungen += haushaltsItemEinzahlung;

                                decimal haushaltsItemAuszahlung;
                                // Payments out are built the same way from columns 2 and 6: the
                                // first successful parse assigns and the second adds. Cells "120"
                                // and "30" give 150; cells "abc" and "30" give 30.
                                if (decimal.TryParse(datenTabelle.Rows[repraesentativesJahreIndex + 1][2].ToString(),
                                    out haushaltsItemAuszahlung))
                                    summeAuszahlungen = haushaltsItemAuszahlung;

                                if (decimal.TryParse(datenTabelle.Rows[repraesentativesJahreIndex + 1][6].ToString(),
                                    out haushaltsItemAuszahlung))
                                    summeAuszahlungen += haushaltsItemAuszahlung;

                                // Marks the row as used. For indices 0 to 4 this repeats what the
                                // reset did; for later indices it is what makes the year visible.
                                Jahre[repraesentativesJahreIndex].IsEnabled = true;

                                // Writes the sums only to the fields of the current Körperschaft.
                                // Table values are stored as parsed, without GetRoundedValue,
                                // unlike the other branches. The = replaces the zeros from the
                                // reset, and the running-cost branch later in the same
                                // Körperschaft pass adds onto these values.
                                switch (koerperschaft)
                                {
                                    #region Bund

                                    case "Bund":
                                        Jahre[repraesentativesJahreIndex].AuszahlungenBund = summeAuszahlungen;
                                        Jahre[repraesentativesJahreIndex].EinzahlungenBund = summeEinzahlungen;
                                        // Net need is payments in minus payments out, so 100 in
                                        // and 250 out give −150. It is read back from the row just
                                        // written, so it always matches the two stored values.
                                        Jahre[repraesentativesJahreIndex].NettofinanzierungsbedarfBund = Jahre[repraesentativesJahreIndex].EinzahlungenBund -
                                                                                      Jahre[repraesentativesJahreIndex].AuszahlungenBund;

                                        // Flags accumulate with |= across every year and, within
                                        // one Körperschaft, across both the project and the
                                        // running-cost branches. A single non-zero year sets the
                                        // flag for the whole run, and only the reset at the start
                                        // of the next call clears it.
                                        AuszahlungenBundExist |= Jahre[repraesentativesJahreIndex].AuszahlungenBund != 0;
                                        EinzahlungenBundExist |= Jahre[repraesentativesJahreIndex].EinzahlungenBund != 0;
                                        NettofinanzierungsbedarfBundExist |=
                                            Jahre[repraesentativesJahreIndex].NettofinanzierungsbedarfBund != 0;

                                        break;

                                    #endregion Bund

                                    #region Gemeinden

                                    // Same pattern as Bund, applied to the Gemeinden fields and
                                    // flags. The four cases differ only in the row fields and
                                    // flags they touch, so a change to one case needs the same
                                    // change in the other three.
                                    case "Gemeinden":
                                        Jahre[repraesentativesJahreIndex].AuszahlungenGemeinden =
                                            summeAuszahlungen;
                                        Jahre[repraesentativesJahreIndex].EinzahlungenGemeinden =
                                            summeEinzahlungen;
                                        Jahre[repraesentativesJahreIndex].NettofinanzierungsbedarfGemeinden =
                                            Jahre[repraesentativesJahreIndex].EinzahlungenGemeinden -
                                            Jahre[repraesentativesJahreIndex].AuszahlungenGemeinden;

                                        AuszahlungenGemeindenExist |=
                                            Jahre[repraesentativesJahreIndex].AuszahlungenGemeinden != 0;
                                        EinzahlungenGemeindenExist |=
                                            Jahre[repraesentativesJahreIndex].EinzahlungenGemeinden != 0;
                                        NettofinanzierungsbedarfGemeindenExist |=
                                            Jahre[repraesentativesJahreIndex].NettofinanzierungsbedarfGemeinden != 0;
                                        break;

                                    #endregion Gemeinden

                                    #region Länder

                                    case "Länder":
                                        Jahre[repraesentativesJahreIndex].AuszahlungenLaender = summeAuszahlungen;
                                        Jahre[repraesentativesJahreIndex].EinzahlungenLaender =
                                            summeEinzahlungen;
                                        Jahre[repraesentativesJahreIndex].NettofinanzierungsbedarfLaender =
                                            Jahre[repraesentativesJahreIndex].EinzahlungenLaender -
                                            Jahre[repraesentativesJahreIndex].AuszahlungenLaender;

                                        AuszahlungenLaenderExist |=
                                            Jahre[repraesentativesJahreIndex].AuszahlungenLaender != 0;
                                        EinzahlungenLaenderExist |=
                                            Jahre[repraesentativesJahreIndex].EinzahlungenLaender != 0;
                                        NettofinanzierungsbedarfLaenderExist |=
                                            Jahre[repraesentativesJahreIndex].NettofinanzierungsbedarfLaender != 0;
                                        break;

                                    #endregion Länder

                                    #region Sozialversicherungsträger

                                    case "Sozialversicherungsträger":
                                        Jahre[repraesentativesJahreIndex].AuszahlungenSozialversicherungstraeger =
                                            summeAuszahlungen;
                                        Jahre[repraesentativesJahreIndex].EinzahlungenSozialversicherungstraeger =
                                            summeEinzahlungen;
                                        Jahre[repraesentativesJahreIndex].NettofinanzierungsbedarfSozialversicherungstraeger =
                                            Jahre[repraesentativesJahreIndex].EinzahlungenSozialversicherungstraeger -
                                            Jahre[repraesentativesJahreIndex].AuszahlungenSozialversicherungstraeger;

                                        AuszahlungenSozialversicherungstraegerExist |=
                                            Jahre[repraesentativesJahreIndex].AuszahlungenSozialversicherungstraeger != 0;
                                        EinzahlungenSozialversicherungstraegerExist |=
                                            Jahre[repraesentativesJahreIndex].EinzahlungenSozialversicherungstraeger != 0;
                                        NettofinanzierungsbedarfSozialversicherungstraegerExist |=
                                            Jahre[repraesentativesJahreIndex].NettofinanzierungsbedarfSozialversicherungstraeger != 0;
                                        break;

                                        #endregion Sozialversicherungsträger
                                }
                            }
                        }
                    }
                    else
                    {
                        // Jeden Haushalt des Projekts durchgehen
                        for (var projektIndex = 0;
                            projektIndex <= (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben
                                ? projekt.Dauer
                                : Math.Min(projekt.Dauer, BedeckungErlaeuterungen.BetrachtgungszeitraumStandard)) - 1;
                            projektIndex++)
                        {
                            // Without a representative year, each project year is summed from the
                            // individual sections. Each section is queried for the absolute year
                            // LaufendesFinanzjahr + projektIndex and this Körperschaft. All six
                            // accumulators start at zero for each year, so a disabled section
                            // contributes nothing.
                            decimal sonstigerHaushaltsaufwaenderEinzahlung = 0;
                            decimal sonstigerHaushaltsaufwaenderAuszahlung = 0;
                            decimal betrieblicherSachaufwandAuszahlung = 0;
                            decimal personalaufwandAuszahlung = 0;
                            decimal werkleistungenAuszahlung = 0;
                            // Receives the Transferaufwand sums below, and the switch adds it to
                            // the payments-out total, not to payments in.
                            decimal transferHaushaltsaufwaenderEinzahlung = 0;

                            #region EoVT

                            if (projekt.EoVT.IsEnabled)
                            {
                                // For EoVT both the negative and the positive payments-in sums are
                                // added, so the signs come from the section's own methods. A
                                // negative result lowers payments in.
                                sonstigerHaushaltsaufwaenderEinzahlung +=
                                    projekt.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + projektIndex,
                                        koerperschaft);
                                sonstigerHaushaltsaufwaenderEinzahlung +=
                                    projekt.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + projektIndex,
                                        koerperschaft);
                            }

                            #endregion EoVT

                            #region Investitionen

                            if (projekt.Investitionen.IsEnabled)
                            {
                                // For each item in GetaetigteInvestitionen, the item supplies a
                                // pair of amounts for the year and Körperschaft. ErhoehungsBetrag
                                // goes to payments in; VerringerungsBetrag is added to the
                                // betrieblicher Sachaufwand accumulator and so counts as payments
                                // out.
                                foreach (Investition investition in projekt.Investitionen.GetaetigteInvestitionen)
                                {
                                    var hhi = investition.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + projektIndex, koerperschaft);
                                    sonstigerHaushaltsaufwaenderEinzahlung += hhi.ErhoehungsBetrag;
                                    betrieblicherSachaufwandAuszahlung += hhi.VerringerungsBetrag;
                                }
                            }

                            #endregion Investitionen

                            #region Sonstige

                            if (projekt.Sonstige.IsEnabled)
                            {
                                foreach (
                                    SonstigerAufwandOderErtrag sonstigerAufwand in
                                    projekt.Sonstige.GetaetigteAufwendungenUndErtraege)
                                {
                                    // Other expenses and revenues split the same way:
                                    // ErhoehungsBetrag goes to payments in, and
                                    // VerringerungsBetrag goes into the separate accumulator for
                                    // other payments out.
                                    var hhi = sonstigerAufwand.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + projektIndex,
                                        koerperschaft);
                                    sonstigerHaushaltsaufwaenderEinzahlung += hhi.ErhoehungsBetrag;
                                    sonstigerHaushaltsaufwaenderAuszahlung += hhi.VerringerungsBetrag;
                                }
                            }

                            #endregion Sonstige

                            #region Personalaufwand

                            if (projekt.Personalaufwand.IsEnabled)
                            {
                                // The personnel, operating, contract-work and transfer sections
                                // each contribute the sum of their negative and positive payments
                                // out for the year. Each has its own accumulator so that it can be
                                // rounded separately in the switch below.
                                personalaufwandAuszahlung +=
                                    projekt.Personalaufwand.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + projektIndex,
                                        koerperschaft);
                                personalaufwandAuszahlung +=
                                    projekt.Personalaufwand.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + projektIndex,
                                        koerperschaft);
                            }

                            #endregion Personalaufwand

                            #region Betrieblicher Sachaufwand

                            if (projekt.BetrieblicherSachaufwand.IsEnabled)
                            {
                                betrieblicherSachaufwandAuszahlung +=
                                    projekt.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(
                                        LaufendesFinanzjahr + projektIndex, koerperschaft);
                                betrieblicherSachaufwandAuszahlung +=
                                    projekt.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(
                                        LaufendesFinanzjahr + projektIndex, koerperschaft);
                            }

                            #endregion Betrieblicher Sachaufwand

                            #region Werkleistungen

                            if (projekt.Werkleistungen.IsEnabled)
                            {
                                werkleistungenAuszahlung +=
                                    projekt.Werkleistungen.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + projektIndex,
                                        koerperschaft);
                                werkleistungenAuszahlung +=
                                    projekt.Werkleistungen.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + projektIndex,
                                        koerperschaft);
                            }

                            #endregion Werkleistungen

                            #region Transferaufwand

                            if (projekt.Transferaufwand.IsEnabled)
                            {
                                transferHaushaltsaufwaenderEinzahlung +=
                                    projekt.Transferaufwand.GetSummeNegativeAuszahlungen(
                                        LaufendesFinanzjahr + projektIndex, koerperschaft);
                                transferHaushaltsaufwaenderEinzahlung +=
                                    projekt.Transferaufwand.GetSummePositiveAuszahlungen(
                                        LaufendesFinanzjahr + projektIndex, koerperschaft);
                            }

                            #endregion Transferaufwand

                            // Enabled for every processed year, even when all the sums come out
                            // zero.
                            Jahre[projektIndex].IsEnabled = true;

                            switch (koerperschaft)
                            {
                                #region Bund

                                case "Bund":
                                    // Payments out are the sum of five separately rounded parts:
                                    // operating including investment reductions, personnel, other,
                                    // transfer and contract work. Rounding each part before adding
                                    // can give a total that differs from rounding the exact total;
                                    // if GetRoundedValue rounded to whole units, parts 0.4 and 0.4
                                    // would give 0 instead of 1.
                                    Jahre[projektIndex].AuszahlungenBund = BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                               BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung) +
                                                               BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung) +
                                                               BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderEinzahlung) +
                                                               BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    // Payments in are the rounded sum of EoVT, investment
                                    // increases and other revenues, all collected in one
                                    // accumulator and rounded once.
                                    Jahre[projektIndex].EinzahlungenBund = BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    // Recomputed from the values just stored, so for the project
                                    // part it always equals payments in minus payments out. The
                                    // running-cost branch recomputes it again after adding its
                                    // share.
                                    Jahre[projektIndex].NettofinanzierungsbedarfBund = Jahre[projektIndex].EinzahlungenBund -
                                                                         Jahre[projektIndex].AuszahlungenBund;

                                    AuszahlungenBundExist |= Jahre[projektIndex].AuszahlungenBund != 0;
                                    EinzahlungenBundExist |= Jahre[projektIndex].EinzahlungenBund != 0;
                                    NettofinanzierungsbedarfBundExist |= Jahre[projektIndex].NettofinanzierungsbedarfBund != 0;

                                    break;

                                #endregion Bund

                                #region Gemeinden

                                case "Gemeinden":
                                    Jahre[projektIndex].AuszahlungenGemeinden =
                                        BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderEinzahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[projektIndex].EinzahlungenGemeinden =
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[projektIndex].NettofinanzierungsbedarfGemeinden =
                                        Jahre[projektIndex].EinzahlungenGemeinden -
                                        Jahre[projektIndex].AuszahlungenGemeinden;

                                    AuszahlungenGemeindenExist |=
                                        Jahre[projektIndex].AuszahlungenGemeinden != 0;
                                    EinzahlungenGemeindenExist |=
                                        Jahre[projektIndex].EinzahlungenGemeinden != 0;
                                    NettofinanzierungsbedarfGemeindenExist |=
                                        Jahre[projektIndex].NettofinanzierungsbedarfGemeinden != 0;
                                    break;

                                #endregion Gemeinden

                                #region Länder

                                case "Länder":
                                    Jahre[projektIndex].AuszahlungenLaender =
                                        BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderEinzahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[projektIndex].EinzahlungenLaender =
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[projektIndex].NettofinanzierungsbedarfLaender =
                                        Jahre[projektIndex].EinzahlungenLaender -
                                        Jahre[projektIndex].AuszahlungenLaender;

                                    AuszahlungenLaenderExist |=
                                        Jahre[projektIndex].AuszahlungenLaender != 0;
                                    EinzahlungenLaenderExist |=
                                        Jahre[projektIndex].EinzahlungenLaender != 0;
                                    NettofinanzierungsbedarfLaenderExist |=
                                        Jahre[projektIndex].NettofinanzierungsbedarfLaender != 0;
                                    break;

                                #endregion Länder

                                #region Sozialversicherungsträger

                                case "Sozialversicherungsträger":
                                    Jahre[projektIndex].AuszahlungenSozialversicherungstraeger =
                                        BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderEinzahlung) +
                                        BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[projektIndex].EinzahlungenSozialversicherungstraeger =
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[projektIndex].NettofinanzierungsbedarfSozialversicherungstraeger =
                                        Jahre[projektIndex].EinzahlungenSozialversicherungstraeger -
                                        Jahre[projektIndex].AuszahlungenSozialversicherungstraeger;

                                    AuszahlungenSozialversicherungstraegerExist |=
                                        Jahre[projektIndex].AuszahlungenSozialversicherungstraeger != 0;
                                    EinzahlungenSozialversicherungstraegerExist |=
                                        Jahre[projektIndex].EinzahlungenSozialversicherungstraeger != 0;
                                    NettofinanzierungsbedarfSozialversicherungstraegerExist |=
                                        Jahre[projektIndex].NettofinanzierungsbedarfSozialversicherungstraeger != 0;
                                    break;

                                    #endregion Sozialversicherungsträger
                            }
                        }
                    }
                }

                #endregion Projekt

                #region Laufende Folgekosten

                // Ist die Ebene sichtbar?
                if (FinanzenModel.LaufendeAuswirkungen.IsEnabled)
                {
                    // Hat die Ebene ein repräsentatives Jahr?
                    if (FinanzenModel.LaufendeAuswirkungen.RepraesentativesJahr == YesNoUndefined.Yes)
                    {
                        // With a representative running-cost year, every amount is computed once
                        // for LaufendesFinanzjahr and then added to each running-cost year in the
                        // loop further down. Only the valorised personnel part changes from year
                        // to year; all the other parts are the same for every year.
                        decimal sonstigerHaushaltsaufwaenderEinzahlung = 0;
                        decimal sonstigerHaushaltsaufwaenderAuszahlung = 0;
                        decimal transferHaushaltsaufwaenderAuszahlung = 0;
                        decimal betrieblicherSachaufwandAuszahlung = 0;
                        decimal personalaufwandAuszahlung = 0;
                        // Collects personnel amounts that the distribution loop multiplies by a
                        // per-year valorisation factor. personalaufwandAuszahlung, in contrast, is
                        // carried into every year unchanged.
                        decimal personalaufwandEinNachValorisieren = 0;
                        decimal werkleistungenAuszahlung = 0;

                        #region EoVT

                        if (laufendeAuswirkungen.EoVT.IsEnabled)
                        {
                            // The EoVT, investment and other-item rules match the project branch,
                            // but every query here is for the single year LaufendesFinanzjahr
                            // rather than a running year index.
                            sonstigerHaushaltsaufwaenderEinzahlung += laufendeAuswirkungen.EoVT.GetSummeNegativeEinzahlungen(
                                LaufendesFinanzjahr, koerperschaft);
                            sonstigerHaushaltsaufwaenderEinzahlung += laufendeAuswirkungen.EoVT.GetSummePositiveEinzahlungen(
                                LaufendesFinanzjahr, koerperschaft);
                        }

                        #endregion EoVT

                        #region Investitionen

                        if (laufendeAuswirkungen.Investitionen.IsEnabled)
                        {
                            foreach (
                                Investition investition in
                                    laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                            {
                                var hhi = investition.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr, koerperschaft);
                                sonstigerHaushaltsaufwaenderEinzahlung += hhi.ErhoehungsBetrag;
                                betrieblicherSachaufwandAuszahlung += hhi.VerringerungsBetrag;
                            }
                        }

                        #endregion Investitionen

                        #region Sonstige

                        if (laufendeAuswirkungen.Sonstige.IsEnabled)
                        {
                            foreach (
                                SonstigerAufwandOderErtrag sonstigerAufwand in
                                    laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                            {
                                var hhi = sonstigerAufwand.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr, koerperschaft);
                                sonstigerHaushaltsaufwaenderEinzahlung += hhi.ErhoehungsBetrag;
                                sonstigerHaushaltsaufwaenderAuszahlung += hhi.VerringerungsBetrag;
                            }
                        }

                        #endregion Sonstige

                        #region Personalaufwand

                        if (laufendeAuswirkungen.Personalaufwand.IsEnabled)
                        {
                            // Instead of using the section's sum methods, this reads the first
                            // entry of Personalaufwand.Jahre item by item. That entry is cast with
                            // as Jahr, and nothing is added unless that year is enabled.
                            var jahr = laufendeAuswirkungen.Personalaufwand.Jahre[0] as Jahr;

                            if (jahr.IsEnabled)
                            {
                                // Matches with GetType() == typeof, so only items of exactly type
                                // PersonalaufwandFallzahl qualify; instances of derived types are
                                // skipped. Fallzahl items of this Körperschaft add their two EH
                                // amounts to the valorised part.
                                foreach (var item in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                                {
                                    var fallzahlItem = (PersonalaufwandFallzahl)item;
                                    if (fallzahlItem.Koerperschaft == koerperschaft)
                                    {
                                        personalaufwandEinNachValorisieren += fallzahlItem.PersonalaufwendungenEH;
                                        personalaufwandEinNachValorisieren += fallzahlItem.PbbsaAufwendungenEH;
                                    }
                                }

                                // Mitarbeiter items of this Körperschaft add their two EH amounts
                                // to the fixed personnel part, which is not valorised. The same
                                // exact-type matching applies.
                                foreach (var item in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandMitarbeiter)))
                                {
                                    var ma = (PersonalaufwandMitarbeiter)item;
                                    if (ma.Koerperschaft == koerperschaft)
                                    {
                                        personalaufwandAuszahlung += ma.PersonalaufwendungenEH;
                                        personalaufwandAuszahlung += ma.PbbsaAufwendungenEH;
                                    }
                                }

                                // Vbae items are treated like Fallzahl items: their two EH amounts
                                // go into the valorised part.
                                foreach (var item in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                                {
                                    var vb = (PersonalaufwandVbae)item;
                                    if (vb.Koerperschaft == koerperschaft)
                                    {
                                        personalaufwandEinNachValorisieren += vb.PersonalaufwendungenEH;
                                        personalaufwandEinNachValorisieren += vb.PbbsaAufwendungenEH;
                                    }
                                }
                            }
                        }

                        #endregion Personalaufwand

                        #region Betrieblicher Sachaufwand

                        if (FinanzenModel.LaufendeAuswirkungen.BetrieblicherSachaufwand.IsEnabled)
                        {
                            // Reads through FinanzenModel.LaufendeAuswirkungen and the backing
                            // field laufendesFinanzjahr. The field holds the same year that the
                            // LaufendesFinanzjahr property returns.
                            betrieblicherSachaufwandAuszahlung +=
                                laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(
                                    laufendesFinanzjahr, koerperschaft);
                            betrieblicherSachaufwandAuszahlung +=
                                laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(
                                    laufendesFinanzjahr, koerperschaft);
                        }

                        #endregion Betrieblicher Sachaufwand

                        #region Werkleistungen

                        if (laufendeAuswirkungen.Werkleistungen.IsEnabled)
                        {
                            werkleistungenAuszahlung +=
                                laufendeAuswirkungen.Werkleistungen.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr,
                                    koerperschaft);
                            werkleistungenAuszahlung +=
                                laufendeAuswirkungen.Werkleistungen.GetSummePositiveAuszahlungen(LaufendesFinanzjahr,
                                    koerperschaft);
                        }

                        #endregion Werkleistungen

                        #region Transferaufwand

                        if (laufendeAuswirkungen.Transferaufwand.IsEnabled)
                        {
                            // Both Transferaufwand sums go into the transfer accumulator, which
                            // the switch below adds to payments out.
                            transferHaushaltsaufwaenderAuszahlung +=
                                laufendeAuswirkungen.Transferaufwand.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr,
                                    koerperschaft);
                            transferHaushaltsaufwaenderAuszahlung +=
                                laufendeAuswirkungen.Transferaufwand.GetSummePositiveAuszahlungen(LaufendesFinanzjahr,
                                    koerperschaft);
                        }

                        #endregion Transferaufwand

                        // Das repräsentative Jahr auf jedes Jahr der laufenden Folgekosten übertragen
                        for (var folgekostenIndex = 0;
                            folgekostenIndex <= (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben
                                ? laufendeAuswirkungen.Dauer
                                : Math.Min(laufendeAuswirkungen.Dauer, BedeckungErlaeuterungen.BetrachtgungszeitraumStandard)) - 1;
                            folgekostenIndex++)
                        {
                            // The loop bound follows the same EU and BetrachtgungszeitraumStandard
                            // rule as the project loops, using laufendeAuswirkungen.Dauer.
                            // Running-cost year i lands in Jahre[i], the same row as project year
                            // i, so the two are combined in one row.
                            Jahre[folgekostenIndex].IsEnabled = true;

                            switch (koerperschaft)
                            {
                                #region Bund

                                case "Bund":
                                    // Adds with += onto the project values already in the row. The
                                    // factor's argument, LaufendesFinanzjahr + i −
                                    // (LaufendesFinanzjahr − Valorisierungsbasisjahr), reduces to
                                    // Valorisierungsbasisjahr + i: index 0 uses the factor of the
                                    // base year itself and index 2 that of the base year plus 2,
                                    // whatever the fiscal year is. The fixed and valorised
                                    // personnel amounts are added before rounding, so they form
                                    // one rounded part.
                                    Jahre[folgekostenIndex].AuszahlungenBund += BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                                   BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung + personalaufwandEinNachValorisieren *
                                                                       Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + folgekostenIndex - (LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)))
                                                                   + BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung)
                                                                   + BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderAuszahlung) +
                                                                   BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    // Payments in from the representative year are added unchanged
                                    // to every running-cost year.
                                    Jahre[folgekostenIndex].EinzahlungenBund +=
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    // Recomputed from the accumulated totals, so the net figure
                                    // covers project and running costs together, not only the part
                                    // added here.
                                    Jahre[folgekostenIndex].NettofinanzierungsbedarfBund = Jahre[folgekostenIndex].EinzahlungenBund -
                                                                               Jahre[folgekostenIndex].AuszahlungenBund;

                                    // Also uses |= here, so a Körperschaft flagged by the project
                                    // branch stays flagged even if its running costs are zero.
                                    AuszahlungenBundExist |= Jahre[folgekostenIndex].AuszahlungenBund != 0;
                                    EinzahlungenBundExist |= Jahre[folgekostenIndex].EinzahlungenBund != 0;
                                    NettofinanzierungsbedarfBundExist |=
                                        Jahre[folgekostenIndex].NettofinanzierungsbedarfBund != 0;
                                    break;

                                #endregion Bund

                                #region Gemeinden

                                case "Gemeinden":
                                    Jahre[folgekostenIndex].AuszahlungenGemeinden += BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                                        BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung + personalaufwandEinNachValorisieren *
                                                                            Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + folgekostenIndex - (LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)))
                                                                        + BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung)
                                                                        + BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderAuszahlung) +
                                                                        BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[folgekostenIndex].EinzahlungenGemeinden +=
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[folgekostenIndex].NettofinanzierungsbedarfGemeinden =
                                        Jahre[folgekostenIndex].EinzahlungenGemeinden -
                                        Jahre[folgekostenIndex].AuszahlungenGemeinden;

                                    AuszahlungenGemeindenExist |= Jahre[folgekostenIndex].AuszahlungenGemeinden != 0;
                                    EinzahlungenGemeindenExist |= Jahre[folgekostenIndex].EinzahlungenGemeinden != 0;
                                    NettofinanzierungsbedarfGemeindenExist |=
                                        Jahre[folgekostenIndex].NettofinanzierungsbedarfGemeinden != 0;
                                    break;

                                #endregion Gemeinden

                                #region Länder

                                case "Länder":
                                    Jahre[folgekostenIndex].AuszahlungenLaender += BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                                     BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung + personalaufwandEinNachValorisieren *
                                                                         Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + folgekostenIndex - (LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)))
                                                                     + BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung)
                                                                     + BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderAuszahlung) +
                                                                     BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[folgekostenIndex].EinzahlungenLaender +=
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[folgekostenIndex].NettofinanzierungsbedarfLaender =
                                        Jahre[folgekostenIndex].EinzahlungenLaender -
                                        Jahre[folgekostenIndex].AuszahlungenLaender;

                                    AuszahlungenLaenderExist |= Jahre[folgekostenIndex].AuszahlungenLaender != 0;
                                    EinzahlungenLaenderExist |= Jahre[folgekostenIndex].EinzahlungenLaender != 0;
                                    NettofinanzierungsbedarfLaenderExist |= Jahre[folgekostenIndex].NettofinanzierungsbedarfLaender != 0;
                                    break;

                                #endregion Länder

                                #region Sozialversicherungsträger

                                case "Sozialversicherungsträger":
                                    Jahre[folgekostenIndex].AuszahlungenSozialversicherungstraeger += BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                                        BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung + personalaufwandEinNachValorisieren *
                                                                            Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + folgekostenIndex - (LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)))
                                                                        + BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung)
                                                                        + BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderAuszahlung) +
                                                                        BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[folgekostenIndex].EinzahlungenSozialversicherungstraeger +=
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[folgekostenIndex].NettofinanzierungsbedarfSozialversicherungstraeger =
                                        Jahre[folgekostenIndex].EinzahlungenSozialversicherungstraeger -
                                        Jahre[folgekostenIndex].AuszahlungenSozialversicherungstraeger;

                                    AuszahlungenSozialversicherungstraegerExist |= Jahre[folgekostenIndex].AuszahlungenSozialversicherungstraeger != 0;
                                    EinzahlungenSozialversicherungstraegerExist |= Jahre[folgekostenIndex].EinzahlungenSozialversicherungstraeger != 0;
                                    NettofinanzierungsbedarfSozialversicherungstraegerExist |=
                                        Jahre[folgekostenIndex].NettofinanzierungsbedarfSozialversicherungstraeger != 0;
                                    break;

                                    #endregion Sozialversicherungsträger
                            }

                            // Called after this Körperschaft's fields for the row are written,
                            // once per running-cost year on every Körperschaft pass. Rows reached
                            // only by the project branch do not get this call in this method.
                            Jahre[folgekostenIndex].UpdateNettofinanzierungsbedarfGesamt();
                        }
                    }
                    else
                    {
                        // Jeden Haushalt der laufenden Folgekosten durchgehen
                        for (var folgekostenIndex = 0;
                            folgekostenIndex <= (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben
                                ? laufendeAuswirkungen.Dauer
                                : Math.Min(laufendeAuswirkungen.Dauer, BedeckungErlaeuterungen.BetrachtgungszeitraumStandard)) - 1;
                            folgekostenIndex++)
                        {
                            // Without a representative year, each running-cost year is summed from
                            // the sections for its own absolute year, exactly as in the project
                            // branch. Personalaufwand is read through its sum methods, and no
                            // valorisation factor is applied.
                            decimal sonstigerHaushaltsaufwaenderEinzahlung = 0;
                            decimal sonstigerHaushaltsaufwaenderAuszahlung = 0;
                            // Collects the Transferaufwand sums and is added to payments out, as
                            // in the project branch.
                            decimal transferHaushaltsaufwaenderEinzahlung = 0;
                            decimal betrieblicherSachaufwandAuszahlung = 0;
                            decimal personalaufwandAuszahlung = 0;
                            decimal werkleistungenAuszahlung = 0;

                            #region EoVT

                            if (laufendeAuswirkungen.EoVT.IsEnabled)
                            {
                                sonstigerHaushaltsaufwaenderEinzahlung +=
                                    laufendeAuswirkungen.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + folgekostenIndex,
                                        koerperschaft);
                                sonstigerHaushaltsaufwaenderEinzahlung +=
                                    laufendeAuswirkungen.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + folgekostenIndex,
                                        koerperschaft);
                            }

                            #endregion EoVT

                            #region Investitionen

                            if (laufendeAuswirkungen.Investitionen.IsEnabled)
                            {
                                foreach (
                                    Investition investition in
                                        laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                                {
                                    var hhi = investition.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                                    sonstigerHaushaltsaufwaenderEinzahlung += hhi.ErhoehungsBetrag;
                                    betrieblicherSachaufwandAuszahlung += hhi.VerringerungsBetrag;
                                }
                            }

                            #endregion Investitionen

                            #region Sonstige

                            if (laufendeAuswirkungen.Sonstige.IsEnabled)
                            {
                                foreach (
                                    SonstigerAufwandOderErtrag sonstigerAufwand in
                                        laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                                {
                                    var hhi = sonstigerAufwand.GetDoppelHaushaltsItemFH(LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                                    sonstigerHaushaltsaufwaenderEinzahlung += hhi.ErhoehungsBetrag;
                                    sonstigerHaushaltsaufwaenderAuszahlung += hhi.VerringerungsBetrag;
                                }
                            }

                            #endregion Sonstige

                            #region Personalaufwand

                            if (laufendeAuswirkungen.Personalaufwand.IsEnabled)
                            {
                                personalaufwandAuszahlung +=
                                    laufendeAuswirkungen.Personalaufwand.GetSummeNegativeAuszahlungen(
                                        LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                                personalaufwandAuszahlung +=
                                    laufendeAuswirkungen.Personalaufwand.GetSummePositiveAuszahlungen(
                                        LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                            }

                            #endregion Personalaufwand

                            #region Betrieblicher Sachaufwand

                            if (laufendeAuswirkungen.BetrieblicherSachaufwand.IsEnabled)
                            {
                                betrieblicherSachaufwandAuszahlung +=
                                    laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(
                                        LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                                betrieblicherSachaufwandAuszahlung +=
                                    laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(
                                        LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                            }

                            #endregion Betrieblicher Sachaufwand

                            #region Werkleistungen

                            if (laufendeAuswirkungen.Werkleistungen.IsEnabled)
                            {
                                werkleistungenAuszahlung +=
                                    laufendeAuswirkungen.Werkleistungen.GetSummeNegativeAuszahlungen(
                                        LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                                werkleistungenAuszahlung +=
                                    laufendeAuswirkungen.Werkleistungen.GetSummePositiveAuszahlungen(
                                        LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                            }

                            #endregion Werkleistungen

                            #region Transferaufwand

                            if (laufendeAuswirkungen.Transferaufwand.IsEnabled)
                            {
                                transferHaushaltsaufwaenderEinzahlung +=
                                    laufendeAuswirkungen.Transferaufwand.GetSummeNegativeAuszahlungen(
                                        LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                                transferHaushaltsaufwaenderEinzahlung +=
                                    laufendeAuswirkungen.Transferaufwand.GetSummePositiveAuszahlungen(
                                        LaufendesFinanzjahr + folgekostenIndex, koerperschaft);
                            }

                            #endregion Transferaufwand

                            // Enabled for every processed running-cost year, even when its sums
                            // are zero.
                            Jahre[folgekostenIndex].IsEnabled = true;

                            switch (koerperschaft)
                            {
                                #region Bund

                                case "Bund":
                                    // Again adds with += onto the project values, using the same
                                    // five separately rounded payments-out parts as the project
                                    // branch. Unlike the representative case, personnel is one
                                    // rounded part with no factor.
                                    Jahre[folgekostenIndex].AuszahlungenBund += BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                                   BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung)
                                                                   + BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung)
                                                                   + BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderEinzahlung) +
                                                                   BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[folgekostenIndex].EinzahlungenBund +=
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    // The net figure is recomputed from the combined project and
                                    // running-cost totals in this row.
                                    Jahre[folgekostenIndex].NettofinanzierungsbedarfBund = Jahre[folgekostenIndex].EinzahlungenBund -
                                                                               Jahre[folgekostenIndex].AuszahlungenBund;

                                    AuszahlungenBundExist |= Jahre[folgekostenIndex].AuszahlungenBund != 0;
                                    EinzahlungenBundExist |= Jahre[folgekostenIndex].EinzahlungenBund != 0;
                                    NettofinanzierungsbedarfBundExist |=
                                        Jahre[folgekostenIndex].NettofinanzierungsbedarfBund != 0;
                                    break;

                                #endregion Bund

                                #region Gemeinden

                                case "Gemeinden":
                                    Jahre[folgekostenIndex].AuszahlungenGemeinden += BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                                        BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung)
                                                                        + BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung)
                                                                        + BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderEinzahlung) +
                                                                        BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[folgekostenIndex].EinzahlungenGemeinden +=
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[folgekostenIndex].NettofinanzierungsbedarfGemeinden =
                                        Jahre[folgekostenIndex].EinzahlungenGemeinden -
                                        Jahre[folgekostenIndex].AuszahlungenGemeinden;

                                    AuszahlungenGemeindenExist |= Jahre[folgekostenIndex].AuszahlungenGemeinden != 0;
                                    EinzahlungenGemeindenExist |= Jahre[folgekostenIndex].EinzahlungenGemeinden != 0;
                                    NettofinanzierungsbedarfGemeindenExist |=
                                        Jahre[folgekostenIndex].NettofinanzierungsbedarfGemeinden != 0;
                                    break;

                                #endregion Gemeinden

                                #region Länder

                                case "Länder":
                                    Jahre[folgekostenIndex].AuszahlungenLaender += BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                                     BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung)
                                                                     + BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung)
                                                                     + BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderEinzahlung) +
                                                                     BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[folgekostenIndex].EinzahlungenLaender +=
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[folgekostenIndex].NettofinanzierungsbedarfLaender =
                                        Jahre[folgekostenIndex].EinzahlungenLaender -
                                        Jahre[folgekostenIndex].AuszahlungenLaender;

                                    AuszahlungenLaenderExist |= Jahre[folgekostenIndex].AuszahlungenLaender != 0;
                                    EinzahlungenLaenderExist |= Jahre[folgekostenIndex].EinzahlungenLaender != 0;
                                    NettofinanzierungsbedarfLaenderExist |= Jahre[folgekostenIndex].NettofinanzierungsbedarfLaender != 0;
                                    break;

                                #endregion Länder

                                #region Sozialversicherungsträger

                                case "Sozialversicherungsträger":
                                    Jahre[folgekostenIndex].AuszahlungenSozialversicherungstraeger += BedeckungErlaeuterungen.GetRoundedValue(betrieblicherSachaufwandAuszahlung) +
                                                                        BedeckungErlaeuterungen.GetRoundedValue(personalaufwandAuszahlung)
                                                                        + BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderAuszahlung)
                                                                        + BedeckungErlaeuterungen.GetRoundedValue(transferHaushaltsaufwaenderEinzahlung) +
                                                                        BedeckungErlaeuterungen.GetRoundedValue(werkleistungenAuszahlung);
                                    Jahre[folgekostenIndex].EinzahlungenSozialversicherungstraeger +=
                                        BedeckungErlaeuterungen.GetRoundedValue(sonstigerHaushaltsaufwaenderEinzahlung);
                                    Jahre[folgekostenIndex].NettofinanzierungsbedarfSozialversicherungstraeger =
                                        Jahre[folgekostenIndex].EinzahlungenSozialversicherungstraeger -
                                        Jahre[folgekostenIndex].AuszahlungenSozialversicherungstraeger;

                                    AuszahlungenSozialversicherungstraegerExist |= Jahre[folgekostenIndex].AuszahlungenSozialversicherungstraeger != 0;
                                    EinzahlungenSozialversicherungstraegerExist |= Jahre[folgekostenIndex].EinzahlungenSozialversicherungstraeger != 0;
                                    NettofinanzierungsbedarfSozialversicherungstraegerExist |=
                                        Jahre[folgekostenIndex].NettofinanzierungsbedarfSozialversicherungstraeger != 0;
                                    break;

                                    #endregion Sozialversicherungsträger
                            }

                            // Same follow-up call as in the representative branch, made after each
                            // Körperschaft's figures for this running-cost year are written.
                            Jahre[folgekostenIndex].UpdateNettofinanzierungsbedarfGesamt();
                        }
                    }
                }

                #endregion Laufende Folgekosten
            }

            //ermittle wie viele Haushaltsjahre eingegeben wurden (indx==-1: kein Jahr ist vorhanden)
            var auszahlungenBundHHJahrIndex = -1;
            // These hold the list position of the only Körperschaft with non-zero payments out or
            // payments in: 0 Bund, 1 Gemeinden, 2 Länder, 3 Sozialversicherungsträger. They stay
            // −1 unless the matching counter is exactly 1.
            var einZahlungenBundHHJahrIndex = -1;

            //AuszahlungenCounter/EinzahlungenCounter: 0=kein Jahr, 1=eins, 2= mehrere Jahre
            AuszahlungenCounter = (new List<bool>()
            {
                AuszahlungenBundExist,
                AuszahlungenGemeindenExist,
                AuszahlungenLaenderExist,
                AuszahlungenSozialversicherungstraegerExist
            }).Count(item => item);
            // Counting the true flags gives a value from 0 to 4; Bund and Gemeinden both with
            // payments out give 2. With exactly one flag set, FindIndex returns its position, so
            // payments out only for Länder gives 2.
            if (AuszahlungenCounter == 1)
            {
                auszahlungenBundHHJahrIndex = (new List<bool>()
                {
                    AuszahlungenBundExist,
                    AuszahlungenGemeindenExist,
                    AuszahlungenLaenderExist,
                    AuszahlungenSozialversicherungstraegerExist
                }).FindIndex(item => item == true);
            }

            // Same count for payments in. The list must keep the Bund, Gemeinden, Länder,
            // Sozialversicherungsträger order of the payments-out list, or equal indices would not
            // mean the same body.
            EinzahlungenCounter = (new List<bool>()
            {
                EinzahlungenBundExist,
                EinzahlungenGemeindenExist,
                EinzahlungenLaenderExist,
                EinzahlungenSozialversicherungstraegerExist,
            }).Count(item => item);
            // FindIndex on a list with exactly one true entry always finds it, so the index is 0
            // to 3 whenever this block runs.
            if (EinzahlungenCounter == 1)
            {
                einZahlungenBundHHJahrIndex = (new List<bool>()
                {
                    EinzahlungenBundExist,
                    EinzahlungenGemeindenExist,
                    EinzahlungenLaenderExist,
                    EinzahlungenSozialversicherungstraegerExist
                }).FindIndex(item => item == true);
            }

            // Computed from its own four flags and not tied to the two indices; the rule below can
            // only raise it.
            NettofinanzierungsbedarfCounter = (new List<bool>()
            {
                NettofinanzierungsbedarfBundExist,
                NettofinanzierungsbedarfGemeindenExist,
                NettofinanzierungsbedarfLaenderExist,
                NettofinanzierungsbedarfSozialversicherungstraegerExist,
            }).Count(item => item);

            //wenn die AuszahlungenCounter/EinzahlungenCounter beide auf 1 stehen (jeweils ein Haushaltsjahr ist vorhanden), aber die Inhalte von verschiedenen Ebenen sind,
            //setze AuszahlungenCounter/EinzahlungenCounter auf mehrere Jahre(2), damit alle Summen gezeigt werden.
            if (AuszahlungenCounter == 1 && EinzahlungenCounter == 1)
            {
                // With payments out only for Bund (index 0) and payments in only for Länder (index
                // 2), both counters become 2 and the net counter becomes at least 2. If both
                // counters are 1 and point to the same body, all three counters keep their
                // computed values.
                if (auszahlungenBundHHJahrIndex != einZahlungenBundHHJahrIndex)
                {
                    AuszahlungenCounter = 2;
                    EinzahlungenCounter = 2;
                    // Math.Max keeps a net counter of 3 or 4, so this rule never lowers it.
                    NettofinanzierungsbedarfCounter = Math.Max(NettofinanzierungsbedarfCounter, 2);
                }
            }
        }

        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Moves the whole summary to a new starting year, keeping the rule that row i is the
            // starting year plus i; Jahre[3] gets neuesFinanzjahr + 3. This method does not call
            // UpdateCalculations, so the sections are queried with the new years only on the next
            // call.
            LaufendesFinanzjahr = neuesFinanzjahr;

            // Uses Jahre.Count rather than a fixed 31, so it renumbers whatever rows the list
            // holds.
            for (var i = 0; i < Jahre.Count; i++)
                Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
        }

        #endregion Public Methods
    }
}
