/*
 * Computes one public body's yearly Aufwendungen, Ertraege, Nettoergebnis and Vbae from the
 * cumulative AEG data and supplies body-specific labels for them. The string Koerperschaft chooses
 * the wording and is passed to every AEG getter, so each amount is that body's share. The
 * constructor creates KumuliertJahr entries for the EU period length and adds two explanation
 * questions. UpdateCalculations fills the entries, either repeating one representative year across
 * the duration or year by year matched on year number, and reports whether any non-zero amount was
 * found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using System.Windows.Controls;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
using Lanvarex.Wfa.WfaModuleBase.Util;
using ConstantValues = Lanvarex.Wfa.WfaModuleBase.Util.ConstantValues;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung

{
    public class Kumuliert : ParentElement
    {
        /// <summary>
        /// Public and writable; labels use exact string comparison, so any spelling other than the
        /// two checked values falls into the second set of terms.
        /// </summary>
        public string Koerperschaft;

        public override string Name
        {
            get
            {
                // "Bund" gives "den Bund"; any other value X gives "die X".
                return "Finanzielle Auswirkungen für " + (Koerperschaft == "Bund" ? "den Bund" : "die " + Koerperschaft);
            }
        }

        public string Erhoehungsbezeichnung
        {
            get
            {
                // Bund and Sozialversicherungsträger get Erträge, Aufwendungen and Nettoergebnis;
                // every other value gets Erlöse, Kosten and Netto.
                if (Koerperschaft == "Bund" || Koerperschaft == "Sozialversicherungsträger")
                {
                    return "Erträge";
                }
                else
                {
                    return "Erlöse";
                }
            }
        }
        #region Fields
        protected int laufendesFinanzjahr;
        #endregion // Fields
        /// <summary>
        /// Source of AegsKumuliert and ProfilDesVorhabens for UpdateCalculations; set once by the
        /// constructor.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }
        public List<KumuliertJahr> Jahre { get; set; }
        

        /// <summary>
        /// AEG years are matched by their Number against this value plus an offset, so changing it
        /// changes which years UpdateCalculations reads.
        /// </summary>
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
                    this.RaisePropertyChanged(() => this.LaufendesFinanzjahr);
                }
            }
        }

        public string Nettobezeichnung
        {
            get
            {
                if (Koerperschaft == "Bund" || Koerperschaft == "Sozialversicherungsträger")
                {
                    return "Nettoergebnis";
                }
                else
                {
                    return "Netto";
                }
            }
        }

        public string Verringerungsbezeichnung
        {
            get
            {
                if (Koerperschaft == "Bund" || Koerperschaft == "Sozialversicherungsträger")
                {
                    return "Aufwendungen";
                }
                else
                {
                    return "Kosten";
                }
            }
        }

        #region Construction and Initialization

        public Kumuliert(string koerperschaft, FinanzenModel finanzenModel, int laufendesFinanzjahr)
        {
            // Joins the fixed prefix and the body name directly, e.g. "Bund" gives "KumliertBund".
            this.ID = "Kumliert"+koerperschaft;
            // Same text as Name but stored once; it is not refreshed if Koerperschaft is changed
            // later.
            this.UserFriendlyName = "Finanzielle Auswirkungen für " + (koerperschaft == "Bund" ? "den Bund" : "die " + koerperschaft);
            this.FinanzenModel = finanzenModel;

            Jahre = new List<KumuliertJahr>();
           
            // Entries cover the EU period length starting at the given year; UpdateCalculations
            // reads up to the period length, and up to index 6 in the representative branch.
            for (int i = 0; i < BedeckungErlaeuterungen.BetrachtungszeitraumEU; i++)
            {
                Jahre.Add(new KumuliertJahr(laufendesFinanzjahr + i));
            }

            this.Koerperschaft = koerperschaft;
            this.LaufendesFinanzjahr = laufendesFinanzjahr;





            // Two free-text explanation questions, each limited to 50000 characters and shown with
            // 8 rows, become children of this element.
            this.Children.Add(new ErlaeuterungTextQuestion() { ID = "KumuliertErlaeuterung", MaxLength = 50000, Query = Properties.Resources.Erlaeuterung, Rows = 8 });
            this.Children.Add(new ErlaeuterungTextQuestion() { ID = "KumuliertBedeckungErlaeuterung", MaxLength = 50000, Query = Properties.Resources.ErlaeuterungBedeckung, Rows = 8 });
        }

        #endregion // Construction and Initialization

        #region Methods

        /// <summary>
        /// verortet die Informationen aus den EA-EG
        /// </summary>
        public bool UpdateCalculations()
        {
            // Stays false unless an enabled year yields non-zero Ertraege or Aufwendungen; in the
            // representative branch, personnel cost counts as well. Vbae never sets it.
            bool result = false;


            // Vbae is read for each year but never added to any other value.
            decimal ertraegeJahr, aufwendungenJahr, personalaufwand, vbaeJahr;
            ertraegeJahr = aufwendungenJahr = personalaufwand = vbaeJahr = 0;

            // The standard period applies unless the project profile marks an EU project.
            int betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (this.FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            if (this.FinanzenModel.AegsKumuliert.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                // The representative year is found by year number rather than by list position. If
                // it is missing or disabled, the years within the duration are cleared too.
                Jahr jahr0 = this.FinanzenModel.AegsKumuliert.Jahre.FirstOrDefault(item => item.Number == LaufendesFinanzjahr);
                if (jahr0 != null && jahr0.IsEnabled)
                {
                    ertraegeJahr = jahr0.WeitereErtraege.GetSummeErtraege(this.Koerperschaft);
                    if (ertraegeJahr != 0)
                    {
                        result = true;
                    }


                    // Other expenses plus investment expenses for this body; depreciation from
                    // earlier years is not added in this branch.
                    aufwendungenJahr = jahr0.WeitereAufwendungen.GetSummeAufwendungen(this.Koerperschaft);
                    aufwendungenJahr += jahr0.Investitionen.GetSummeAufwendungen(this.Koerperschaft);

                    personalaufwand = jahr0.Personalaufwand.GetSummePersonalaufwand(this.Koerperschaft);
                    personalaufwand += jahr0.Personalaufwand.GetSummePbbsa(this.Koerperschaft);
                    if (aufwendungenJahr != 0 || personalaufwand != 0)
                    {
                        result = true;
                    }

                    // The same representative amounts are written into each year up to min(Dauer,
                    // period).
                    for (int i = 0; i < Math.Min(this.FinanzenModel.AegsKumuliert.Dauer, betrachtungszeitraum); i++)
                    {
                        // Expenses and valorised personnel cost pass through GetRoundedValue
                        // separately before being added, so the total can differ from rounding
                        // their sum. The factor argument reduces to i + Valorisierungsbasisjahr
                        // because LaufendesFinanzjahr cancels.
                        Jahre[i].Aufwendungen = BedeckungErlaeuterungen.GetRoundedValue(aufwendungenJahr, 0) + BedeckungErlaeuterungen.GetRoundedValue((personalaufwand * Wertebereichslisten.GetValorisierungsfaktor((this.LaufendesFinanzjahr + i) - (this.LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr))), 0);
                        Jahre[i].Ertraege = BedeckungErlaeuterungen.GetRoundedValue(ertraegeJahr, 0);
                        // Net comes from the already rounded values, e.g. Ertraege 300 -
                        // Aufwendungen 1200 = -900.
                        Jahre[i].Nettoergebnis = Jahre[i].Ertraege - Jahre[i].Aufwendungen;
                        // Vbae repeats the representative year's value unchanged, without
                        // valorisation.
                        vbaeJahr = jahr0.Personalaufwand.GetSummeVbaes(this.Koerperschaft);
                        Jahre[i].Vbae = vbaeJahr;
                    }
                }
                else
                {
                    for (int i = 0; i < Math.Min(this.FinanzenModel.AegsKumuliert.Dauer, betrachtungszeitraum); i++)
                    {
                        Jahre[i].Aufwendungen = 0;
                        Jahre[i].Ertraege = 0;
                        Jahre[i].Nettoergebnis = 0;
                        Jahre[i].Vbae = 0;
                    }
                }

                // Clears the entries from index Dauer through 6 so that years past the duration
                // show zero. With Dauer 3, entries 3 to 6 are cleared. Jahre must hold at least
                // seven entries and Dauer must be non-negative, or indexing throws.
                for (int i = this.FinanzenModel.AegsKumuliert.Dauer; i < 7; i++)
                {
                    Jahre[i].Aufwendungen = 0;
                    Jahre[i].Ertraege = 0;
                    Jahre[i].Nettoergebnis = 0;
                    Jahre[i].Vbae = 0;
                }
            }
            else
            {
                // Each index is matched to the AEG year numbered LaufendesFinanzjahr + index.
                for (int currentIndex = 0; currentIndex < betrachtungszeitraum; currentIndex++)
                {
                    Jahr jahr = this.FinanzenModel.AegsKumuliert.Jahre.FirstOrDefault(item => item.Number == LaufendesFinanzjahr + currentIndex);
                    // When no AEG year has that number, the entry keeps whatever it held before.
                    if (jahr != null)
                    {
    
                        if (jahr.IsEnabled)
                        {
                            // Assigned fresh for every enabled year, so nothing carries over from
                            // the previous index.
                            ertraegeJahr = jahr.WeitereErtraege.GetSummeErtraege(this.Koerperschaft);
                            if (ertraegeJahr != 0)
                            {
                                result = true;
                            }

                            aufwendungenJahr = jahr.WeitereAufwendungen.GetSummeAufwendungen(this.Koerperschaft);

                            aufwendungenJahr += jahr.Investitionen.GetSummeAufwendungen(this.Koerperschaft);

                            // Depreciation for this year is collected from the investments of
                            // every earlier year in the period; an earlier year that is missing
                            // is skipped.
                            for (int i = 0; i < currentIndex; i++)
                            {
                                Jahr investitionsJahr = this.FinanzenModel.AegsKumuliert.Jahre.FirstOrDefault(item => item.Number == LaufendesFinanzjahr + i);

                                if (investitionsJahr != null)
                                {
                                    // E.g. at index 2 the entry for LaufendesFinanzjahr + 2
                                    // collects GetAfa for that year from the investments at
                                    // offsets 0 and 1; their IsEnabled flag is not checked.
                                    aufwendungenJahr += investitionsJahr.Investitionen.GetAfa(this.LaufendesFinanzjahr + currentIndex, this.Koerperschaft);
                                }
                            }

                            // Personnel cost is added without valorisation here, unlike the
                            // representative branch.
                            aufwendungenJahr += jahr.Personalaufwand.GetSummePersonalaufwand(this.Koerperschaft);

                            aufwendungenJahr += jahr.Personalaufwand.GetSummePbbsa(this.Koerperschaft);

                            if (aufwendungenJahr != 0)
                            {
                                result = true;
                            }

                            Jahre[currentIndex].Aufwendungen = BedeckungErlaeuterungen.GetRoundedValue(aufwendungenJahr, 0);
                            Jahre[currentIndex].Ertraege = BedeckungErlaeuterungen.GetRoundedValue(ertraegeJahr, 0);
                            // Rounded from the unrounded difference rather than computed from the
                            // two rounded values above, so it can differ by the rounding of each
                            // part.
                            Jahre[currentIndex].Nettoergebnis = BedeckungErlaeuterungen.GetRoundedValue(ertraegeJahr - aufwendungenJahr, 0);

                            // Vbae comes from the same year's personnel data and does not affect
                            // result.
                            vbaeJahr = jahr.Personalaufwand.GetSummeVbaes(this.Koerperschaft);
                            Jahre[currentIndex].Vbae = vbaeJahr;
                        }
                        else
                        {
                            // A disabled year is cleared.
                            Jahre[currentIndex].Aufwendungen = 0;
                            Jahre[currentIndex].Ertraege = 0;
                            Jahre[currentIndex].Nettoergebnis = 0;
                            Jahre[currentIndex].Vbae = 0;
                        }
                    }
                    
                }
            }

            return result;
        }

        /// <summary>
        /// Renumbers the entries as Y, Y+1 and so on from the new year Y without recalculating.
        /// Lookups key on LaufendesFinanzjahr, so the next UpdateCalculations reads different AEG
        /// years.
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
    /// Holds one year's results for a body; Kumuliert.UpdateCalculations writes all four values,
    /// and nothing is derived here.
    /// </summary>
    public class KumuliertJahr : NumberedParentElement
    {

        #region Fields

        private decimal aufwendungen;

        private decimal ertraege;

        private decimal nettoergebnis;

        private decimal vbae;

        #endregion // Fields

        #region Properties

        public override string Name
        {
            get { return string.Format(Resources.Jahr, Number); }
        }

        public decimal Aufwendungen
        {
            get { return this.aufwendungen; }
            set
            {
                if (this.aufwendungen != value)
                {
                    this.aufwendungen = value;
                    this.RaisePropertyChanged(() => this.Aufwendungen);
                }
            }
        }

        public decimal Ertraege
        {
            get { return this.ertraege; }
            set
            {
                if (this.ertraege != value)
                {
                    this.ertraege = value;
                    this.RaisePropertyChanged(() => this.Ertraege);
                }
            }
        }

        public decimal Nettoergebnis
        {
            get { return this.nettoergebnis; }
            set
            {
                if (this.nettoergebnis != value)
                {
                    this.nettoergebnis = value;
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        public decimal Vbae
        {
            get { return this.vbae; }
            set
            {
                if (this.vbae != value)
                {
                    this.vbae = value;
                    this.RaisePropertyChanged(() => this.Vbae);
                }
            }
        }
        #endregion // Properties

        #region Construction and Initialization

        public KumuliertJahr(int jahr)
            : base(jahr)
        {
        }

        #endregion // Construction and Initialization

        #region Methods

        /// <summary>
        /// Called by Kumuliert.UpdateLaufendesFinanzjahr; only Number changes and the amounts
        /// remain.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.Number = neuesFinanzjahr;
        }
        #endregion // Methods
    }
}
