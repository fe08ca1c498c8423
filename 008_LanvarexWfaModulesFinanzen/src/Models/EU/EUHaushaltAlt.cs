/*
 * Models the EU budget section by storing its figures in a DataTable: five rows addressed by the
 * Index constants and eight decimal columns, one per year slot, plus a mandatory explanation
 * question. A RowChanged handler recomputes the total of the edited row. Edits to the reference or
 * administrative rows also rebuild the per-year Gesamtmittel list as their column-wise sum and
 * raise GesamtmittelChangedEvent, and summing the increase row raises
 * BedeckungErhoehungChangedEvent. CheckConsistency compares each year's Gesamtmittel with its
 * coverage, and UpdateLaufendesFinanzjahr only shifts the year labels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.EU
{
    public class EUHaushaltAlt : ParentElement
    {
        /// <summary>
        /// Row positions in Data; Data_RowChanged switches on these and CheckConsistency reads by
        /// them, so the five rows must keep this order.
        /// </summary>
        internal const int IndexReferenzbetraege = 0;
        internal const int IndexVerwaltungsmittel = 1;
        internal const int IndexBedeckungFinanzrahmen = 2;
        internal const int IndexBedeckungUmschichtung = 3;
        internal const int IndexBedeckungErhoehung = 4;

        #region Private members

        /// <summary>
        /// One entry per year slot up to yearCount, each being the reference value plus the
        /// administrative value of that column; starts as zeros.
        /// </summary>
        private List<decimal> gesamtmittel;

        private int laufendesFinanzjahr;

        private decimal summeBedeckungErhoehung;

        private decimal summeBedeckungFinanzrahmen;

        private decimal summeBedeckungUmschichtungen;

        private decimal summeGesamtmittel;

        private decimal summeReferenzbetraege;

        private decimal summeVerwaltungsmittel;

        /// <summary>
        /// Number of year slots, fixed in the constructor; UpdateLaufendesFinanzjahr does not
        /// change it.
        /// </summary>
        private int yearCount;

        #endregion Private members

        #region Public Methods

        /// <summary>
        /// Appends the not-covered message when, for any slot below yearCount, Gesamtmittel differs
        /// from the sum of the three coverage rows in that column after rounding both to two
        /// decimals. It returns at the first mismatch. Example: 12.004 against 12.001 both round to
        /// 12.00 and pass, while 12.01 against 12.02 fails. A disabled element returns an empty
        /// string.
        /// </summary>
        public override string CheckConsistency()
        {
            string result = string.Empty;

            if (IsEnabled)
            {
                result = base.CheckConsistency();

                decimal summeBedeckung;
                for (int i = 0; i < yearCount; i++)
                {
                    // The direct casts rely on the columns being typed decimal.
                    summeBedeckung = (decimal)Data.Rows[EUHaushaltAlt.IndexBedeckungFinanzrahmen][i] + (decimal)Data.Rows[EUHaushaltAlt.IndexBedeckungUmschichtung][i] + (decimal)Data.Rows[EUHaushaltAlt.IndexBedeckungErhoehung][i];
                    if (Math.Round(Gesamtmittel[i], 2) != Math.Round(summeBedeckung, 2))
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
            // The local copy keeps an unsubscribe between the null check and the call from leaving
            // a null to invoke; OnGesamtmittelChanged does the same.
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
        /// Rows are addressed by the Index constants and columns Jahr1 to Jahr8 by year slot.
        /// </summary>
        public DataTable Data
        {
            get;
            set;
        }

        public string Erlaeuterung
        {
            get
            {
                return Questions[0].Value;
            }
        }

        /// <summary>
        /// The setter notifies only when a different list is assigned; CalculateSummeGesamtmittel
        /// edits the list in place and raises the notification itself.
        /// </summary>
        public List<decimal> Gesamtmittel
        {
            get
            {
                return gesamtmittel;
            }
            set
            {
                if (gesamtmittel != value)
                {
                    gesamtmittel = value;
                    RaisePropertyChanged(() => Gesamtmittel);
                }
            }
        }

        /// <summary>
        /// Year labels, one per slot up to yearCount.
        /// </summary>
        public ObservableCollection<int> Jahre
        {
            get;
            set;
        }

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

        public EUHaushaltAlt(int laufendesFinanzjahr)
        {
            // Example: for 2019 this is max(2022 - 2019, 5) = 5, giving Jahre 2019 to 2023; for
            // 2015 it is max(7, 5) = 7, giving 2015 to 2021.
            yearCount = Math.Max(2022 - laufendesFinanzjahr, 5);
            Jahre = new ObservableCollection<int>();
            for (int i = 0; i < yearCount; i++)
            {
                Jahre.Add(laufendesFinanzjahr + i);
            }
            LaufendesFinanzjahr = laufendesFinanzjahr;

            Gesamtmittel = new List<decimal>();
            for (int i = 0; i < yearCount; i++)
            {
                Gesamtmittel.Add(decimal.Zero);
            }

            Data = new DataTable();

            DataColumn column;

            column = new DataColumn("Jahr1", typeof(decimal));
            Data.Columns.Add(column);

            column = new DataColumn("Jahr2", typeof(decimal));
            Data.Columns.Add(column);

            column = new DataColumn("Jahr3", typeof(decimal));
            Data.Columns.Add(column);

            column = new DataColumn("Jahr4", typeof(decimal));
            Data.Columns.Add(column);

            column = new DataColumn("Jahr5", typeof(decimal));
            Data.Columns.Add(column);

            column = new DataColumn("Jahr6", typeof(decimal));
            Data.Columns.Add(column);

            column = new DataColumn("Jahr7", typeof(decimal));
            Data.Columns.Add(column);

            column = new DataColumn("Jahr8", typeof(decimal));
            Data.Columns.Add(column);

            // One row per Index constant; the integer zeros are stored into the decimal-typed
            // columns.
            for (int i = 0; i < 5; i++)
            {
                Data.Rows.Add(0, 0, 0, 0, 0, 0, 0, 0);
            }

            // Subscribed after the rows exist, so adding them triggers no recomputation and every
            // total starts at its default of 0.
            Data.RowChanged += new DataRowChangeEventHandler(Data_RowChanged);

            Children.Add(new TextQuestion
            {
                ID = @"EU_Haushalt_Erlaeuterung",
                IsMandatory = true,
                MaxLength = 5000,
                Query = Resources.EUHaushalt_Erlaeuterung,
                Rows = 5
            });
        }

        /// <summary>
        /// Finds the edited row by position; since Gesamtmittel depends on both the reference and
        /// administrative rows, either change also rebuilds it. Positions without a constant fall
        /// through the switch unchanged.
        /// </summary>
        private void Data_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            int index = Data.Rows.IndexOf(e.Row);
            switch (index)
            {
                case IndexReferenzbetraege:
                    CalculateSummeReferenzbetraege();
                    CalculateSummeGesamtmittel();
                    break;

                case IndexVerwaltungsmittel:
                    CalculateSummeVerwaltungsmittel();
                    CalculateSummeGesamtmittel();
                    break;

                case IndexBedeckungFinanzrahmen:
                    CalculateSummeBedeckungFinanzrahmen();
                    break;

                case IndexBedeckungUmschichtung:
                    CalculateSummeBedeckungUmschichtungen();
                    break;

                case IndexBedeckungErhoehung:
                    CalculateSummeBedeckungErhoehung();
                    break;
            }
        }

        #endregion Constructors

        #region Helper

        private void CalculateSummeBedeckungErhoehung()
        {
            // ItemArray covers all eight columns, so the total includes slots beyond yearCount;
            // the event receives the same eight values.
            SummeBedeckungErhoehung = Data.Rows[IndexBedeckungErhoehung].ItemArray.Cast<decimal>().Sum();
            OnBedeckungErhoehungChanged(new BedeckungErhoehungChangedEventArgs(Data.Rows[IndexBedeckungErhoehung].ItemArray.Cast<decimal>().ToList()));
        }

        private void CalculateSummeBedeckungFinanzrahmen()
        {
            SummeBedeckungFinanzrahmen = Data.Rows[IndexBedeckungFinanzrahmen].ItemArray.Cast<decimal>().Sum();
        }

        private void CalculateSummeBedeckungUmschichtungen()
        {
            SummeBedeckungUmschichtungen = Data.Rows[IndexBedeckungUmschichtung].ItemArray.Cast<decimal>().Sum();
        }

        /// <summary>
        /// Example: a reference value of 100 and an administrative value of 20 in column 0 give
        /// Gesamtmittel[0] = 120. Only the first yearCount columns enter the list and therefore
        /// SummeGesamtmittel. Because the list is changed in place, its setter never fires, so the
        /// property notification is raised here, guarded by ReadyToRaiseModelPropertyChangedEvent.
        /// </summary>
        private void CalculateSummeGesamtmittel()
        {
            for (int i = 0; i < Gesamtmittel.Count; i++)
            {
                Gesamtmittel[i] = (decimal)Data.Rows[IndexReferenzbetraege][i] + (decimal)Data.Rows[IndexVerwaltungsmittel][i];
            }

            SummeGesamtmittel = Gesamtmittel.Sum();
            OnGesamtmittelChanged(new GesamtmittelChangedEventArgs(Gesamtmittel));

            if (ReadyToRaiseModelPropertyChangedEvent)
            {
                RaisePropertyChanged(() => Gesamtmittel);
            }
        }

        private void CalculateSummeReferenzbetraege()
        {
            SummeReferenzbetraege = Data.Rows[IndexReferenzbetraege].ItemArray.Cast<decimal>().Sum();
        }

        private void CalculateSummeVerwaltungsmittel()
        {
            SummeVerwaltungsmittel = Data.Rows[IndexVerwaltungsmittel].ItemArray.Cast<decimal>().Sum();
        }

        #endregion Helper

        #region Handling of changing year

        /// <summary>
        /// Example: moving from 2019 to 2020 gives diff 1, so the labels 2019 to 2023 become 2020
        /// to 2024; yearCount, Gesamtmittel and the table keep their size and values.
        /// </summary>
        internal void UpdateLaufendesFinanzjahr(int neuesLaufendesFinanzjahr)
        {
            int diff = neuesLaufendesFinanzjahr - LaufendesFinanzjahr;
            for (int i = 0; i < yearCount; i++)
            {
                Jahre[i] += diff;
            }
            LaufendesFinanzjahr = neuesLaufendesFinanzjahr;
        }

        #endregion Handling of changing year
    }
}
