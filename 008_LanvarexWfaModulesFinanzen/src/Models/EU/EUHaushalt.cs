/*
 * Models the EU budget section of a questionnaire. It is a parent element holding a mandatory
 * explanation text question and one EUHaushaltJahr row per year, starting at the current fiscal
 * year. The constructor creates the rows and subscribes to each row's PropertyChanged.
 * Jahr_PropertyChanged then recomputes the matching total over enabled rows and, for Gesamtmittel
 * and BedeckungErhoehung, raises a dedicated event carrying the values of all rows.
 * UpdateLaufendesFinanzjahr shifts the years, adds rows when more are needed, sets which rows are
 * enabled and recomputes every total, while CheckConsistency verifies that each year's coverage
 * equals its total funds.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.EU
{
    public class EUHaushalt : ParentElement
    {
        #region Private members

        /// <summary>
        /// Backing field of LaufendesFinanzjahr; the constructor and UpdateLaufendesFinanzjahr
        /// write it only through the property, so PropertyChanged fires on a real change.
        /// </summary>
        private int laufendesFinanzjahr;

        /// <summary>
        /// Cached totals over enabled rows; each is written only through its property by the
        /// matching Calculate method, so bindings are notified whenever a total changes.
        /// </summary>
        private decimal summeBedeckungErhoehung;

        private decimal summeBedeckungFinanzrahmen;

        private decimal summeBedeckungUmschichtungen;

        private decimal summeGesamtmittel;

        private decimal summeReferenzbetraege;

        private decimal summeVerwaltungsmittel;

        #endregion Private members

        #region Public Methods

        /// <summary>
        /// Appends the not-covered message to the base result when, for any of the first
        /// AnzahlJahre rows, Gesamtmittel differs from the sum of the three Bedeckung values after
        /// rounding both to three decimals. It stops at the first mismatch, so the message appears
        /// at most once, and a disabled element returns an empty string without calling the base
        /// check. Example: 10.0004 against 10.0001 both round to 10.000 and pass, while 10.001
        /// against 10.002 fails.
        /// </summary>
        public override string CheckConsistency()
        {
            string result = string.Empty;

            if (IsEnabled)
            {
                result = base.CheckConsistency();

                decimal summeBedeckung;
                // Only the first AnzahlJahre rows are checked; after UpdateLaufendesFinanzjahr
                // these are exactly the rows it enables, so trailing disabled rows are skipped.
                for (int i = 0; i < AnzahlJahre; i++)
                {
                    summeBedeckung = Jahre[i].BedeckungErhoehung + Jahre[i].BedeckungFinanzrahmen + Jahre[i].BedeckungUmschichtungen;
                    if (Math.Round(Jahre[i].Gesamtmittel, 3) != Math.Round(summeBedeckung, 3))
                    {
                        result += Resources.EUHaushalt_NichtBedeckt + Environment.NewLine;
                        return result;
                    }
                }
            }
            return result;
        }

        #endregion Public Methods

        #region Events

        public delegate void BedeckungErhoehungChangedEventHandler(object sender, BedeckungErhoehungChangedEventArgs e);

        public delegate void GesamtmittelChangedEventHandler(object sender, GesamtmittelChangedEventArgs e);

        public event BedeckungErhoehungChangedEventHandler BedeckungErhoehungChangedEvent;

        public event GesamtmittelChangedEventHandler GesamtmittelChangedEvent;

        /// <summary>
        /// Händelt eventuel die Änderungen bezüglich die Erhebung zur Finanzierung.
        /// </summary>
        /// <param name="e">Ein <see cref="BedeckungErhoehungChangedEventArgs"/>-Object.</param>
        protected virtual void OnBedeckungErhoehungChanged(BedeckungErhoehungChangedEventArgs e)
        {
            // The delegate is copied to a local first so that an unsubscribe between the null
            // check and the call cannot leave a null to invoke; the same holds in
            // OnGesamtmittelChanged.
            BedeckungErhoehungChangedEventHandler handler = BedeckungErhoehungChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Händelt eventuel die Änderungen bezüglich den Gesamtmittel.
        /// </summary>
        /// <param name="e">Ein <see cref="GesamtmittelChangedEventArgs"/>-Object.</param>
        protected virtual void OnGesamtmittelChanged(GesamtmittelChangedEventArgs e)
        {
            GesamtmittelChangedEventHandler handler = GesamtmittelChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Events

        #region Properties

        public override string Name
        {
            get
            {
                return Resources.EUHaushalt;
            }
        }

        /// <summary>
        /// Number of year rows in use; Jahre can hold more rows than this after the fiscal year
        /// moves forward, because rows are never removed, only disabled.
        /// </summary>
        internal int AnzahlJahre
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new list on each read, so UpdateLaufendesFinanzjahr raises PropertyChanged for
        /// it after changing enabled flags.
        /// </summary>
        public List<EUHaushaltJahr> BearbeitbareJahre
        {
            get
            {
                return Jahre.Where(jahr => jahr.IsEnabled).ToList();
            }
        }

        /// <summary>
        /// Reads the first question's value; the constructor adds the explanation question before
        /// any year rows.
        /// </summary>
        public string Erlaeuterung
        {
            get
            {
                return Questions[0].Value;
            }
        }

        /// <summary>
        /// Holds the same row objects that are added to Children, in ascending year order;
        /// UpdateLaufendesFinanzjahr uses each row's position here to decide whether it is enabled.
        /// </summary>
        public List<EUHaushaltJahr> Jahre{ get; set; }

        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }
            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        public decimal SummeBedeckungErhoehung
        {
            get
            {
                return summeBedeckungErhoehung;
            }

            set
            {
                if (summeBedeckungErhoehung != value)
                {
                    summeBedeckungErhoehung = value;
                    RaisePropertyChanged(() => SummeBedeckungErhoehung);
                }
            }
        }

        public decimal SummeBedeckungFinanzrahmen
        {
            get
            {
                return summeBedeckungFinanzrahmen;
            }

            set
            {
                if (summeBedeckungFinanzrahmen != value)
                {
                    summeBedeckungFinanzrahmen = value;
                    RaisePropertyChanged(() => SummeBedeckungFinanzrahmen);
                }
            }
        }

        public decimal SummeBedeckungUmschichtungen
        {
            get
            {
                return summeBedeckungUmschichtungen;
            }

            set
            {
                if (summeBedeckungUmschichtungen != value)
                {
                    summeBedeckungUmschichtungen = value;
                    RaisePropertyChanged(() => SummeBedeckungUmschichtungen);
                }
            }
        }

        public decimal SummeGesamtmittel
        {
            get
            {
                return summeGesamtmittel;
            }
            set
            {
                if (summeGesamtmittel != value)
                {
                    summeGesamtmittel = value;
                    RaisePropertyChanged(() => SummeGesamtmittel);
                }
            }
        }

        public decimal SummeReferenzbetraege
        {
            get
            {
                return summeReferenzbetraege;
            }
            set
            {
                if (summeReferenzbetraege != value)
                {
                    summeReferenzbetraege = value;
                    RaisePropertyChanged(() => SummeReferenzbetraege);
                }
            }
        }

        public decimal SummeVerwaltungsmittel
        {
            get
            {
                return summeVerwaltungsmittel;
            }
            set
            {
                if (summeVerwaltungsmittel != value)
                {
                    summeVerwaltungsmittel = value;
                    RaisePropertyChanged(() => SummeVerwaltungsmittel);
                }
            }
        }

        #endregion Properties

        #region Constructors

        public EUHaushalt(int laufendesFinanzjahr)
        {
            LaufendesFinanzjahr = laufendesFinanzjahr;

            // Added before the year rows are created.
            Children.Add(new TextQuestionTextTop
            {
                ID = @"EU_Haushalt_Erlaeuterung",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Resources.EUHaushalt_Erlaeuterung,
                Rows = 8
            });

            // Example: for fiscal year 2018 this is max(1 + 2022 - 2018, 7) = max(5, 7) = 7,
            // giving rows 2018 to 2024; for 2012 it is max(11, 7) = 11, giving rows 2012 to 2022.
            AnzahlJahre = Math.Max(1 + 2022 - laufendesFinanzjahr, 7);
            Jahre = new List<EUHaushaltJahr>();
            EUHaushaltJahr rowData;
            for (int i = 0; i < AnzahlJahre; i++)
            {
                rowData = new EUHaushaltJahr { Jahr = laufendesFinanzjahr + i };
                Children.Add(rowData);
                Jahre.Add(rowData);
                // Subscribing each row routes its edits into the totals and change events.
                rowData.PropertyChanged += new PropertyChangedEventHandler(Jahr_PropertyChanged);
            }
        }

        /// <summary>
        /// Compares property names as strings, so they must match the names EUHaushaltJahr raises;
        /// any other name, such as a change of the enabled flag, is ignored. The Gesamtmittel and
        /// BedeckungErhoehung events carry one value per row in Jahre, including disabled rows,
        /// whereas the totals skip disabled rows.
        /// </summary>
        private void Jahr_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Referenzbetrag":
                    CalculateSummeReferenzbetraege();
                    break;

                case "Verwaltungsmittel":
                    CalculateSummeVerwaltungsmittel();
                    break;

                case "Gesamtmittel":
                    CalculateSummeGesamtmittel();
                    OnGesamtmittelChanged(new GesamtmittelChangedEventArgs(Jahre.ConvertAll(jahr => jahr.Gesamtmittel)));
                    break;

                case "BedeckungFinanzrahmen":
                    CalculateSummeBedeckungFinanzrahmen();
                    break;

                case "BedeckungUmschichtungen":
                    CalculateSummeBedeckungUmschichtungen();
                    break;

                case "BedeckungErhoehung":
                    {
                        CalculateSummeBedeckungErhoehung();
                        OnBedeckungErhoehungChanged(new BedeckungErhoehungChangedEventArgs(Jahre.ConvertAll(jahr => jahr.BedeckungErhoehung)));
                    }
                    break;
            }
        }

        #endregion Constructors

        #region Helper

        /// <summary>
        /// Recomputes all six totals; needed when enabled flags change, since Jahr_PropertyChanged
        /// reacts only to the value properties.
        /// </summary>
        public void CalculateAllSums()
        {
            CalculateSummeBedeckungErhoehung();
            CalculateSummeBedeckungFinanzrahmen();
            CalculateSummeBedeckungUmschichtungen();
            CalculateSummeGesamtmittel();
            CalculateSummeReferenzbetraege();
            CalculateSummeVerwaltungsmittel();
        }

        /// <summary>
        /// Each total sums only enabled rows; with no enabled rows LINQ Sum yields 0.
        /// </summary>
        private void CalculateSummeBedeckungErhoehung()
        {
            SummeBedeckungErhoehung = Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.BedeckungErhoehung);
        }

        private void CalculateSummeBedeckungFinanzrahmen()
        {
            SummeBedeckungFinanzrahmen = Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.BedeckungFinanzrahmen);
        }

        private void CalculateSummeBedeckungUmschichtungen()
        {
            SummeBedeckungUmschichtungen = Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.BedeckungUmschichtungen);
        }

        private void CalculateSummeGesamtmittel()
        {
            SummeGesamtmittel = Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.Gesamtmittel);
        }

        private void CalculateSummeReferenzbetraege()
        {
            SummeReferenzbetraege = Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.Referenzbetrag);
        }

        private void CalculateSummeVerwaltungsmittel()
        {
            SummeVerwaltungsmittel = Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.Verwaltungsmittel);
        }

        #endregion Helper

        #region Handling of changing year


       /// <summary>
       /// Example: moving from 2014 to 2016 gives diff 2, so rows 2014 to 2022 become 2016 to 2024.
       /// AnzahlJahre becomes max(1 + 2022 - 2016, 7) = 7, and the last two of the nine rows are
       /// disabled. Moving from 2016 to 2014 instead shifts seven rows to 2014 to 2020, and
       /// AnzahlJahre = 9 adds rows 2021 and 2022.
       /// </summary>
       internal void UpdateLaufendesFinanzjahr(int neuesLaufendesFinanzjahr)
        {
            int diff = neuesLaufendesFinanzjahr - LaufendesFinanzjahr;
            foreach (var jahr in Jahre)
            {
                jahr.Jahr += diff;
            }
            AnzahlJahre = Math.Max(1 + 2022 - neuesLaufendesFinanzjahr, 7);
            if (AnzahlJahre > Jahre.Count)
            {
                int numberOfNewYears = AnzahlJahre - Jahre.Count;
                // Jahre is never empty here, since the constructor creates at least seven rows;
                // new years continue after the last, already shifted, row.
                int lastYear = Jahre.Last().Jahr;

                EUHaushaltJahr rowData;
                for (int i = 0; i < numberOfNewYears; i++)
                {
                    rowData = new EUHaushaltJahr { Jahr = lastYear + i + 1 };
                    Children.Add(rowData);
                    Jahre.Add(rowData);
                    rowData.PropertyChanged += new PropertyChangedEventHandler(Jahr_PropertyChanged);
                }
            }

            foreach (var jahr in Jahre)
            {
                // Position-based: rows beyond the first AnzahlJahre are disabled and all earlier
                // rows are re-enabled, so a later move back restores previously hidden rows.
                if(Jahre.IndexOf(jahr) + 1 > AnzahlJahre)
                {
                    jahr.IsEnabled = false;
                }
                else
                {
                    jahr.IsEnabled = true;
                }
            }


            // Must follow the enabling loop, because every total sums only enabled rows.
            CalculateAllSums();

            RaisePropertyChanged(() => BearbeitbareJahre);

            // Set last; diff above was computed from the old value, and the rows are already
            // shifted when listeners see the new year.
            LaufendesFinanzjahr = neuesLaufendesFinanzjahr;
        }
        #endregion Handling of changing year
    }
}
