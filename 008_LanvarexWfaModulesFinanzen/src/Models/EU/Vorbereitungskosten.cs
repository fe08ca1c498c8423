/*
 * Holds preparation costs as a two-row, four-column decimal table plus two free-text questions,
 * with four consecutive years derived from the current financial year. Row 0 holds Auszahlungen
 * and row 1 holds Einzahlungen, one column per year. Any row edit raises RowChanged, which
 * recomputes that row's total and then the per-year net values and their total. Each result goes
 * through a setter that raises a property-change notification. UpdateLaufendesFinanzjahr shifts
 * all four years by the same offset and leaves the table values in their columns.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.EU
{
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;

    using Lanvarex.Wfa.Modules.Finanzen.Properties;

    using Lanvarex.Wfa.Interfaces.Models;

    public class Vorbereitungskosten : ParentElement
    {
        /// <summary>
        /// Row positions in Data that Data_RowChanged switches on; the calculation methods read
        /// rows 0 and 1 directly, so these values must stay 0 and 1.
        /// </summary>
        internal const int IndexAuszahlungen = 0;

        internal const int IndexEinzahlungen = 1;

        private int laufendesFinanzjahr;

        private List<decimal> nettofinanzierungsbedarf;

        private decimal summeAuszahlungen;

        private decimal summeEinzahlungen;

        private decimal summeNettofinanzierungsbedarf;

        public override string Name
        {
            get
            {
                return Resources.NationaleVorbereitungskosten;
            }
        }

        /// <summary>
        /// Index 1 follows the constructor adding the Bedeckung question after the Erlaeuterung
        /// question, which sits at index 0.
        /// </summary>
        public string Bedeckung
        {
            get { return this.Questions[1].Value; }
        }

        public DataTable Data { get; set; }

        public string Erlaeuterung
        {
            get { return this.Questions[0].Value; }
        }

        public ObservableCollection<int> Jahre { get; set; }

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
                    RaisePropertyChanged(() => this.LaufendesFinanzjahr);
                }
            }
        }

        public List<decimal> Nettofinanzierungsbedarf
        {
            get
            {
                return this.nettofinanzierungsbedarf;
            }
            set
            {
                // Compares list references, so changing elements in place never reaches this
                // setter; CalculateSummeNettofinanzierungsbedarf raises the notification itself
                // for that reason.
                if (this.nettofinanzierungsbedarf != value)
                {
                    this.nettofinanzierungsbedarf = value;
                    RaisePropertyChanged(() => this.Nettofinanzierungsbedarf);
                }
            }
        }

        public decimal SummeAuszahlungen
        {
            get
            {
                return this.summeAuszahlungen;
            }

            set
            {
                if (this.summeAuszahlungen != value)
                {
                    this.summeAuszahlungen = value;
                    RaisePropertyChanged(() => this.SummeAuszahlungen);
                }
            }
        }

        public decimal SummeEinzahlungen
        {
            get
            {
                return this.summeEinzahlungen;
            }
            set
            {
                if (this.summeEinzahlungen != value)
                {
                    this.summeEinzahlungen = value;
                    RaisePropertyChanged(() => this.SummeEinzahlungen);
                }
            }
        }

        public decimal SummeNettofinanzierungsbedarf
        {
            get
            {
                return this.summeNettofinanzierungsbedarf;
            }

            set
            {
                if (this.summeNettofinanzierungsbedarf != value)
                {
                    this.summeNettofinanzierungsbedarf = value;
                    RaisePropertyChanged(() => this.SummeNettofinanzierungsbedarf);
                }
            }
        }

        /// <summary>
        /// Builds four consecutive years ending at the given year, for example 2024 gives 2021,
        /// 2022, 2023, 2024.
        /// </summary>
        public Vorbereitungskosten(int laufendesFinanzjahr)
            : base()
        {
            Jahre = new ObservableCollection<int>();
            Jahre.Add(laufendesFinanzjahr - 3);
            for (int i = 0; i < 3; i++)
            {
                Jahre.Add(laufendesFinanzjahr - 2 + i);
            }

            LaufendesFinanzjahr = laufendesFinanzjahr;
            // One entry per Jahr column; the net calculation loops over this list's Count and
            // indexes the table columns with it, so both must stay at four.
            Nettofinanzierungsbedarf = new List<decimal>() { 0, 0, 0, 0 };
            Data = new DataTable();
            DataColumn Jahr1 = new DataColumn("Jahr1", typeof(decimal));
            Data.Columns.Add(Jahr1);
            DataColumn Jahr2 = new DataColumn("Jahr2", typeof(decimal));
            Data.Columns.Add(Jahr2);
            DataColumn Jahr3 = new DataColumn("Jahr3", typeof(decimal));
            Data.Columns.Add(Jahr3);
            DataColumn Jahr4 = new DataColumn("Jahr4", typeof(decimal));
            Data.Columns.Add(Jahr4);
            // The integer zeros are stored as decimals because of the column types, which the
            // Cast<decimal> sums rely on.
            for (int i = 0; i < 2; i++)
            {
                Data.Rows.Add(new object[] { 0, 0, 0, 0 });
            }
            // Subscribing after the rows are added keeps the initial row adds from triggering
            // calculations; the sums start at their default of zero.
            Data.RowChanged += Data_RowChanged;

            this.Children.Add(new TextQuestion
            {
                ID = "Vorbereitung_Erlaeuterung",
                MaxLength = 1000,
                Query = Resources.NationaleVorbereitungskosten_Erlaeuterung,
                Rows = 3
            });

            this.Children.Add(new TextQuestion
            {
                ID = "Vorbereitung_Bedeckung",
                MaxLength = 1000,
                Query = Resources.NationaleVorbereitungskosten_Bedeckung,
                Rows = 3
            });
        }

        private void Data_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // A row outside this table gives -1, and any index other than 0 or 1 matches no case,
            // so no recalculation happens.
            int changedRowIndex = Data.Rows.IndexOf(e.Row);
            switch (changedRowIndex)
            {
                case IndexAuszahlungen:
                    CalculateSummeAuszahlungen();
                    CalculateSummeNettofinanzierungsbedarf();
                    break;
                case IndexEinzahlungen:
                    CalculateSummeEinzahlungen();
                    CalculateSummeNettofinanzierungsbedarf();
                    break;
            }
        }

        private void CalculateSummeAuszahlungen()
        {
            // Adds all four year columns of row 0, for example 100, 200, 0 and 50 give 350.
            SummeAuszahlungen = Data.Rows[0].ItemArray.Cast<decimal>().Sum();
        }

        private void CalculateSummeEinzahlungen()
        {
            SummeEinzahlungen = Data.Rows[1].ItemArray.Cast<decimal>().Sum();
        }

        private void CalculateSummeNettofinanzierungsbedarf()
        {
            for (int i = 0; i < Nettofinanzierungsbedarf.Count; i++)
            {
                // Each year's net value is Auszahlungen minus Einzahlungen in that column, for
                // example 100 minus 30 gives 70. The total therefore equals SummeAuszahlungen
                // minus SummeEinzahlungen.
                Nettofinanzierungsbedarf[i] = (decimal)Data.Rows[0][i] - (decimal)Data.Rows[1][i];
            }
            SummeNettofinanzierungsbedarf = Nettofinanzierungsbedarf.Sum();
            // The list was changed in place, so its setter would not notify.
            RaisePropertyChanged(() => this.Nettofinanzierungsbedarf);
        }

        internal void UpdateLaufendesFinanzjahr(int neuesLaufendesFinanzjahr)
        {
            // Moving from 2024 to 2026 gives an offset of 2, so the years 2021 to 2024 become 2023
            // to 2026. The loop count of four matches the four years the constructor creates.
            int offset = neuesLaufendesFinanzjahr - LaufendesFinanzjahr;
            for (int i = 0; i < 4; i++)
            {
                Jahre[i] = Jahre[i] + offset;
            }
            LaufendesFinanzjahr = neuesLaufendesFinanzjahr;
        }
    }
}
