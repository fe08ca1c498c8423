/*
 * Collects yearly income and expense figures for one Koerperschaft, covering the current fiscal
 * year and the 30 years after it, and supplies the explanation text questions for each category.
 * UpdateCalculations finds the matching project record and running-effects record in FinanzenModel
 * by Koerperschaft. It zeroes every year and decides which years are enabled from the project
 * flag, the project duration and the Vorhabensart. It then copies the project values into each
 * year and adds the running-effects values on top. The Gesamt properties sum only enabled years.
 * The Exists flags record which categories have data, and DoRaiseModelPropertyChangedEvent keeps
 * their changes out of the model-level change event. UpdateLaufendesFinanzjahr renumbers every
 * year from a new start year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// A questionnaire parent element whose Jahre list carries the numbers and whose Children carry
    /// the free-text explanations; the labels depend on whether Koerperschaft equals "Bund".
    /// </summary>
    public class Ergebnishaushalt : ParentElement
    {
        /// <summary>
        /// Backing fields for the per-category Exists flags; only UpdateCalculations sets them,
        /// from the flags of the two source records.
        /// </summary>
        private bool betrieblicherSachaufwandExists;

        private bool ergebnishaushaltExists;

        private bool ertraegeExists;

        private bool personalaufwandExists;

        private bool sonstigeAufwendungenExists;

        private bool transferaufwandExists;

        private bool werkleistungenExists;

        /// <summary>
        /// Besides choosing labels, this value is the key for the Single lookups in
        /// UpdateCalculations, so exactly one project record and one running-effects record must
        /// carry it.
        /// </summary>
        public string Koerperschaft;

        /// <summary>
        /// Backing field of LaufendesFinanzjahr; the year rows keep their own numbers and are
        /// renumbered only through UpdateLaufendesFinanzjahr.
        /// </summary>
        protected int laufendesFinanzjahr;

        public Ergebnishaushalt(int laufendesFinanzjahr, string koerperschaft, FinanzenModel finanzenModel)
        {
            this.ID = "Ergebnishaushalt";
            // Only the exact string "Bund" selects the Ergebnishaushalt wording; any other value,
            // including null, gets "Kostenmäßige Auswirkungen".
            this.UserFriendlyName = (koerperschaft == "Bund"
                                         ? "Ergebnishaushalt"
                                         : "Kostenmäßige Auswirkungen");

            this.FinanzenModel = finanzenModel;
            this.Koerperschaft = koerperschaft;
            this.LaufendesFinanzjahr = laufendesFinanzjahr;

            // Builds 31 rows, i = 0 to 30 inclusive; with a start year of 2024 the rows are
            // numbered 2024 to 2054. UpdateCalculations indexes Jahre[0] through Jahre[30], so the
            // list must keep at least 31 entries.
            this.Jahre = new List<ErgebnishaushaltJahr>();
            for (int i = 0; i <= 30; i++)
            {
                this.Jahre.Add(new ErgebnishaushaltJahr(laufendesFinanzjahr + i, this));
            }

            // Six category explanation questions follow, each limited to 50000 characters and
            // shown with 8 rows; the Query label switches between Bund and non-Bund wording,
            // except for Werkleistungen, which has one label.
            this.Children.Add(
                new ErlaeuterungTextQuestion
                    {
                        ID = "ErgebnishaushaltErtraegeErlaeuterung",
                        MaxLength = 50000,
                        Query = (koerperschaft == "Bund" ? "Erträge" : "Erlöse"),
                        Rows = 8
                    });

            this.Children.Add(
                new ErlaeuterungTextQuestion
                    {
                        ID = "ErgebnishaushaltPersonalaufwandErlaeuterung",
                        MaxLength = 50000,
                        Query = (koerperschaft == "Bund" ? "Personalaufwand" : "Personalkosten"),
                        Rows = 8
                    });

            this.Children.Add(
                new ErlaeuterungTextQuestion
                    {
                        ID = "ErgebnishaushaltBetrieblicherSachaufwandErlaeuterung",
                        MaxLength = 50000,
                        Query = (koerperschaft == "Bund"
                                     ? "Betrieblicher Sachaufwand"
                                     : "Betriebliche Sachkosten"),
                        Rows = 8
                    });

            this.Children.Add(
                new ErlaeuterungTextQuestion
                    {
                        ID = "ErgebnishaushaltWerkleistungenErlaeuterung",
                        MaxLength = 50000,
                        Query = "Werkleistungen",
                        Rows = 8
                    });

            this.Children.Add(
                new ErlaeuterungTextQuestion
                    {
                        ID = "ErgebnishaushaltTransferaufwandErlaeuterung",
                        MaxLength = 50000,
                        Query = (koerperschaft == "Bund" ? "Transferaufwand" : "Transferkosten"),
                        Rows = 8
                    });

            this.Children.Add(
                new ErlaeuterungTextQuestion
                    {
                        ID = "ErgebnishaushaltSonstigeAufwendungenErlaeuterung",
                        MaxLength = 50000,
                        Query = (koerperschaft == "Bund"
                                     ? "Sonstige Aufwendungen"
                                     : "Sonstige Kosten"),
                        Rows = 8
                    });

            // The general explanation question takes its query and remark texts from the resource
            // file rather than from literals.
            this.Children.Add(
                new TextQuestionTextTopWithXamlRemark
                    {
                        ID = "ErgebnishaushaltErlaeuterung",
                        MaxLength = 50000,
                        Query = Resources.BedeckungErgebnishaushalt_Query,
                        Remark = Resources.BedeckungErgebnishaushalt_Remark,
                        Rows = 8
                    });
        }

        /// <summary>
        /// Same Bund switch as the constructor, but the text is read from resources on every call.
        /// </summary>
        public override string Name
        {
            get
            {
                return (this.Koerperschaft == "Bund"
                            ? Resources.Ergebnishaushalt
                            : Resources.KostenmaessigeAuswirkungen);
            }
        }

        /// <summary>
        /// Unlike LaufendesFinanzjahr, these Exists setters raise PropertyChanged on every
        /// assignment, even when the value does not change.
        /// </summary>
        public bool BetrieblicherSachaufwandExists
        {
            get
            {
                return this.betrieblicherSachaufwandExists;
            }
            set
            {
                this.betrieblicherSachaufwandExists = value;
                this.RaisePropertyChanged(() => this.BetrieblicherSachaufwandExists);
            }
        }

        public bool ErgebnishaushaltExists
        {
            get
            {
                return this.ergebnishaushaltExists;
            }
            set
            {
                this.ergebnishaushaltExists = value;
                this.RaisePropertyChanged(() => this.ErgebnishaushaltExists);
            }
        }

        public bool ErtraegeExists
        {
            get
            {
                return this.ertraegeExists;
            }
            set
            {
                this.ertraegeExists = value;
                this.RaisePropertyChanged(() => this.ErtraegeExists);
            }
        }

        /// <summary>
        /// Computed on each read; true when at least one enabled year has nonzero income and
        /// nonzero expenses. It has no setter and raises no notification of its own.
        /// </summary>
        public bool NettoertraegeExists
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Any(item => item.NettoertraegeExists);
            }
        }

        public bool PersonalaufwandExists
        {
            get
            {
                return this.personalaufwandExists;
            }
            set
            {
                this.personalaufwandExists = value;
                this.RaisePropertyChanged(() => this.PersonalaufwandExists);
            }
        }

        public bool SonstigeAufwendungenExists
        {
            get
            {
                return this.sonstigeAufwendungenExists;
            }
            set
            {
                this.sonstigeAufwendungenExists = value;
                this.RaisePropertyChanged(() => this.SonstigeAufwendungenExists);
            }
        }

        public bool TransferaufwandExists
        {
            get
            {
                return this.transferaufwandExists;
            }
            set
            {
                this.transferaufwandExists = value;
                this.RaisePropertyChanged(() => this.TransferaufwandExists);
            }
        }

        public bool WerkleistungenExists
        {
            get
            {
                return this.werkleistungenExists;
            }
            set
            {
                this.werkleistungenExists = value;
                this.RaisePropertyChanged(() => this.WerkleistungenExists);
            }
        }

        /// <summary>
        /// Each Gesamt property adds up only years with IsEnabled set, so values in disabled years
        /// are ignored; with five enabled years of 100 expenses each, AufwendungenGesamt is 500.
        /// All of them are computed on read and do not raise notifications here.
        /// </summary>
        public decimal AufwendungenGesamt
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.AufwendungenGesamt);
            }
        }

        public decimal BetrieblicherSachaufwandGesamt
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.BetrieblicherSachaufwand);
            }
        }

        public decimal ErtraegeGesamt
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Ertraege);
            }
        }

        /// <summary>
        /// Each year's Nettoergebnis is its income minus its expenses, so this total equals
        /// ErtraegeGesamt minus AufwendungenGesamt over the same enabled years.
        /// </summary>
        public decimal NettoergebnisGesamt
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Nettoergebnis);
            }
        }

        public decimal PersonalaufwandGesamt
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Personalaufwand);
            }
        }

        public decimal SonstigeAufwendungenGesamt
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.SonstigeAufwendungen);
            }
        }

        public decimal TransferaufwandGesamt
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Transferaufwand);
            }
        }

        public decimal WerkleistungenGesamt
        {
            get
            {
                return this.Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Werkleistungen);
            }
        }

        /// <summary>
        /// Total-row label following the same Bund switch as the other labels.
        /// </summary>
        public string AufwendungenOrKosten
        {
            get
            {
                return this.Koerperschaft == "Bund" ? "Aufwendungen gesamt" : "Kosten gesamt";
            }
        }

        /// <summary>
        /// Written by UpdateCalculations from the Vorhabensart; when false, years after the fifth
        /// are disabled whatever the project duration.
        /// </summary>
        public bool CalculateLaterYears { get; set; }

        /// <summary>
        /// Source of the project and running-effects records, the project duration and the
        /// Vorhabensart that UpdateCalculations reads.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Row i holds the year LaufendesFinanzjahr + i; matching against other records uses each
        /// row's Number, not its index.
        /// </summary>
        public List<ErgebnishaushaltJahr> Jahre { get; set; }

        /// <summary>
        /// The setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get
            {
                return this.laufendesFinanzjahr;
            }
            set
            {
                if (this.laufendesFinanzjahr != value)
                {
                    this.laufendesFinanzjahr = value;
                    this.RaisePropertyChanged(() => this.LaufendesFinanzjahr);
                }
            }
        }

        /// <summary>
        /// No consistency checks are made for this element; the empty string is returned
        /// unconditionally.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns false for the seven Exists properties, so flag changes made during recalculation
        /// are not passed on as model changes; every other property name is decided by the base
        /// class.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            return (propertyName != GetPropertyName(() => this.BetrieblicherSachaufwandExists))
                   && (propertyName != GetPropertyName(() => this.ErgebnishaushaltExists))
                   && (propertyName != GetPropertyName(() => this.ErtraegeExists))
                   && (propertyName != GetPropertyName(() => this.PersonalaufwandExists))
                   && (propertyName != GetPropertyName(() => this.SonstigeAufwendungenExists))
                   && (propertyName != GetPropertyName(() => this.TransferaufwandExists))
                   && (propertyName != GetPropertyName(() => this.WerkleistungenExists))
                   && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Recomputes every year from the two source records and returns true when any of the six
        /// categories is flagged as existing. The steps must keep their order: reset, enable, copy,
        /// then add.
        /// </summary>
        public bool UpdateCalculations()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                ClassTypeName, 
                System.Reflection.MethodInfo.GetCurrentMethod().Name, 
                string.Empty);

            // Single throws if no record, or more than one, matches this Koerperschaft.
            ErgebnishaushaltProjektNeu ergebnishaushaltProjektNeu =
                this.FinanzenModel.BedeckungErlaeuterungen.ErgebnishaushalteProjekt.Single(
                    eh => eh.Koerperschaft == this.Koerperschaft);
            ErgebnishaushaltLaufendeAuswirkungen ergebnishaushaltLaufendeAuswirkungen =
                this.FinanzenModel.BedeckungErlaeuterungen.ErgebnishaushalteLaufendeAuswirkungen.Single(
                    eh => eh.Koerperschaft == this.Koerperschaft);

            // alle Exists Flags ruecksetzen
            this.BetrieblicherSachaufwandExists = false;
            this.ErtraegeExists = false;
            this.PersonalaufwandExists = false;
            this.SonstigeAufwendungenExists = false;
            this.TransferaufwandExists = false;
            this.WerkleistungenExists = false;

            // alle Jahreswerte ruecksetzen
            for (int i = 0; i <= 30; i++)
            {
                // Zeroing is required because the running-effects values are added with +=;
                // without it, repeated calls would pile up totals, and years missing from the
                // sources would keep stale values.
                this.Jahre[i].BetrieblicherSachaufwand = 0;
                this.Jahre[i].Ertraege = 0;
                this.Jahre[i].Personalaufwand = 0;
                this.Jahre[i].SonstigeAufwendungen = 0;
                this.Jahre[i].Transferaufwand = 0;
                this.Jahre[i].Werkleistungen = 0;
            }

            // Without a project record, rows from index 5 onward are disabled and the first five
            // keep whatever IsEnabled state they had. With one, the first max(Dauer, 5) rows are
            // enabled and the later rows are left unchanged.
            if (ergebnishaushaltProjektNeu.ErgebnishaushaltProjektExists == false)
            {
                // under old conditions only the first 5 years are summarized
                this.Jahre.Skip(5).ToList().ForEach(
                    jahr =>
                        { jahr.IsEnabled = false; });
            }
            else
            {
                // Math.Max guarantees at least five years: Dauer 3 enables 5 rows and Dauer 8
                // enables 8. Take stops at the 31 rows that exist.
                this.Jahre.Take(Math.Max(this.FinanzenModel.Projekt.Dauer, 5)).ToList().ForEach(
                    jahr =>
                        { jahr.IsEnabled = true; });
            }

            // Strings are compared exactly, including the § signs and spacing. Any other
            // Vorhabensart, including null, takes the default branch.
            switch (this.FinanzenModel.ProfilDesVorhabens.Vorhabensart)
            {
                case "sonstige rechtsetzende Maßnahme grundsätzlicher Art gemäß § 16 Abs. 2 BHG 2013":
                case "Vorhaben gemäß § 58 Abs. 2 BHG 2013":
                case "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner":
                case "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner":
                    {
                        this.CalculateLaterYears = true;
                        break;
                    }

                default:
                    {
                        this.CalculateLaterYears = false;
                        break;
                    }
            }

            // This runs after the project-based enabling and overrides it. With Dauer 8 and a
            // Vorhabensart outside the four listed, only the first five years stay enabled.
            if (this.CalculateLaterYears == false)
            {
                // Ab 6. Folgejahr sind die erlaeuternden Arbeitstabellen bezueglich Erträge / Aufwendungen ohne Eingaben
                this.Jahre.Skip(5).ToList().ForEach(
                    jahr =>
                        { jahr.IsEnabled = false; });
            }

            // update numbers from the project
            if (ergebnishaushaltProjektNeu.ErgebnishaushaltProjektExists)
            {
                // Only enabled project years are copied. Each value is assigned with =, so the
                // project value replaces the zero set above, after passing through
                // BedeckungErlaeuterungen.GetRoundedValue with argument 0.
                foreach (
                    ErgebnishaushaltProjektNeuJahr projektJahr in
                        ergebnishaushaltProjektNeu.Jahre.Where(item => item.IsEnabled))
                {
                    // Rows are matched by year number; Single throws if a project year has no row
                    // with that number, such as a year before LaufendesFinanzjahr.
                    ErgebnishaushaltJahr ergebnishaushaltJahr = this.Jahre.Single(item => item.Number == projektJahr.Number);

                    ergebnishaushaltJahr.BetrieblicherSachaufwand =
                        BedeckungErlaeuterungen.GetRoundedValue(projektJahr.BetrieblicherSachaufwand, 0);
                    ergebnishaushaltJahr.Ertraege = BedeckungErlaeuterungen.GetRoundedValue(projektJahr.Ertraege, 0);
                    ergebnishaushaltJahr.Personalaufwand =
                        BedeckungErlaeuterungen.GetRoundedValue(projektJahr.Personalaufwand, 0);
                    ergebnishaushaltJahr.SonstigeAufwendungen =
                        BedeckungErlaeuterungen.GetRoundedValue(projektJahr.SonstigeAufwendungen, 0);
                    ergebnishaushaltJahr.Transferaufwand =
                        BedeckungErlaeuterungen.GetRoundedValue(projektJahr.Transferaufwand, 0);
                    ergebnishaushaltJahr.Werkleistungen =
                        BedeckungErlaeuterungen.GetRoundedValue(projektJahr.Werkleistungen, 0);
                }
            }

            // Running-effects years are not filtered by IsEnabled, and their values are added to
            // whatever the project step stored. A year with project income 1000 and
            // running-effects income 200 ends at 1200.
            if (ergebnishaushaltLaufendeAuswirkungen.ErgebnishaushaltLaufendeAuswirkungenExists)
            {
                // update numbers from laufende Auswirkungen
                foreach (
                    ErgebnishaushaltLaufendeAuswirkungenJahr laufendeAuswirkungenJahr in
                        ergebnishaushaltLaufendeAuswirkungen.Jahre)
                {
                    // Same number match as for project years; a running-effects year outside the
                    // 31 rows makes Single throw.
                    ErgebnishaushaltJahr ergebnishaushaltJahr =
                        this.Jahre.Single(item => item.Number == laufendeAuswirkungenJahr.Number);

                    ergebnishaushaltJahr.BetrieblicherSachaufwand +=
                        BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.BetrieblicherSachaufwand, 0);
                    ergebnishaushaltJahr.Ertraege +=
                        BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.Ertraege, 0);
                    ergebnishaushaltJahr.Personalaufwand +=
                        BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.Personalaufwand, 0);
                    ergebnishaushaltJahr.SonstigeAufwendungen +=
                        BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.SonstigeAufwendungen, 0);
                    ergebnishaushaltJahr.Transferaufwand +=
                        BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.Transferaufwand, 0);
                    ergebnishaushaltJahr.Werkleistungen +=
                        BedeckungErlaeuterungen.GetRoundedValue(laufendeAuswirkungenJahr.Werkleistungen, 0);
                }
            }

            // Each flag is true when either source record flags the category. The flags come from
            // those records' own Exists properties, not from whether the copied amounts are
            // nonzero.
            this.BetrieblicherSachaufwandExists = ergebnishaushaltLaufendeAuswirkungen.BetrieblicherSachaufwandExists
                                                  || ergebnishaushaltProjektNeu.BetrieblicherSachaufwandExists;
            this.ErtraegeExists = ergebnishaushaltLaufendeAuswirkungen.ErtraegeExists
                                  || ergebnishaushaltProjektNeu.ErtraegeExists;
            this.PersonalaufwandExists = ergebnishaushaltLaufendeAuswirkungen.PersonalaufwandExists
                                         || ergebnishaushaltProjektNeu.PersonalaufwandExists;
            this.SonstigeAufwendungenExists = ergebnishaushaltLaufendeAuswirkungen.SonstigeAufwendungenExists
                                              || ergebnishaushaltProjektNeu.SonstigeAufwendungenExists;
            this.TransferaufwandExists = ergebnishaushaltLaufendeAuswirkungen.TransferaufwandExists
                                         || ergebnishaushaltProjektNeu.TransferaufwandExists;
            this.WerkleistungenExists = ergebnishaushaltLaufendeAuswirkungen.WerkleistungenExists
                                        || ergebnishaushaltProjektNeu.WerkleistungenExists;

            // ErgebnishaushaltExists is true when any of the six category flags is true; the same
            // value is stored and returned to the caller.
            bool exists = this.BetrieblicherSachaufwandExists || this.ErtraegeExists || this.PersonalaufwandExists
                          || this.SonstigeAufwendungenExists || this.TransferaufwandExists || this.WerkleistungenExists;

            this.ErgebnishaushaltExists = exists;
            return exists;
        }

        /// <summary>
        /// Sets the start year, then renumbers rows so row i becomes neuesFinanzjahr + i; with 2025
        /// the rows run from 2025 to 2055, staying consecutive and matching the start year.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.LaufendesFinanzjahr = neuesFinanzjahr;

            // refresh the years
            for (int i = 0; i < this.Jahre.Count; i++)
            {
                this.Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
        }
    }
}
