/*
 * Holds one row of the administrative-cost table: an activity, a time span, a salary group with
 * its hourly rate, and external and purchase costs. Personnel cost is derived from time and rate,
 * so the setters of either also announce Personalkosten. Time and salary group are saved in XML
 * through ZeitaufwandMinutes and GehaltsgruppenId, while the view binds to Zeitaufwand and
 * Gehaltsgruppe.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wpf.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire
{
    public class VerwaltungskostenAnswer : NotificationObject
    {
        // Fields
        private string taetigkeit;
        private BigTimeSpan zeitaufwand;
        private Gehaltsgruppe gehaltsgruppe;
        private decimal stundensatz;
        private decimal externeKosten;
        private decimal anschaffungskosten;

        public string Taetigkeit
        {
            get { return taetigkeit; }
            set
            {
                if (taetigkeit != value)
                {
                    taetigkeit = value;
                    RaisePropertyChanged(()=>Taetigkeit);
                }
            }
        }

        /// <summary>
        /// Zeitaufwand in Zeit, ausschließlich für die XAML View benutzen (da dort die Control BigTimeSpan verwendet wird).
        /// </summary>
        [XmlIgnore]
        public BigTimeSpan Zeitaufwand
        {
            get { return zeitaufwand; }
            set
            {
                if (zeitaufwand != value)
                {
                    zeitaufwand = value;
                    RaisePropertyChanged(() => Zeitaufwand);
                    RaisePropertyChanged(() => Personalkosten);
                }
            }
        }

        /// <summary>
        /// Zeitaufwand in Minuten, ausschließlich für das Speichern in die XML benutzen.
        /// </summary>
        [XmlElement("Zeitaufwand")]
        public long ZeitaufwandMinutes
        {
            // Writes the span as whole minutes. On read, a value divisible by 600,000,000 (ticks
            // per minute: 10,000,000 per second times 60) is taken as a tick count, so
            // 1,200,000,000 becomes 2 minutes. Other values are used as minutes, and setting this
            // property raises no change notification.
            get { return zeitaufwand.TotalMinutes; }
            set {
                // older datafiles erstellt Zeitaufwand in 600000000ticks
                if (value % (10000000L * 60) == 0)
                  zeitaufwand = new BigTimeSpan(value / (10000000L * 60));
                else
                zeitaufwand = new BigTimeSpan(value);
            }
        }

        [XmlIgnore]
        public Gehaltsgruppe Gehaltsgruppe
        {
            get { return gehaltsgruppe; }
            set
            {
                // Taking a group copies its Id for saving and sets its hourly rate through the
                // Stundensatz setter, which in turn announces Personalkosten. A rate entered later
                // replaces the group's rate.
                if (gehaltsgruppe != value)
                {
                    gehaltsgruppe = value;
                    GehaltsgruppenId = gehaltsgruppe.Id;
                    Stundensatz = gehaltsgruppe.Stundensatz;
                    RaisePropertyChanged(()=>Gehaltsgruppe);
                }
            }
        }

        /// <summary>
        /// ID der Gehaltsgruppe, ausschließlich für das Speichern in die XML benutzen.
        /// </summary>
        [XmlElement("Gehaltsgruppe")]
        public int GehaltsgruppenId { get; set; }

        public decimal Stundensatz
        {
            get { return stundensatz; }
            set
            {
                if (stundensatz != value)
                {
                    stundensatz = value;
                    RaisePropertyChanged(() => Stundensatz);
                    RaisePropertyChanged(() => Personalkosten);
                }
            }
        }

        public decimal Personalkosten
        {
            get
            {
                // Example: 90 minutes at a rate of 40 give 1.5 × 40 = 60.
                return (decimal)(Zeitaufwand.TotalHours) * Stundensatz;
            }
        }

        public decimal ExterneKosten
        {
            get { return externeKosten; }
            set { if (externeKosten != value) { externeKosten = value; RaisePropertyChanged(()=>ExterneKosten);} }
        }
        public decimal Anschaffungskosten
        {
            get { return anschaffungskosten; }
            set { if (anschaffungskosten != value) { anschaffungskosten = value; RaisePropertyChanged(()=>Anschaffungskosten);} }
        }

        public bool IsEmpty
        {
            get
            {
                // A row counts as empty when activity, minutes, group id and both cost fields are
                // unset. Stundensatz is not checked, so a row with only a rate is still empty. The
                // table skips such rows when writing XML.
                return (
                    string.IsNullOrEmpty(Taetigkeit) &&
                    ZeitaufwandMinutes == 0 &&
                    GehaltsgruppenId == 0 &&
                    ExterneKosten == decimal.Zero &&
                    Anschaffungskosten == decimal.Zero);
            }
        }
    }
}
