/*
 * Gives a quick estimate of yearly administrative costs across companies from four entered figures
 * and an average hourly rate taken from the value-range lists. Each setter announces its own
 * property and Ergebnis, which is computed on every read. The rate is read-only and has no XML
 * element, so it isn't saved.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Lanvarex.Wfa.Infrastructure;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models
{
    public class QuickScanCalculation : NotificationObject
    {
        public QuickScanCalculation()
        {
            // The fields already hold zero, so these assignments raise no change events.
            VerwaltungsTaetigkeitStunden = 0;
            FrequenzProJahr = 0;
            ExterneKostenProJahr = 0;
            UnternehmensAnzahl = 0;
        }

        #region fields
        private decimal verwaltungsTaetigkeitStunden;
        private decimal frequenzProJahr;
        private decimal externeKostenProJahr;
        private long unternehmensAnzahl;
        #endregion

        /// <summary>
        /// Saved files use these element names rather than the property names.
        /// </summary>
        [XmlElement("Abschaetzung_Stunden")]
        public decimal VerwaltungsTaetigkeitStunden
        {
            get
            {
                return verwaltungsTaetigkeitStunden;
            }
            set
            {
                if (verwaltungsTaetigkeitStunden != value)
                {
                    verwaltungsTaetigkeitStunden = value;
                    RaisePropertyChanged(() => VerwaltungsTaetigkeitStunden);
                    RaisePropertyChanged(() => Ergebnis);
                }
            }
        }

        public decimal DurchschnittsStundenSatz
        {
            // Read anew on each access, so Ergebnis uses the current value-range data.
            get { return WertebereichslistenManager.GetDurchschnittsstundensatz(); }
        }

        [XmlElement("Abschaetzung_Frequenz_pro_Jahr")]
        public decimal FrequenzProJahr
        {
            get
            {
                return frequenzProJahr;
            }
            set
            {
                if (frequenzProJahr != value)
                {
                    frequenzProJahr = value;
                    RaisePropertyChanged(() => FrequenzProJahr);
                    RaisePropertyChanged(() => Ergebnis);
                }
            }
        }

        [XmlElement("Abschaetzung_ext_Kost_pro_Jahr")]
        public decimal ExterneKostenProJahr
        {
            get
            {
                return externeKostenProJahr;
            }
            set
            {
                if (externeKostenProJahr != value)
                {
                    externeKostenProJahr = value;
                    RaisePropertyChanged(() => ExterneKostenProJahr);
                    RaisePropertyChanged(() => Ergebnis);
                }
            }
        }

        [XmlElement("Abschaetzung_Anzahl_U")]
        public long UnternehmensAnzahl
        {
            get
            {
                return unternehmensAnzahl;
            }
            set
            {
                if (unternehmensAnzahl != value)
                {
                    unternehmensAnzahl = value;
                    RaisePropertyChanged(() => UnternehmensAnzahl);
                    RaisePropertyChanged(() => Ergebnis);
                }
            }
        }

        public decimal Ergebnis
        {
            get
            {
                // Example: 2 hours at a rate of 40, 12 times a year, with 100 in external costs
                // and 50 companies, give (2×40×12 + 100) × 50 = 53,000.
                return (VerwaltungsTaetigkeitStunden * DurchschnittsStundenSatz * FrequenzProJahr + ExterneKostenProJahr) * UnternehmensAnzahl;
            }
        }

        public bool IsResultWesentlich
        {
            // The threshold is strict: a result of exactly 100,000 yields false, and so does
            // 53,000.
            get { return Ergebnis > 100000; }
        }
    }
}
