/*
 * Builds the full-time-equivalent (VBAE) summary of a project for one Koerperschaft. It reads the
 * personnel-expense years of the shared FinanzenModel project, groups every nonzero value by its
 * Verwendungsgruppe name, and totals the groups into 31 year rows. The year rows are created once
 * in the constructor and are only reset and refilled by UpdateCalculations. That method also
 * rebuilds Verwendungsgruppen from scratch on each call, so anything written into rows or groups
 * in between is overwritten on the next call. UpdateLaufendesFinanzjahr renumbers rows and groups
 * without recomputing amounts, which stay tied to their list index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using System.Reflection;
namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class VbaeProjektNeu : ParentElement
    {
        /// <summary>
        /// Passed to every GetVbaes call, so only values for this Koerperschaft are collected.
        /// </summary>
        public string Koerperschaft;
        protected int laufendesFinanzjahr;
        private bool vbaeProjektExists;
        private ObservableCollection<Verwendungsgruppe> verwendungsgruppen;

        #region Properties

        public override string Name
        {
            get
            {
                return Properties.Resources.VBAE;
            }
        }

        /// <summary>
        /// Source of the Projekt read on each calculation; set once by the constructor.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// True when the project uses a representative year; UpdateCalculations checks the same
        /// condition directly rather than through this property.
        /// </summary>
        public bool IsGesamtberechnung
        {
            get
            {
                return this.FinanzenModel.Projekt.RepraesentativesJahr == Util.YesNoUndefined.Yes;
            }
        }

        /// <summary>
        /// Holds 31 rows, with index 0 being the current financial year; index i lines up with
        /// index i of each Verwendungsgruppe's Jahre list.
        /// </summary>
        public List<VbaeProjektNeuJahr> Jahre { get; set; }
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
        /// The setter raises the change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool VbaeProjektExists
        {
            get
            {
                return this.vbaeProjektExists;
            }
            set
            {
                this.vbaeProjektExists = value;
                this.RaisePropertyChanged(() => this.VbaeProjektExists);
            }
        }

        /// <summary>
        /// Sums only rows with IsEnabled set; for example, rows 0 to 3 holding 1.5, 2, 0 and 0.5
        /// give 4.0, and later disabled rows are ignored.
        /// </summary>
        public decimal VbaesGesamt
        {
            get
            {
                return (from jahr in this.Jahre
                        where jahr.IsEnabled
                        select jahr.Vbaes).Sum();
            }
        }

        /// <summary>
        /// Liste der Verwendungsgruppen.
        /// </summary>
        public ObservableCollection<Verwendungsgruppe> Verwendungsgruppen
        {
            get
            {
                return verwendungsgruppen;
            }
            set
            {
                verwendungsgruppen = value;
                this.RaisePropertyChanged(() => this.Verwendungsgruppen);
            }
        }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Creates rows for the start year and the following 30 years, so a start year of 2024
        /// gives rows numbered 2024 through 2054.
        /// </summary>
        public VbaeProjektNeu(int laufendesFinanzjahr, FinanzenModel finanzenModel, string koerperschaft )
        {
            this.ID = "VbaeProjekt";
            this.UserFriendlyName = "Vollbeschäftigtenäquivalente";

            this.FinanzenModel = finanzenModel;
            this.Jahre = new List<VbaeProjektNeuJahr>();
            for (var j = 0; j <= 30; j++)
            {
                this.Jahre.Add(new VbaeProjektNeuJahr(laufendesFinanzjahr + j));
            }
            this.Koerperschaft = koerperschaft;
            this.LaufendesFinanzjahr = laufendesFinanzjahr;
            this.Verwendungsgruppen = new ObservableCollection<Verwendungsgruppe>();
        }

        #endregion //Constructor

        #region ModelBase Members

        /// <summary>
        /// Answers false for VbaeProjektExists, so this flag, which is set at the end of each
        /// UpdateCalculations, is exempted; every other property name is left to the base class.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            if (propertyName == ModelBase.GetPropertyName(() => this.VbaeProjektExists))
            {
                return false;
            }
            return base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        #endregion //ModelBase Members

        #region Methods

        /// <summary>
        /// Recomputes all groups and totals from the project and returns whether any nonzero value
        /// was found; the same result is stored in VbaeProjektExists.
        /// </summary>
        public bool UpdateCalculations()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var projekt = this.FinanzenModel.Projekt;
            bool existing = false;

            /* Alle Jahre ausblenden. */
            for (int i = 0; i <= 30; i++)
            {
                // All 31 rows must be reset first because the totals further down are added with
                // +=.
                this.Jahre[i].Vbaes = 0;
                this.Jahre[i].IsEnabled = false;
            }

            /* Die ersten 4 Jahre einblenden. */
            this.Jahre.Take(4).ToList().ForEach(jahr => jahr.IsEnabled = true);

            decimal vbaeswert;
            Verwendungsgruppe verwendungsgruppe;
            /* Verwendungsgruppenliste leeren */
            this.Verwendungsgruppen.Clear();
            // With a representative year, only Personalaufwand year 0 is read and all values go
            // into group year 0; rows 1 to 3 are still enabled but stay zero.
            if (projekt.RepraesentativesJahr == Util.YesNoUndefined.Yes)
            {
                var jahr = projekt.Personalaufwand.Jahre[0] as Jahr;
                if (jahr.IsEnabled)
                {
                    // The exact-type test skips subclasses of PersonalaufwandFallzahl; Fallzahl
                    // items are processed before VBAE items, but both add into the same groups.
                    foreach (var personalaufwandFallzahl in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                    {
                        var pfallzahl = (PersonalaufwandFallzahl)personalaufwandFallzahl;
                        vbaeswert = pfallzahl.GetVbaes(this.Koerperschaft);
                        if (vbaeswert != 0)
                        {
                            existing = true;
                            // Groups are matched by exact, case-sensitive name: the first item
                            // with a new name creates the group and later items add to it, while
                            // zero values never create a group.
                            verwendungsgruppe = Verwendungsgruppen.FirstOrDefault(element => element.Name == pfallzahl.Verwendungsgruppe);
                            if (verwendungsgruppe == null)
                            {
                                verwendungsgruppe = new Verwendungsgruppe(false, this.LaufendesFinanzjahr);
                                verwendungsgruppe.Name = pfallzahl.Verwendungsgruppe;
                                Verwendungsgruppen.Add(verwendungsgruppe);
                            }
                            verwendungsgruppe.Jahre[0].Betrag += vbaeswert;
                        }
                    }
                    foreach (var personalaufwandVbae in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                    {
                        var pvbae = (PersonalaufwandVbae)personalaufwandVbae;
                        vbaeswert = pvbae.GetVbaes(this.Koerperschaft);
                        if (vbaeswert != 0)
                        {
                            existing = true;
                            verwendungsgruppe = Verwendungsgruppen.FirstOrDefault(element => element.Name == pvbae.Verwendungsgruppe);
                            if (verwendungsgruppe == null)
                            {
                                verwendungsgruppe = new Verwendungsgruppe(false, this.LaufendesFinanzjahr);
                                verwendungsgruppe.Name = pvbae.Verwendungsgruppe;
                                Verwendungsgruppen.Add(verwendungsgruppe);
                            }
                            verwendungsgruppe.Jahre[0].Betrag += vbaeswert;
                        }
                    }
                }
            }
            else
            {
                // At least four years are processed, so Dauer 2 covers indexes 0 to 3 and Dauer 6
                // covers indexes 0 to 5.
                for (int i = 0; i < Math.Max(projekt.Dauer, 4); i++)
                {
                    var jahr = projekt.Personalaufwand.Jahre[i] as Jahr;
                    if (jahr.IsEnabled)
                    {
                        foreach (var personalaufwandFallzahl in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                        {

                            var pfallzahl = (PersonalaufwandFallzahl)personalaufwandFallzahl;
                            vbaeswert = pfallzahl.GetVbaes(this.Koerperschaft);
                            if (vbaeswert != 0)
                            {
                                existing = true;
                                verwendungsgruppe = Verwendungsgruppen.FirstOrDefault(element => element.Name == pfallzahl.Verwendungsgruppe);
                                if (verwendungsgruppe == null)
                                {
                                    verwendungsgruppe = new Verwendungsgruppe(false, this.LaufendesFinanzjahr);
                                    verwendungsgruppe.Name = pfallzahl.Verwendungsgruppe;
                                    Verwendungsgruppen.Add(verwendungsgruppe);
                                }
                                // Index i of the personnel year maps to index i of the group rows
                                // and, further down, of this object's rows.
                                verwendungsgruppe.Jahre[i].Betrag += vbaeswert;
                            }
                        }
                        foreach (var personalaufwandVbae in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                        {
                            var pvbae = (PersonalaufwandVbae)personalaufwandVbae;
                            vbaeswert = pvbae.GetVbaes(this.Koerperschaft);
                            if (vbaeswert != 0)
                            {
                                existing = true;
                                verwendungsgruppe = Verwendungsgruppen.FirstOrDefault(element => element.Name == pvbae.Verwendungsgruppe);
                                if (verwendungsgruppe == null)
                                {
                                    verwendungsgruppe = new Verwendungsgruppe(false, this.LaufendesFinanzjahr);
                                    verwendungsgruppe.Name = pvbae.Verwendungsgruppe;
                                    Verwendungsgruppen.Add(verwendungsgruppe);
                                }
                                verwendungsgruppe.Jahre[i].Betrag += vbaeswert;
                            }
                        }
                    }
                    // The row is enabled even when the personnel year is disabled, in which case
                    // it shows a zero total.
                    this.Jahre[i].IsEnabled = true;
                }
            }
            //Summe addieren:
            foreach (var vwg in this.Verwendungsgruppen)
            {
                // Uses the same bound as the calculation loop; in the representative case only
                // index 0 can be nonzero, so groups holding 1.0 and 0.5 in year 0 give row 0 a
                // total of 1.5.
                for (int i = 0; i < Math.Max(projekt.Dauer, 4); i++)
                {
                    this.Jahre[i].Vbaes += vwg.Jahre[i].Betrag;
                }
            }

            // existing is true as soon as any single value was nonzero, even if negative and
            // positive values cancel to a zero total.
            this.VbaeProjektExists = existing;
            return existing;
        }

        /// <summary>
        /// Renumbers this object, every group and every row to neuesFinanzjahr plus the index, so
        /// 2025 gives rows 2025 to 2055; amounts are neither moved nor recalculated.
        /// </summary>
        internal void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.LaufendesFinanzjahr = neuesFinanzjahr;
            foreach (var vwg in this.Verwendungsgruppen)
            {
                vwg.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }
            for (int i = 0; i < this.Jahre.Count; i++)
            {
                this.Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
        }
        #endregion //Methods
    }
}
