/*
 * Holds a read-only view of the total net financing need for the current financial year and the
 * thirty years after it, mirrored from the FinanzierungshaushaltGesamt of the shared
 * FinanzenModel. UpdateCalculations copies each source year's values and enabled state into the
 * matching NettofinanzierungGesamtJahr by position. It then copies the four area checkboxes and
 * counts how many are set. Each year entry keeps a reference back to this object so it can reach
 * FinanzenModel when it recomputes its totals. UpdateLaufendesFinanzjahr renumbers the entries in
 * place when the financial year moves.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using ParentElement = Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.ParentElement;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class NettofinanzierungGesamt : ParentElement
    {
        #region Properties

        public override string Name
        {
            get
            {
                return "Finanzierungshaushalt für die ersten fünf Jahre";
            }
        }

        /// <summary>
        /// Mirrors the source flag; like the other three flags and the counter, its model-level
        /// change event is held back by DoRaiseModelPropertyChangedEvent.
        /// </summary>
        private bool nettofinanzierungsbedarfBundExist;

        public bool NettofinanzierungsbedarfBundExist
        {
            get
            {
                return nettofinanzierungsbedarfBundExist;
            }
            set
            {
                nettofinanzierungsbedarfBundExist = value;
                RaisePropertyChanged(() => this.NettofinanzierungsbedarfBundExist);
            }
        }

        /// <summary>
        /// Number of the four area flags that are true, from 0 to 4; it is recomputed by
        /// UpdateCalculations, not by the flag setters, so setting a flag directly leaves it
        /// unchanged.
        /// </summary>
        private int nettofinanzierungsbedarfCounter;

        public int NettofinanzierungsbedarfCounter
        {
            get
            {
                return nettofinanzierungsbedarfCounter;
            }
            set
            {
                nettofinanzierungsbedarfCounter = value;
                RaisePropertyChanged(() => this.NettofinanzierungsbedarfCounter);
            }
        }

        private bool nettofinanzierungsbedarfGemeindenExist;

        public bool NettofinanzierungsbedarfGemeindenExist
        {
            get
            {
                return nettofinanzierungsbedarfGemeindenExist;
            }
            set
            {
                nettofinanzierungsbedarfGemeindenExist = value;
                RaisePropertyChanged(() => this.NettofinanzierungsbedarfGemeindenExist);
            }
        }

        private bool nettofinanzierungsbedarfLaenderExist;

        public bool NettofinanzierungsbedarfLaenderExist
        {
            get
            {
                return nettofinanzierungsbedarfLaenderExist;
            }
            set
            {
                nettofinanzierungsbedarfLaenderExist = value;
                RaisePropertyChanged(() => this.NettofinanzierungsbedarfLaenderExist);
            }
        }

        private bool nettofinanzierungsbedarfSozialversicherungstraegerExist;

        public bool NettofinanzierungsbedarfSozialversicherungstraegerExist
        {
            get
            {
                return nettofinanzierungsbedarfSozialversicherungstraegerExist;
            }
            set
            {
                nettofinanzierungsbedarfSozialversicherungstraegerExist = value;
                RaisePropertyChanged(() => this.NettofinanzierungsbedarfSozialversicherungstraegerExist);
            }
        }

        /// <summary>
        /// Shared model that UpdateCalculations reads from and that every year entry reaches
        /// through its parent reference when it recomputes its EU total.
        /// </summary>
        public FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Indexed by offset from the current financial year: entry i stands for
        /// LaufendesFinanzjahr + i.
        /// </summary>
        public List<NettofinanzierungGesamtJahr> Jahre { get; set; }

        protected int laufendesFinanzjahr;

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

        #endregion Properties

        public NettofinanzierungGesamt(int laufendesFinanzjahr, FinanzenModel finanzenModel)
        {
            this.FinanzenModel = finanzenModel;
            this.LaufendesFinanzjahr = laufendesFinanzjahr;
            // The loop runs i = 0 to 30 inclusive, giving 31 entries; with a current year Y the
            // entries are numbered Y through Y+30.
            this.Jahre = new List<NettofinanzierungGesamtJahr>();

            //NettofinanzierungGesamt soll für dreißig Jahre berechenbar sein
            for (int i = 0; i <= 30; i++)
                this.Jahre.Add(new NettofinanzierungGesamtJahr(laufendesFinanzjahr + i, this));
        }

        #region Methods

        /// <summary>
        /// Returns false for the four flags and the counter; every other property name falls
        /// through to the base decision.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            //Property Changed Events werden für diese Properties vom Parent aufgerufen.
            if (propertyName != ModelBase.GetPropertyName<bool>(() => this.NettofinanzierungsbedarfBundExist) &&
                propertyName != ModelBase.GetPropertyName<int>(() => this.NettofinanzierungsbedarfCounter) &&
                propertyName != ModelBase.GetPropertyName<bool>(() => this.NettofinanzierungsbedarfGemeindenExist) &&
                propertyName != ModelBase.GetPropertyName<bool>(() => this.NettofinanzierungsbedarfLaenderExist) &&
                propertyName != ModelBase.GetPropertyName<bool>(() => this.NettofinanzierungsbedarfSozialversicherungstraegerExist) &&
                base.DoRaiseModelPropertyChangedEvent(propertyName))
            {
                return true;
            }
            else
                return false;
        }

        public virtual void UpdateCalculations()
        {
            //Jahre aktualisieren
            int durchlauf = 0;
            // Source and target years are paired by position, not by year number, so both lists
            // must start at the same year; a source with more than 31 years would index past the
            // end of Jahre and throw.
            FinanzierungshaushaltGesamt haushaltGesmt = FinanzenModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt;
            foreach (FinanzierungshaushaltGesamtJahr jahr in haushaltGesmt.Jahre)
            {
                Jahre[durchlauf].IsEnabled = jahr.IsEnabled;

                // Each part setter on the year re-sums its Gesamt and EU total when the value
                // changes, so the Gesamt copied here can be replaced again when the later Laender
                // or Sozialversicherungstraeger setters fire; it then equals the sum of the four
                // parts.
                Jahre[durchlauf].NettofinanzierungsbedarfBund = jahr.NettofinanzierungsbedarfBund;
                Jahre[durchlauf].NettofinanzierungsbedarfGemeinden = jahr.NettofinanzierungsbedarfGemeinden;
                Jahre[durchlauf].NettofinanzierungsbedarfGesamt = jahr.NettofinanzierungsbedarfGesamt;
                Jahre[durchlauf].NettofinanzierungsbedarfLaender = jahr.NettofinanzierungsbedarfLaender;
                Jahre[durchlauf].NettofinanzierungsbedarfSozialversicherungstraeger = jahr.NettofinanzierungsbedarfSozialversicherungstraeger;

                durchlauf++;
            }

            //Checkboxen aktualisieren
            this.NettofinanzierungsbedarfBundExist = haushaltGesmt.NettofinanzierungsbedarfBundExist;
            this.NettofinanzierungsbedarfGemeindenExist = haushaltGesmt.NettofinanzierungsbedarfGemeindenExist;
            this.NettofinanzierungsbedarfLaenderExist = haushaltGesmt.NettofinanzierungsbedarfLaenderExist;
            this.NettofinanzierungsbedarfSozialversicherungstraegerExist = haushaltGesmt.NettofinanzierungsbedarfSozialversicherungstraegerExist;
            // Counts the true flags; for example, Bund and Laender set and the other two clear
            // gives 2.
            this.NettofinanzierungsbedarfCounter = new List<bool> { NettofinanzierungsbedarfBundExist, NettofinanzierungsbedarfGemeindenExist,
                NettofinanzierungsbedarfLaenderExist, NettofinanzierungsbedarfSozialversicherungstraegerExist }.Count(item => item == true);
        }

        /// <summary>
        /// Laufendes Finanzjahr ändert sich um ein Jahr.
        /// </summary>
        /// <param name="neuesFinanzjahr"></param>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Entries are renumbered in place, not shifted: entry i becomes neuesFinanzjahr + i
            // and keeps its values under the new number until UpdateCalculations copies fresh
            // ones.
            LaufendesFinanzjahr = neuesFinanzjahr;

            for (int i = 0; i < Jahre.Count; i++)
            {
                Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
        }
        #endregion Methods
    }
}
