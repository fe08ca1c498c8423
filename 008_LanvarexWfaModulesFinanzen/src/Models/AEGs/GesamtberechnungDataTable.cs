/*
 * Holds a named table that also carries six pairs of deficit values, each pair a decimal amount
 * and a bool flag, and reports changes to any of them through PropertyChanged. The twelve
 * properties are independent of the table's rows and columns and of each other: setting an amount
 * does not touch its flag, so callers must keep each pair consistent themselves. Every setter
 * compares with the stored value first and raises the event only on a real change, passing its own
 * property name.
 */
using System.ComponentModel;
using System.Data;
using Lanvarex.Wfa.Modules.Finanzen.Properties;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
    /// <summary>
    /// The DataTable base still supplies rows and columns; the extra properties sit beside that
    /// data and are not stored in it.
    /// </summary>
    public class GesamtberechnungDataTable : DataTable, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        /// <summary>
        /// Each decimal field starts at 0 and each bool at false, so a new table reports no
        /// Fehlbetrag until a caller sets one.
        /// </summary>
        private decimal aufwand_o_Invest_Fehlbetrag;

        private bool aufwand_o_Invest_Has_Fehlbetrag;

        private decimal auszahlung_Invest_Fehlbetrag;

        private bool auszahlung_Invest_Has_Fehlbetrag;

        private decimal auszahlung_o_Invest_Fehlbetrag;

        private bool auszahlung_o_Invest_Has_Fehlbetrag;

        private decimal ertrag_o_Invest_Fehlbetrag;

        private bool ertrag_o_Invest_Has_Fehlbetrag;

        private decimal einzahlung_Invest_Fehlbetrag;

        private bool einzahlung_Invest_Has_Fehlbetrag;

        private decimal einzahlung_o_Invest_Fehlbetrag;

        private bool einzahlung_o_Invest_Has_Fehlbetrag;

        /// <summary>
        /// Subscribers receive the property name only; they must read the new value back from the
        /// property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by all twelve setters, so the change check lives in the setters and this method
        /// raises unconditionally.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            // With no subscriber the call does nothing, so setting properties before anything
            // listens is allowed and simply goes unreported.
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public decimal Aufwand_o_Invest_Fehlbetrag
        {
            get
            {
                return this.aufwand_o_Invest_Fehlbetrag;
            }
            set
            {
                // Decimal equality ignores scale, so with 1.0 stored, assigning 1.00 counts as no
                // change: the stored 1.0 is kept and no event fires.
                if (this.aufwand_o_Invest_Fehlbetrag != value) {
                    this.aufwand_o_Invest_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Aufwand_o_Invest_Fehlbetrag));
                }
            }
        }

        /// <summary>
        /// Only this flag changes here; the matching amount keeps whatever value it had, even when
        /// the flag goes back to false.
        /// </summary>
        public bool Aufwand_o_Invest_Has_Fehlbetrag
        {
            get
            {
                return this.aufwand_o_Invest_Has_Fehlbetrag;
            }
            set
            {
                if (this.aufwand_o_Invest_Has_Fehlbetrag != value) {
                    this.aufwand_o_Invest_Has_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Aufwand_o_Invest_Has_Fehlbetrag));
                }
            }
        }

        /// <summary>
        /// The Invest pairs (Auszahlung and Einzahlung) work exactly like the o_Invest pairs; only
        /// the backing field and the reported name differ.
        /// </summary>
        public decimal Auszahlung_Invest_Fehlbetrag
        {
            get
            {
                return this.auszahlung_Invest_Fehlbetrag;
            }
            set
            {
                if (this.auszahlung_Invest_Fehlbetrag != value) {
                    this.auszahlung_Invest_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Auszahlung_Invest_Fehlbetrag));
                }
            }
        }

        public bool Auszahlung_Invest_Has_Fehlbetrag
        {
            get
            {
                return this.auszahlung_Invest_Has_Fehlbetrag;
            }
            set
            {
                if (this.auszahlung_Invest_Has_Fehlbetrag != value) {
                    this.auszahlung_Invest_Has_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Auszahlung_Invest_Has_Fehlbetrag));
                }
            }
        }

        public decimal Auszahlung_o_Invest_Fehlbetrag
        {
            get
            {
                return this.auszahlung_o_Invest_Fehlbetrag;
            }
            set
            {
                if (this.auszahlung_o_Invest_Fehlbetrag != value) {
                    this.auszahlung_o_Invest_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Auszahlung_o_Invest_Fehlbetrag));
                }
            }
        }

        public bool Auszahlung_o_Invest_Has_Fehlbetrag
        {
            get
            {
                return this.auszahlung_o_Invest_Has_Fehlbetrag;
            }
            set
            {
                if (this.auszahlung_o_Invest_Has_Fehlbetrag != value) {
                    this.auszahlung_o_Invest_Has_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Auszahlung_o_Invest_Has_Fehlbetrag));
                }
            }
        }

        /// <summary>
        /// Ertrag and Aufwand have o_Invest pairs only; there is no Invest variant for either.
        /// </summary>
        public decimal Ertrag_o_Invest_Fehlbetrag
        {
            get
            {
                return this.ertrag_o_Invest_Fehlbetrag;
            }
            set
            {
                if (this.ertrag_o_Invest_Fehlbetrag != value) {
                    this.ertrag_o_Invest_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Ertrag_o_Invest_Fehlbetrag));
                }
            }
        }

        public bool Ertrag_o_Invest_Has_Fehlbetrag
        {
            get
            {
                return this.ertrag_o_Invest_Has_Fehlbetrag;
            }
            set
            {
                if (this.ertrag_o_Invest_Has_Fehlbetrag != value) {
                    this.ertrag_o_Invest_Has_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Ertrag_o_Invest_Has_Fehlbetrag));
                }
            }
        }

        public decimal Einzahlung_Invest_Fehlbetrag
        {
            get
            {
                return this.einzahlung_Invest_Fehlbetrag;
            }
            set
            {
                if (this.einzahlung_Invest_Fehlbetrag != value) {
                    this.einzahlung_Invest_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Einzahlung_Invest_Fehlbetrag));
                }
            }
        }

        public bool Einzahlung_Invest_Has_Fehlbetrag
        {
            get
            {
                return this.einzahlung_Invest_Has_Fehlbetrag;
            }
            set
            {
                if (this.einzahlung_Invest_Has_Fehlbetrag != value) {
                    this.einzahlung_Invest_Has_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Einzahlung_Invest_Has_Fehlbetrag));
                }
            }
        }

        /// <summary>
        /// Last amount of the set; its flag follows and, like the others, has to be set separately.
        /// </summary>
        public decimal Einzahlung_o_Invest_Fehlbetrag
        {
            get
            {
                return this.einzahlung_o_Invest_Fehlbetrag;
            }
            set
            {
                if (this.einzahlung_o_Invest_Fehlbetrag != value) {
                    this.einzahlung_o_Invest_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Einzahlung_o_Invest_Fehlbetrag));
                }
            }
        }

        public bool Einzahlung_o_Invest_Has_Fehlbetrag
        {
            get
            {
                return this.einzahlung_o_Invest_Has_Fehlbetrag;
            }
            set
            {
                if (this.einzahlung_o_Invest_Has_Fehlbetrag != value) {
                    this.einzahlung_o_Invest_Has_Fehlbetrag = value;
                    this.RaisePropertyChanged(nameof(Einzahlung_o_Invest_Has_Fehlbetrag));
                }
            }
        }

        #endregion

        /// <summary>
        /// The name is handed to the DataTable base; no columns or rows are created, and all
        /// deficit properties keep their defaults.
        /// </summary>
        public GesamtberechnungDataTable(string tablename) : base(tablename)
        {
        }
    }
}
