/*
 * Holds one year of the overall financing budget, split into the bodies Bund, Laender, Gemeinden
 * and Sozialversicherungstraeger, for Auszahlungen, Einzahlungen and Nettofinanzierungsbedarf, and
 * keeps each group's total in step. Every component setter stores the value, raises
 * PropertyChanged and then calls the matching Update method. That method writes the Gesamt
 * property, which notifies only when the sum really changes. Recomputing the net need also derives
 * an EU figure from the EU budget reached through the parent FinanzierungshaushaltGesamt, so that
 * parent chain must be non-null before any net-need component is assigned.
 */
using System;
using System.Linq;

using Lanvarex.Wpf.Controls;
using Lanvarex.Wfa.Modules.Finanzen.Models.EU;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;

using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// Number, inherited from NumberedParentElement, holds the year passed in as jahr. It feeds
    /// both Name and the year lookup in the EU budget.
    /// </summary>
    public class FinanzierungshaushaltGesamtJahr : NumberedParentElement
    {
        #region Fields

        private decimal auszahlungenBund;

        private decimal auszahlungenGemeinden;

        private decimal auszahlungenGesamt;

        private decimal auszahlungenLaender;

        private decimal auszahlungenSozialversicherungstraeger;

        private decimal einzahlungenBund;

        private decimal einzahlungenGemeinden;

        private decimal einzahlungenGesamt;

        private decimal einzahlungenLaender;

        private decimal einzahlungenSozialversicherungstraeger;

        /// <summary>
        /// Backing store of NettoFinanzierungGesamtEU; assigning it directly skips the change
        /// notification that the property setter raises.
        /// </summary>
        public decimal nettoFinanzierungGesamtEU;

        private decimal nettofinanzierungsbedarfBund;

        private decimal nettofinanzierungsbedarfGemeinden;

        private decimal nettofinanzierungsbedarfGesamt;

        private decimal nettofinanzierungsbedarfLaender;

        private decimal nettofinanzierungsbedarfSozialversicherungstraeger;
        #endregion // Fields

        #region Properties

        /// <summary>
        /// Formats the resource string Resources.Jahr with Number, so renumbering through
        /// UpdateLaufendesFinanzjahr changes the displayed label.
        /// </summary>
        public override string Name { get { return string.Format(Properties.Resources.Jahr, Number); } }

        /// <summary>
        /// The equality guard keeps an unchanged value from raising a notification or a recompute.
        /// The total is refreshed after this property's own notification, so listeners see the
        /// component change before the new sum.
        /// </summary>
        public decimal AuszahlungenBund
        {
            get { return this.auszahlungenBund; }
            set
            {
                if (this.auszahlungenBund != value)
                {
                    this.auszahlungenBund = value;
                    this.RaisePropertyChanged(() => this.AuszahlungenBund);

                    UpdateAuszahlungenGesamt();

                }
            }
         }

        public decimal AuszahlungenGemeinden
        {
            get { return this.auszahlungenGemeinden; }
            set
            {
                if (this.auszahlungenGemeinden != value)
                {
                    this.auszahlungenGemeinden = value;
                    this.RaisePropertyChanged(() => this.AuszahlungenGemeinden);

                    UpdateAuszahlungenGesamt();
                }
            }
        }

        /// <summary>
        /// Normally written by UpdateAuszahlungenGesamt; a value set here directly lasts only until
        /// the next component change overwrites it with the sum.
        /// </summary>
        public decimal AuszahlungenGesamt
        {
            get { return this.auszahlungenGesamt; }
            set
            {
                if (this.auszahlungenGesamt != value)
                {
                    this.auszahlungenGesamt = value;
                    this.RaisePropertyChanged(() => this.AuszahlungenGesamt);
                }
            }
        }

        public decimal AuszahlungenLaender
        {
            get { return this.auszahlungenLaender; }
            set
            {
                if (this.auszahlungenLaender != value)
                {
                    this.auszahlungenLaender = value;
                    this.RaisePropertyChanged(() => this.AuszahlungenLaender);

                    UpdateAuszahlungenGesamt();
                }
            }
        }

        public decimal AuszahlungenSozialversicherungstraeger
        {
            get { return this.auszahlungenSozialversicherungstraeger; }
            set
            {
                if (this.auszahlungenSozialversicherungstraeger != value)
                {
                    this.auszahlungenSozialversicherungstraeger = value;
                    this.RaisePropertyChanged(() => this.AuszahlungenSozialversicherungstraeger);

                    UpdateAuszahlungenGesamt();
                }
            }
        }

        /// <summary>
        /// Same pattern as the Auszahlungen setters: each Einzahlungen component change reruns
        /// UpdateEinzahlungenGesamt.
        /// </summary>
        public decimal EinzahlungenBund
        {
            get { return this.einzahlungenBund; }
            set
            {
                if (this.einzahlungenBund != value)
                {
                    this.einzahlungenBund = value;
                    this.RaisePropertyChanged(() => this.EinzahlungenBund);

                    UpdateEinzahlungenGesamt();
                }
            }
        }

        public decimal EinzahlungenGemeinden
        {
            get { return this.einzahlungenGemeinden; }
            set
            {
                if (this.einzahlungenGemeinden != value)
                {
                    this.einzahlungenGemeinden = value;
                    this.RaisePropertyChanged(() => this.EinzahlungenGemeinden);

                    UpdateEinzahlungenGesamt();
                }
            }
        }

        /// <summary>
        /// Normally written by UpdateEinzahlungenGesamt; a direct assignment is replaced by the sum
        /// on the next component change.
        /// </summary>
        public decimal EinzahlungenGesamt
        {
            get { return this.einzahlungenGesamt; }
            set
            {
                if (this.einzahlungenGesamt != value)
                {
                    this.einzahlungenGesamt = value;
                    this.RaisePropertyChanged(() => this.EinzahlungenGesamt);
                }
            }
        }

        public decimal EinzahlungenLaender
        {
            get { return this.einzahlungenLaender; }
            set
            {
                if (this.einzahlungenLaender != value)
                {
                    this.einzahlungenLaender = value;
                    this.RaisePropertyChanged(() => this.EinzahlungenLaender);

                    UpdateEinzahlungenGesamt();
                }
            }
        }

        public decimal EinzahlungenSozialversicherungstraeger
        {
            get { return this.einzahlungenSozialversicherungstraeger; }
            set
            {
                if (this.einzahlungenSozialversicherungstraeger != value)
                {
                    this.einzahlungenSozialversicherungstraeger = value;
                    this.RaisePropertyChanged(() => this.EinzahlungenSozialversicherungstraeger);

                    UpdateEinzahlungenGesamt();
                }
            }
        }

        /// <summary>
        /// Derived by UpdateNettofinanzierungsbedarfGesamt: zero while the EU budget is disabled,
        /// otherwise a sum built from the EU co-financing position.
        /// </summary>
        public decimal NettoFinanzierungGesamtEU
        {
            get { return this.nettoFinanzierungGesamtEU; }
            set
            {
                if (this.nettoFinanzierungGesamtEU != value)
                {
                    this.nettoFinanzierungGesamtEU = value;
                    this.RaisePropertyChanged(() => this.NettoFinanzierungGesamtEU);
                }
            }
        }

        /// <summary>
        /// Changing any of the four net-need components reruns
        /// UpdateNettofinanzierungsbedarfGesamt, which also reads the parent's EU budget, so a
        /// missing parent or EU year makes this setter throw.
        /// </summary>
        public decimal NettofinanzierungsbedarfBund
        {
            get { return this.nettofinanzierungsbedarfBund; }
            set
            {
                if (this.nettofinanzierungsbedarfBund != value)
                {
                    this.nettofinanzierungsbedarfBund = value;
                    this.RaisePropertyChanged(() => this.NettofinanzierungsbedarfBund);

                    UpdateNettofinanzierungsbedarfGesamt();
                }
            }
        }

        public decimal NettofinanzierungsbedarfGemeinden
        {
            get { return this.nettofinanzierungsbedarfGemeinden; }
            set
            {
                if (this.nettofinanzierungsbedarfGemeinden != value)
                {
                    this.nettofinanzierungsbedarfGemeinden = value;
                    this.RaisePropertyChanged(() => this.NettofinanzierungsbedarfGemeinden);

                    UpdateNettofinanzierungsbedarfGesamt();
                }
            }
        }

        /// <summary>
        /// Normally written by UpdateNettofinanzierungsbedarfGesamt; a direct assignment is
        /// replaced by the sum on the next component change.
        /// </summary>
        public decimal NettofinanzierungsbedarfGesamt
        {
            get { return this.nettofinanzierungsbedarfGesamt; }
            set
            {
                if (this.nettofinanzierungsbedarfGesamt != value)
                {
                    this.nettofinanzierungsbedarfGesamt = value;
                    this.RaisePropertyChanged(() => this.NettofinanzierungsbedarfGesamt);
                }
            }
        }

        public decimal NettofinanzierungsbedarfLaender
        {
            get { return this.nettofinanzierungsbedarfLaender; }
            set
            {
                if (this.nettofinanzierungsbedarfLaender != value)
                {
                    this.nettofinanzierungsbedarfLaender = value;
                    this.RaisePropertyChanged(() => this.NettofinanzierungsbedarfLaender);

                    UpdateNettofinanzierungsbedarfGesamt();
                }
            }
        }

        public decimal NettofinanzierungsbedarfSozialversicherungstraeger
        {
            get { return this.nettofinanzierungsbedarfSozialversicherungstraeger; }
            set
            {
                if (this.nettofinanzierungsbedarfSozialversicherungstraeger != value)
                {
                    this.nettofinanzierungsbedarfSozialversicherungstraeger = value;
                    this.RaisePropertyChanged(() => this.NettofinanzierungsbedarfSozialversicherungstraeger);

                    UpdateNettofinanzierungsbedarfGesamt();
                }
            }
        }

        /// <summary>
        /// Back-reference set by the constructor; UpdateNettofinanzierungsbedarfGesamt walks it to
        /// FinanzenModel.EUBudget on every net-need change.
        /// </summary>
        public FinanzierungshaushaltGesamt FinanzierungshaushaltGesamt { get; set; }

        #endregion // Properties

        #region Construction and Initialization

        /// <summary>
        /// jahr becomes Number through the base constructor; parent is stored for the EU lookup.
        /// </summary>
        public FinanzierungshaushaltGesamtJahr(int jahr, FinanzierungshaushaltGesamt parent)
            : base(jahr)
        {
            FinanzierungshaushaltGesamt = parent;
        }

        #endregion // Construction and Initialization

        #region Methods

        /// <summary>
        /// Called by each Auszahlungen component setter.
        /// </summary>
        private void UpdateAuszahlungenGesamt()
        {
            // E.g. Bund 100, Gemeinden 20, Laender 30, Sozialversicherungstraeger 10 gives 160.
            AuszahlungenGesamt = AuszahlungenBund + AuszahlungenGemeinden + AuszahlungenLaender + AuszahlungenSozialversicherungstraeger;
        }

        /// <summary>
        /// Called by each Einzahlungen component setter; adds the four components the same way.
        /// </summary>
        private void UpdateEinzahlungenGesamt()
        {
            EinzahlungenGesamt = EinzahlungenBund + EinzahlungenGemeinden + EinzahlungenLaender + EinzahlungenSozialversicherungstraeger;
        }

        /// <summary>
        /// Only renumbers; no total is recomputed. NettoFinanzierungGesamtEU therefore keeps the
        /// value derived for the old year until UpdateNettofinanzierungsbedarfGesamt runs again and
        /// looks up the new Number.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.Number = neuesFinanzjahr;
        }

        /// <summary>
        /// Public so callers can refresh the net totals without changing a component.
        /// </summary>
        public void UpdateNettofinanzierungsbedarfGesamt()
        {
            NettofinanzierungsbedarfGesamt = NettofinanzierungsbedarfBund + NettofinanzierungsbedarfGemeinden + NettofinanzierungsbedarfLaender + NettofinanzierungsbedarfSozialversicherungstraeger;



            // The EU amount is used only while the EU budget is switched on; otherwise the figure
            // is forced to zero below.
            if (FinanzierungshaushaltGesamt.FinanzenModel.EUBudget.IsEnabled)
            {
                // Single needs exactly one EU budget year whose Jahr equals Number and throws if
                // there is none or several. The co-financing position is multiplied by 1000000
                // before GetRoundedValue, e.g. 0.5 becomes 500000.
                decimal kofinanzierungEU = (BedeckungErlaeuterungen.GetRoundedValue(FinanzierungshaushaltGesamt.FinanzenModel.EUBudget.HaushaltOesterreich.Jahre.Single(jahr => jahr.Jahr == Number).NettopositionKofinanzierung * 1000000, 0));

                // Sozialversicherungstraeger is not part of this sum, unlike
                // NettofinanzierungsbedarfGesamt. E.g. 500000 + Bund 100 + Laender 30 + Gemeinden
                // 20 = 500150. The return skips the reset to zero.
                NettoFinanzierungGesamtEU = kofinanzierungEU + NettofinanzierungsbedarfBund + this.nettofinanzierungsbedarfLaender + this.nettofinanzierungsbedarfGemeinden;
                return;
            }

            // Reached only when the EU budget is disabled.
            NettoFinanzierungGesamtEU = 0;

        }

        #endregion // Methods
    }
}
