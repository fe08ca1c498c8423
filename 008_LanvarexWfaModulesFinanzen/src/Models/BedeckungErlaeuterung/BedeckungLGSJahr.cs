/*
 * Holds one fiscal year's coverage figures, with Number as the year shown in Name. Netto and
 * ZusaetzlicheAusgaben are derived values. Setting Ausgaben or Einnahmen recomputes Netto =
 * Einnahmen − Ausgaben. Setting Ausgaben or Umschichtungen recomputes ZusaetzlicheAusgaben =
 * Ausgaben − Umschichtungen. Every setter raises a change only when the value differs, which stops
 * recalculation from looping.
 */
using System;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class BedeckungLGSJahr : NumberedParentElement
    {
        private decimal ausgaben;
        private decimal einnahmen;
        private decimal netto;
        private decimal umschichtungen;
        private decimal zusaetzlicheAusgaben;

        public override string Name
        {
            get { return String.Format(Resources.Jahr, Number); }
        }

        public decimal Ausgaben
        {
            get { return ausgaben; }
            set
            {
                if (ausgaben != value)
                {
                    ausgaben = value;
                    RaisePropertyChanged(() => Ausgaben);
                    // Ausgaben feeds both derived values, so both must be refreshed here.
                    // Einnahmen and Umschichtungen each affect only one.
                    UpdateNetto();
                    UpdateZusaetzlicheAusgaben();
                }
            }
        }

        public decimal Einnahmen
        {
            get { return einnahmen; }
            set
            {
                if (einnahmen != value)
                {
                    einnahmen = value;
                    RaisePropertyChanged(() => Einnahmen);
                    UpdateNetto();
                }
            }
        }

        public decimal Netto
        {
            get { return netto; }
            set
            {
                if (netto != value)
                {
                    netto = value;
                    RaisePropertyChanged(() => Netto);
                }
            }
        }

        public decimal Umschichtungen
        {
            get { return umschichtungen; }
            set
            {
                if (umschichtungen != value)
                {
                    umschichtungen = value;
                    RaisePropertyChanged(() => Umschichtungen);
                    // Example: with Ausgaben 150 and Umschichtungen 30, ZusaetzlicheAusgaben
                    // becomes 120.
                    UpdateZusaetzlicheAusgaben();
                }
            }
        }

        public decimal ZusaetzlicheAusgaben
        {
            get { return zusaetzlicheAusgaben; }
            set
            {
                if (zusaetzlicheAusgaben != value)
                {
                    zusaetzlicheAusgaben = value;
                    RaisePropertyChanged(() => ZusaetzlicheAusgaben);
                }
            }
        }

        public BedeckungLGSJahr(int jahr) : base(jahr)
        {
        }

        /// <summary>
        /// Returns false for the five amount properties, so their changes are filtered out of the
        /// model property-changed path. Any other property name is decided by the base class.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            return propertyName != GetPropertyName(() => Ausgaben) &&
                   propertyName != GetPropertyName(() => ZusaetzlicheAusgaben) &&
                   propertyName != GetPropertyName(() => Einnahmen) &&
                   propertyName != GetPropertyName(() => Umschichtungen) &&
                   propertyName != GetPropertyName(() => Netto) &&
                   base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Changing Number also changes the year text that Name formats through Resources.Jahr.
            Number = neuesFinanzjahr;
        }

        public void UpdateNetto()
        {
            // Example: with Einnahmen 100 and Ausgaben 150, Netto is -50. A negative value means
            // payouts exceed receipts.
            Netto = Einnahmen - Ausgaben;
        }

        public void UpdateZusaetzlicheAusgaben()
        {
            ZusaetzlicheAusgaben = Ausgaben - Umschichtungen;
        }
    }
}
