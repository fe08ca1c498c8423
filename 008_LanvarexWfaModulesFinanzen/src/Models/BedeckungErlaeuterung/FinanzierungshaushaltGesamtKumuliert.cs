/*
 * Fills overall yearly totals from the cumulative AEG data held by FinanzenModel. The constructor
 * creates one FinanzierungshaushaltGesamtKumuliertJahr per year of the EU period, starting at the
 * current financial year. UpdateCalculations zeroes the entries of the active period and then
 * refills AuszahlungenGesamt, EinzahlungenGesamt and NettofinanzierungsbedarfGesamt. It either
 * repeats one representative year or takes each year by list position. UpdateLaufendesFinanzjahr
 * only renumbers the entries and leaves their amounts as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
using Lanvarex.Wfa.WfaModuleBase.Util;
using ConstantValues = Lanvarex.Wfa.WfaModuleBase.Util.ConstantValues;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class FinanzierungshaushaltGesamtKumuliert : ParentElement
    {
        #region Fields
        protected int laufendesFinanzjahr;

        #endregion // Fields

        #region Properties
        public override string Name { get { return "Finanzielle Auswirkungen gesamt"; } }
        /// <summary>
        /// Source of AegsKumuliert and ProfilDesVorhabens for UpdateCalculations; set once by the
        /// constructor.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        public List<FinanzierungshaushaltGesamtKumuliertJahr> Jahre { get; set; }
        
        public int LaufendesFinanzjahr
        {
            get { return this.laufendesFinanzjahr; }
            set
            {
                if (this.laufendesFinanzjahr != value)
                {
                    this.laufendesFinanzjahr = value;
                    this.RaisePropertyChanged(() => this.LaufendesFinanzjahr);
                }
            }
        }

        #endregion // Properties

        #region Construction and Initialization
        public FinanzierungshaushaltGesamtKumuliert(int laufendesFinanzjahr, FinanzenModel finanzenModel)
        {
            this.FinanzenModel = finanzenModel;

            this.LaufendesFinanzjahr = laufendesFinanzjahr;

            Jahre = new List<FinanzierungshaushaltGesamtKumuliertJahr>();


            // Entries are created for the EU period length regardless of project type.
            // UpdateCalculations indexes at most betrachtungszeitraum of them, which must not
            // exceed this count.
            for (int i = 0; i < BedeckungErlaeuterungen.BetrachtungszeitraumEU; i++)
            {
                Jahre.Add(new FinanzierungshaushaltGesamtKumuliertJahr(laufendesFinanzjahr + i, this));
            }
        }

        #endregion // Construction and Initialization

        #region Methods

        public void UpdateCalculations()
        {

            AegsKumuliert aegs = this.FinanzenModel.AegsKumuliert;



            // The standard period applies unless the project profile marks an EU project.
            int betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (this.FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            decimal ertraegeJahr, aufwendungenJahr, personalaufwand;
            ertraegeJahr = aufwendungenJahr = personalaufwand = 0;

            // Zeroing first leaves entries beyond the duration, and disabled years in the per-year
            // branch, at 0. The += assignments below then act as plain assignments.
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                Jahre[i].AuszahlungenGesamt = 0;
                Jahre[i].EinzahlungenGesamt = 0;
                Jahre[i].NettofinanzierungsbedarfGesamt = 0;
            }

            if (aegs.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                ertraegeJahr = 0;
                aufwendungenJahr = 0;
                personalaufwand = 0;

                // Only list position 0 is read, whatever its year number or IsEnabled flag, and
                // investments are not included in this branch.
                personalaufwand += aegs.Jahre[0].Personalaufwand.SummePersonalaufwand + aegs.Jahre[0].Personalaufwand.SummePbbsa;

                aufwendungenJahr += aegs.Jahre[0].WeitereAufwendungen.SummeWeitereAufwendungen;

                ertraegeJahr += aegs.Jahre[0].WeitereErtraege.SummeWeitereErtraege;

                // Math.Min keeps the loop within both the AEG duration and the period; a Dauer of
                // 0 or less leaves every entry at zero.
                for (int i = 0; i < Math.Min(aegs.Dauer, betrachtungszeitraum); i++)
                {
                    // The Valorisierungsfaktor argument reduces to i + Valorisierungsbasisjahr,
                    // since LaufendesFinanzjahr cancels, and only personnel cost is scaled. E.g.
                    // other expenses 500, personnel 1000 and factor 1.02 give 1520, with the whole
                    // sum rounded at once.
                    Jahre[i].AuszahlungenGesamt += BedeckungErlaeuterungen.GetRoundedValue(aufwendungenJahr + (personalaufwand * Wertebereichslisten.GetValorisierungsfaktor((this.LaufendesFinanzjahr + i) - (this.LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr))), 0);


                    Jahre[i].EinzahlungenGesamt += BedeckungErlaeuterungen.GetRoundedValue(ertraegeJahr, 0);

                    // Income minus spending, so spending above income is negative, e.g. 200 - 1520
                    // = -1320.
                    Jahre[i].NettofinanzierungsbedarfGesamt = Jahre[i].EinzahlungenGesamt - Jahre[i].AuszahlungenGesamt;

                }
            }
            else
            {
                // Entries are matched to AEG years by list position i, not by year number.
                for (int i = 0; i < Math.Min(aegs.Dauer, betrachtungszeitraum); i++)
                {
                    // A disabled year keeps the zero written by the reset loop.
                    if (this.FinanzenModel.AegsKumuliert.Jahre[i].IsEnabled)
                    {


                        // Reset for each year so amounts never carry over from the previous
                        // enabled year.
                        ertraegeJahr = 0;
                        aufwendungenJahr = 0;
                        personalaufwand = 0;

                        // In this branch the acquisition costs of investments count as spending,
                        // and no valorisation factor is applied to personnel cost.
                        aufwendungenJahr += aegs.Jahre[i].Investitionen.SummeAnschaffungskosten;

                        aufwendungenJahr += aegs.Jahre[i].Personalaufwand.SummePersonalaufwand + aegs.Jahre[i].Personalaufwand.SummePbbsa;

                        aufwendungenJahr += aegs.Jahre[i].WeitereAufwendungen.SummeWeitereAufwendungen;

                        ertraegeJahr += aegs.Jahre[i].WeitereErtraege.SummeWeitereErtraege;



                        Jahre[i].AuszahlungenGesamt += BedeckungErlaeuterungen.GetRoundedValue(aufwendungenJahr, 0);

                        Jahre[i].EinzahlungenGesamt += BedeckungErlaeuterungen.GetRoundedValue(ertraegeJahr, 0);

                        Jahre[i].NettofinanzierungsbedarfGesamt = Jahre[i].EinzahlungenGesamt - Jahre[i].AuszahlungenGesamt;


                    }
                }
            }

        }

        /// <summary>
        /// Renumbers the entries consecutively from the new year Y as Y, Y+1 and so on; calculated
        /// amounts are not touched.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.LaufendesFinanzjahr = neuesFinanzjahr;

            for (int i = 0; i < this.Jahre.Count; i++)
            {
                Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }

        }
        #endregion // Methods
    }

    /// <summary>
    /// Holds the three totals for one year; none is derived here, because
    /// FinanzierungshaushaltGesamtKumuliert.UpdateCalculations writes all of them.
    /// </summary>
    public class FinanzierungshaushaltGesamtKumuliertJahr : NumberedParentElement
    {


        private decimal auszahlungenGesamt;

        private decimal einzahlungenGesamt;

        private decimal nettofinanzierungsbedarfGesamt;

        /// <summary>
        /// Back-reference to the owning collection, set by the constructor.
        /// </summary>
        public FinanzierungshaushaltGesamtKumuliert FinanzierungshaushaltGesamt { get; set; }


        public override string Name
        {
            get { return string.Format(Resources.Jahr, Number); }
        }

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

        public FinanzierungshaushaltGesamtKumuliertJahr(int jahr, FinanzierungshaushaltGesamtKumuliert parent)
            : base(jahr)
        {
            FinanzierungshaushaltGesamt = parent;
        }



        /// <summary>
        /// Called by the parent's UpdateLaufendesFinanzjahr with the new year plus this entry's
        /// index.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.Number = neuesFinanzjahr;
        }
    }
}
