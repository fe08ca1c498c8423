/*
 * Holds one row per financial year of a project or ongoing effect and sums the rows' yearly income
 * and expense figures into matrix-wide totals. The constructor builds the rows from the source's
 * maximum duration, enables the first Dauer of them, and subscribes to row, Investitionen and
 * Sonstige change events. The Investitionen and Sonstige handlers write their results into the
 * rows, then UpdateCalculations refreshes each row's subtotals before the totals; a row's own
 * change refreshes only the totals tied to the AEG id it reports. Copy and paste of a year go
 * through a static buffer shared by all instances, and deletions ask for confirmation through a
 * dialog service unless ClearJahr has already asked. Totals count only enabled rows, which
 * SetYearsAvailability switches between a run of Dauer years and the first row alone.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Microsoft.Practices.ServiceLocation;
using System.Linq;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    /// <summary>
    /// Inherits change notification and the ReadyToRaiseModelPropertyChangedEvent gate from
    /// ParentElement; most setters below compare first and notify only while that gate is open.
    /// </summary>
    public class AegMatrix2 : ParentElement
    {
        #region Fields (with backing properties)

        /// <summary>
        /// Static, so a year copied by CopyJahr in one matrix is visible to PasteJahr in any other
        /// instance; every constructor call replaces it with an empty list, which drops a pending
        /// copy.
        /// </summary>
        private static List<AegJahrBase> AegJahre;
        private decimal anzahlInvestitionen;
        private decimal anzahlSonstige;
        /// <summary>
        /// True only while ClearJahr runs jahr.Clear(); during that time DeleteAegJahr deletes
        /// without showing the confirmation dialog.
        /// </summary>
        private bool doSuppressConfirmationCheck;
        private bool isAegMatrix2Available;
        /// <summary>
        /// Matrix-wide switches for Investitionen and Sonstige; these two AEGs have no per-row
        /// availability in this class.
        /// </summary>
        private bool isInvestitionenAvailable;
        private bool isSonstigeAvailable;
        private ObservableCollection<AegMatrix2Jahr> jahre;
        private int laufendesFinanzjahr;

        // ReSharper disable once InconsistentNaming
        private decimal summeAfaUndVerlusteAusInvestitionen;
        private decimal summeBetrieblicherSachaufwand;

        // ReSharper disable once InconsistentNaming
        private decimal summeEoVT;
        private decimal summeErtraegeAusAnlagenVerkauf;
        private decimal summeNettoergebnis;
        private decimal summePersonalaufwand;
        private decimal summePersonalbedingterBetrieblicherSachaufwand;
        private decimal summeSonstigeAufwaende;
        private decimal summeSonstigeErtraege;
        private decimal summeSummeAufwendungen;
        private decimal summeSummeErtraege;
        private decimal summeTransferaufwand;
        private decimal summeWerkleistungen;
        private bool isGruppierungActive;

        #endregion Fields (with backing properties)

        /// <summary>
        /// Source of the durations, the representative-year setting and the AEG collections; its
        /// exact runtime type decides whether project-only rules apply, see IsInProject and
        /// DoInvestitionenExist.
        /// </summary>
        internal LaufendeAuswirkungen ProjektOrLaufendeAuswirkungen;

        public System.Collections.ObjectModel.ObservableCollection<AegMatrix2Jahr> Jahre
        {
            get { return jahre; }
            set
            {
                // Reference comparison: assigning the same collection does nothing, while a
                // different collection with equal contents still notifies.
                if (jahre == value) return;

                jahre = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => Jahre);
            }
        }

        public int LaufendesFinanzjahr
        {
            get { return laufendesFinanzjahr; }
            set
            {
                if (laufendesFinanzjahr == value) return;

                laufendesFinanzjahr = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => LaufendesFinanzjahr);
            }
        }

        private Lanvarex.Wfa.Modules.Finanzen.Util.YesNoUndefined repraesentativesJahr;

        public YesNoUndefined RepraesentativesJahr
        {
            get { return repraesentativesJahr; }
            set
            {
                if (repraesentativesJahr == value) return;
                repraesentativesJahr = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => RepraesentativesJahr);
            }
        }

        public bool DoInvestitionenExist
        {
            get
            {
                // Exact type comparison, so a type derived from Projekt counts as a non-project.
                // Only a non-project in representative-year mode hides Investitionen; a project
                // keeps them in both modes.
                if (ProjektOrLaufendeAuswirkungen.GetType() != typeof (Projekt))
                {
                    if (RepraesentativesJahr == YesNoUndefined.Yes)
                        return false;
                }

                return true;
            }
        }

        public bool IsAegMatrix2Available
        {
            get { return isAegMatrix2Available; }
            set
            {
                // No equality check and no ReadyToRaiseModelPropertyChangedEvent gate, so every
                // assignment notifies, including the one made in the constructor.
                isAegMatrix2Available = value;
                RaisePropertyChanged(() => IsAegMatrix2Available);
            }
        }

        public bool IsInvestitionenAvailable
        {
            get { return isInvestitionenAvailable; }
            set
            {
                if (isInvestitionenAvailable == value) return;

                // Switching off needs confirmation: if declined, value is forced back to true; if
                // accepted, every Investitionen entry is removed before the flag changes.
                if (!value)
                {
                    if (!ConfirmDelete())
                    {
                        value = true;
                    }
                    else
                    {
                        // clear all Investitionen entries
                        ProjektOrLaufendeAuswirkungen.Investitionen.Clear();
                    }
                }
                // The selection list receives the final value in both branches, so a declined
                // switch-off writes true again. The notification below is raised even then,
                // although the stored value stays true, which lets a bound view that already
                // showed the off state read true again.
                ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg("Inv", value);
                isInvestitionenAvailable = value;

                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsInvestitionenAvailable);
            }
        }

        public bool DoSonstigeExist
        {
            get
            {
                // Unlike DoInvestitionenExist this ignores the source type: any representative
                // year hides Sonstige, project or not.
                if (RepraesentativesJahr == YesNoUndefined.Yes)
                    return false;

                return true;
            }
        }

        public bool IsSonstigeAvailable
        {
            get { return isSonstigeAvailable; }
            set
            {
                if (isSonstigeAvailable == value) return;

                // Same confirm-or-revert flow as IsInvestitionenAvailable, but it clears the
                // Sonstige entries and writes the "Son" entry of the selection list.
                if (!value)
                {
                    if (!ConfirmDelete())
                    {
                        value = true;
                    }
                    else
                    {
                        // clear all sonstige entries
                        ProjektOrLaufendeAuswirkungen.Sonstige.Clear();
                    }
                }
                ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg("Son", value);
                isSonstigeAvailable = value;

                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsSonstigeAvailable);
            }
        }

        public decimal AnzahlInvestitionen
        {
            get { return anzahlInvestitionen; }
            set
            {
                // Written by Investitionen_AegItemBaseCountChangedEvent with the item count the
                // event reports; decimal although it holds a count.
                if (anzahlInvestitionen == value) return;

                anzahlInvestitionen = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => AnzahlInvestitionen);
            }
        }

        public decimal AnzahlSonstige
        {
            get { return anzahlSonstige; }
            set
            {
                // Written by Sonstige_AegItemBaseCountChangedEvent with the item count the event
                // reports.
                if (anzahlSonstige == value) return;

                anzahlSonstige = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => AnzahlSonstige);
            }
        }

        /// <summary>
        /// Matrix totals are written by UpdateSummenCalculations; these setters only store and
        /// notify, so a value assigned from outside is overwritten on the next recalculation.
        /// </summary>
        public decimal SummeAfaUndVerlusteAusInvestitionen
        {
            get { return summeAfaUndVerlusteAusInvestitionen; }
            set
            {
                if (summeAfaUndVerlusteAusInvestitionen == value) return;

                summeAfaUndVerlusteAusInvestitionen = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeAfaUndVerlusteAusInvestitionen);
            }
        }

        public decimal SummeBetrieblicherSachaufwand
        {
            get { return summeBetrieblicherSachaufwand; }
            set
            {
                if (summeBetrieblicherSachaufwand == value) return;

                summeBetrieblicherSachaufwand = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeBetrieblicherSachaufwand);
            }
        }

        public decimal SummePersonalaufwand
        {
            get { return summePersonalaufwand; }
            set
            {
                if (summePersonalaufwand == value) return;

                summePersonalaufwand = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummePersonalaufwand);
            }
        }

        public decimal SummePersonalbedingterBetrieblicherSachaufwand
        {
            get { return summePersonalbedingterBetrieblicherSachaufwand; }
            set
            {
                if (summePersonalbedingterBetrieblicherSachaufwand == value) return;

                summePersonalbedingterBetrieblicherSachaufwand = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummePersonalbedingterBetrieblicherSachaufwand);
            }
        }

        public decimal SummeSonstigeAufwaende
        {
            get { return summeSonstigeAufwaende; }
            set
            {
                if (summeSonstigeAufwaende == value) return;

                summeSonstigeAufwaende = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeSonstigeAufwaende);
            }
        }

        public decimal SummeTransferaufwand
        {
            get { return summeTransferaufwand; }
            set
            {
                if (summeTransferaufwand == value) return;

                summeTransferaufwand = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeTransferaufwand);
            }
        }

        public decimal SummeWerkleistungen
        {
            get { return summeWerkleistungen; }
            set
            {
                if (summeWerkleistungen == value) return;

                summeWerkleistungen = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeWerkleistungen);
            }
        }

        /// <summary>
        /// Built from each enabled row's SummeAufwendungen as the row holds it, not by adding the
        /// expense totals of this class, so it is only as fresh as the row subtotals.
        /// </summary>
        public decimal SummeSummeAufwendungen
        {
            get { return summeSummeAufwendungen; }
            set
            {
                if (summeSummeAufwendungen == value) return;

                summeSummeAufwendungen = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeSummeAufwendungen);
            }
        }

        public decimal SummeEoVT
        {
            get { return summeEoVT; }
            set
            {
                if (summeEoVT == value) return;

                summeEoVT = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeEoVT);
            }
        }

        public decimal SummeErtraegeAusAnlagenVerkauf
        {
            get { return summeErtraegeAusAnlagenVerkauf; }
            set
            {
                if (summeErtraegeAusAnlagenVerkauf == value) return;

                summeErtraegeAusAnlagenVerkauf = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeErtraegeAusAnlagenVerkauf);
            }
        }

        public decimal SummeSonstigeErtraege
        {
            get { return summeSonstigeErtraege; }
            set
            {
                if (summeSonstigeErtraege == value) return;

                summeSonstigeErtraege = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeSonstigeErtraege);
            }
        }

        public decimal SummeSummeErtraege
        {
            get { return summeSummeErtraege; }
            set
            {
                if (summeSummeErtraege == value) return;

                summeSummeErtraege = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeSummeErtraege);
            }
        }

        /// <summary>
        /// Sum of the enabled rows' Nettoergebnis values, again taken from the rows rather than
        /// from SummeSummeErtraege and SummeSummeAufwendungen of this class.
        /// </summary>
        public decimal SummeNettoergebnis
        {
            get { return summeNettoergebnis; }
            set
            {
                if (summeNettoergebnis == value) return;

                summeNettoergebnis = value;
                if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeNettoergebnis);
            }
        }

        public bool IsGruppierungActive
        {
            get { return isGruppierungActive; }
            set
            {
                if (isGruppierungActive == value) return;

                isGruppierungActive = value;
                // Notifies on every real change, without the ReadyToRaiseModelPropertyChangedEvent
                // gate the other setters use.
                RaisePropertyChanged(() => IsGruppierungActive);
            }
        }
        
        public override string Name
        {
            // Display name comes from the resources, while the constructor sets ID and
            // UserFriendlyName as fixed strings.
            get { return Resources.AegMatrix; }
        }

        public AegMatrix2(int laufendesFinanzjahr, LaufendeAuswirkungen projektOrLaufendeAuswirkungen, bool isRepresentativeYear)
        {
            // Resets the static copy buffer shared with every other instance.
            AegJahre = new List<AegJahrBase>();

            ID = "AegMatrix";
            this.Jahre = new ObservableCollection<AegMatrix2Jahr>();
            this.LaufendesFinanzjahr = laufendesFinanzjahr;
            ProjektOrLaufendeAuswirkungen = projektOrLaufendeAuswirkungen;
            this.RepraesentativesJahr = projektOrLaufendeAuswirkungen.RepraesentativesJahr;
            this.UserFriendlyName = "AEG-Matrix";

            // create Jahr objekts
            for (int i = 0; i < projektOrLaufendeAuswirkungen.MaximaleDauer; i++)
            {
                // Row i is labelled laufendesFinanzjahr + i, e.g. 2024 with MaximaleDauer 5 gives
                // rows 2024 to 2028; all rows up to the maximum are created, not only those within
                // Dauer.
                Jahre.Add(new AegMatrix2Jahr(projektOrLaufendeAuswirkungen, i) {Jahr = laufendesFinanzjahr + i});
                // With this subscription a row reporting a changed result refreshes the matching
                // totals through UpdateSummenCalculations.
                Jahre[i].CalculationResultChangedEvent += AegMatrix2Jahr_CalculationResultChangedEvent;
                Jahre[i].ReadyToRaiseModelPropertyChangedEvent = true; // forward all property change events from AegMatrixJahr to the MethodElements
            }

            //now set the correct items enabled
            for (int i = 0; i < projektOrLaufendeAuswirkungen.Dauer; i++)
            {
                // Only the first Dauer rows are enabled: Dauer 3 of 5 enables 2024 to 2026. Dauer
                // must not exceed MaximaleDauer, and MaximaleDauer must be at least 1 for the
                // Jahre[0] check below.
                Jahre[i].IsEnabled = true;
               
            }
            //Now set the AEG Matrix2 Enabled/Disabled
            if (Jahre[0].IsEnabled == true)
            {
                // The matrix counts as available exactly when the first row is enabled, that is
                // when Dauer is at least 1.
                IsAegMatrix2Available = true;
            }
            else
            {
                IsAegMatrix2Available = false;
            }
           
            

            // These handlers keep AnzahlInvestitionen, AnzahlSonstige and the Investitionen and
            // Sonstige columns of the rows in step with the source collections.
            ProjektOrLaufendeAuswirkungen.Investitionen.AegItemBaseCountChangedEvent += Investitionen_AegItemBaseCountChangedEvent;
            ProjektOrLaufendeAuswirkungen.Investitionen.CalculationResultChangedEvent += Investitionen_CalculationResultChangedEvent;
            ProjektOrLaufendeAuswirkungen.Sonstige.AegItemBaseCountChangedEvent += Sonstige_AegItemBaseCountChangedEvent;
            ProjektOrLaufendeAuswirkungen.Sonstige.CalculationResultChangedEvent += Sonstige_CalculationResultChangedEvent;
           
            IsEnabled = true;
            UserMayAddChildIParentElements = false;
        }

        private void AegMatrix2Jahr_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            // The event's Source is turned into a string and used as the AEG id that selects which
            // totals to refresh; ids not listed in the switch change nothing.
            UpdateSummenCalculations(e.Source.ToString());
        }

        private void Investitionen_AegItemBaseCountChangedEvent(object sender, AegItemBaseCountChangedEventArgs e)
        {
            // Reacts only when the sender is an Investitionen instance; other senders are ignored.
            Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investitionen investitionen = sender as Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investitionen;
            if (investitionen != null)
            {
                AnzahlInvestitionen = e.NumberOfAegItems;
            }
        }

        protected bool IsInProject
        {
            // Same exact type comparison as DoInvestitionenExist, so a derived type is not treated
            // as a project.
            get { return (ProjektOrLaufendeAuswirkungen.GetType() == typeof (Projekt)); }
        }

        /// <summary>
        /// Internal, so it can be called directly within the assembly as well as through the event
        /// subscribed in the constructor.
        /// </summary>
        internal void Investitionen_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investitionen investitionen = sender as Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investitionen;
            if (investitionen != null)
            {
                // representative year
                if (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    // Representative mode in a project collapses all enabled Ergebnishaushalt
                    // items into the first row, whatever their Jahr: enabled items with
                    // VerringerungsBetrag 100 and 50 give 150; no enabled items give 0.
                    Jahre[0].AfaUndVerlusteAusInvestitionen =
                        investitionen.Ergebnishaushalt.Data.Where(item => item.IsEnabled)
                                               .Sum(item => item.VerringerungsBetrag);
                    Jahre[0].ErtraegeAusAnlagenVerkauf = investitionen.Ergebnishaushalt.Data.Where(item => item.IsEnabled)
                                                                     .Sum(item => item.ErhoehungsBetrag);

                    UpdateCalculations();
                }
                // vergleichbare jahre
                else
                {
                    // Otherwise each row takes the first item whose Jahr equals its label; a row
                    // without a match keeps its previous values instead of being reset to 0.
                    // Disabled items are not filtered out in this branch.
                    for (int i = 0; i < ProjektOrLaufendeAuswirkungen.MaximaleDauer; i++)
                    {
                        DoppelHaushaltsItem item =
                            investitionen.Ergebnishaushalt.Data.FirstOrDefault(
                                doppelHaushaltsItem => doppelHaushaltsItem.Jahr == Jahre[i].Jahr);

                        if (item!= null)
                        {
                            Jahre[i].AfaUndVerlusteAusInvestitionen = item.VerringerungsBetrag;
                            Jahre[i].ErtraegeAusAnlagenVerkauf = item.ErhoehungsBetrag;
                        }
                    }

                    // A full recalculation is needed because SummeAfaUndVerlusteAusInvestitionen
                    // and SummeErtraegeAusAnlagenVerkauf are only computed in the no-id path of
                    // UpdateSummenCalculations.
                    UpdateCalculations();
                }
            }
        }

        private void Sonstige_AegItemBaseCountChangedEvent(object sender, AegItemBaseCountChangedEventArgs e)
        {
            // Reacts only when the sender is a Sonstige instance.
            Sonstige sonstige = sender as Sonstige;
            if (sonstige != null)
            {
                AnzahlSonstige = e.NumberOfAegItems;
            }
        }

        private void Sonstige_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            Sonstige sonstige = sender as Sonstige;
            if (sonstige != null)
            {
                // Sonstige is always mapped year by year; there is no representative-year branch,
                // and rows without a matching item keep their old values.
                for (int i = 0; i < ProjektOrLaufendeAuswirkungen.MaximaleDauer; i++)
                {
                    DoppelHaushaltsItem item =
                        sonstige.Ergebnishaushalt.Data.FirstOrDefault(
                                        doppelHaushaltsItem => doppelHaushaltsItem.Jahr == Jahre[i].Jahr);

                    if (item != null)
                    {
                        Jahre[i].SonstigeAufwaende = item.VerringerungsBetrag;
                        Jahre[i].SonstigeErtraege = item.ErhoehungsBetrag;
                    }
                }

                // Refreshes row subtotals and all totals, which also covers the Sonstige columns
                // that no id case of UpdateSummenCalculations handles.
                UpdateCalculations();
            }
        }

        /// <summary>
        /// Each Calculate helper below sums one column over the enabled rows only, returning 0 when
        /// none is enabled. Example: rows 2024 to 2026 enabled with 10, 20, 30 and 2027 disabled
        /// with 40 give 60.
        /// </summary>
        private decimal CalculateAfaUndVerlusteAusInvestitionen()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.AfaUndVerlusteAusInvestitionen;

            return number;
        }

        private decimal CalculateBetrieblicherSachaufwand()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.BetrieblicherSachaufwand;

            return number;
        }

        private decimal CalculatePersonalaufwand()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.Personalaufwand;

            return number;
        }

        private decimal CalculatePersonalbedingterBetrieblichenSachaufwand()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.PersonalbedingterBetrieblicherSachaufwand;

            return number;
        }

        private decimal CalculateSonstigeAufwaende()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.SonstigeAufwaende;

            return number;
        }

        private decimal CalculateTransferaufwand()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.Transferaufwand;

            return number;
        }

        private decimal CalculateWerkleistungen()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.Werkleistungen;

            return number;
        }

        /// <summary>
        /// Adds the rows' own SummeAufwendungen values, so the result reflects row subtotals only
        /// after they were updated, as UpdateChildCalculations does.
        /// </summary>
        private decimal CalculateSummeDerAufwendungen()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.SummeAufwendungen;

            return number;
        }

        private decimal CalculateEoVT()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.EoVT;

            return number;
        }

        private decimal CalculateErtraegeAusAnlagenVerkauf()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.ErtraegeAusAnlagenVerkauf;

            return number;
        }

        private decimal CalculateSonstigeErtraege()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.SonstigeErtraege;

            return number;
        }

        /// <summary>
        /// Adds the rows' SummeErtraege values; like the expense total it depends on up-to-date row
        /// subtotals.
        /// </summary>
        private decimal CalculateSummeDerErtraege()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.SummeErtraege;

            return number;
        }

        /// <summary>
        /// Adds the rows' Nettoergebnis values, which UpdateChildCalculations refreshes last for
        /// each row.
        /// </summary>
        private decimal CalculateNettoergebnis()
        {
            decimal number = 0;

            foreach (AegMatrix2Jahr item in Jahre)
                if (item.IsEnabled)
                    number += item.Nettoergebnis;

            return number;
        }

        /// <summary>
        /// Order matters: rows recompute their subtotals first so the totals aggregate fresh
        /// values; reversing the calls would total stale row sums.
        /// </summary>
        public void UpdateCalculations()
        {
            this.UpdateChildCalculations();
            this.UpdateSummenCalculations();
        }

        private void UpdateChildCalculations()
        {
            // Every row is updated, enabled or not; disabled rows are only left out later when
            // summing.
            foreach (AegMatrix2Jahr item in this.Jahre)
            {
                item.UpdateSummeDerAufwendungen();
                item.UpdateSummeDerErtraege();
                item.UpdateNettoergebnis();
            }
        }

        /// <summary>
        /// An empty id, the default, recomputes every total; a non-empty id limits the work to the
        /// totals that AEG feeds.
        /// </summary>
        private void UpdateSummenCalculations(string originalSourceAegId = "")
        {
            if (!String.IsNullOrEmpty(originalSourceAegId))
            {
                // Each case refreshes the column of that AEG and the grand total it feeds: expense
                // ids update SummeSummeAufwendungen, "EoVT" updates SummeSummeErtraege.
                switch (originalSourceAegId)
                {
                    case "bSA":
                        SummeBetrieblicherSachaufwand = CalculateBetrieblicherSachaufwand();
                        SummeSummeAufwendungen = CalculateSummeDerAufwendungen();
                        break;

                    case "Per":
                        // Personnel changes also move the personnel-related material cost, so both
                        // personnel columns are refreshed.
                        SummePersonalaufwand = CalculatePersonalaufwand();
                        SummePersonalbedingterBetrieblicherSachaufwand = CalculatePersonalbedingterBetrieblichenSachaufwand();
                        SummeSummeAufwendungen = CalculateSummeDerAufwendungen();
                        break;

                    case "Tfa":
                        SummeTransferaufwand = CalculateTransferaufwand();
                        SummeSummeAufwendungen = CalculateSummeDerAufwendungen();
                        break;

                    case "Wkl":
                        SummeWerkleistungen = CalculateWerkleistungen();
                        SummeSummeAufwendungen = CalculateSummeDerAufwendungen();
                        break;

                    case "EoVT":
                        SummeEoVT = CalculateEoVT();
                        SummeSummeErtraege = CalculateSummeDerErtraege();
                        break;

                    default:
                        // An unknown id returns at once, without touching even SummeNettoergebnis.
                        return;
                }

                // Reached after every known id, since each of them changes either the expense or
                // the income total.
                SummeNettoergebnis = CalculateNettoergebnis();
            }
            else
            {
                // No id: all thirteen totals are recomputed, including the Investitionen and
                // Sonstige columns that no id case covers.
                SummeAfaUndVerlusteAusInvestitionen = CalculateAfaUndVerlusteAusInvestitionen();
                SummeBetrieblicherSachaufwand = CalculateBetrieblicherSachaufwand();
                SummePersonalaufwand = CalculatePersonalaufwand();
                SummePersonalbedingterBetrieblicherSachaufwand = CalculatePersonalbedingterBetrieblichenSachaufwand();
                SummeSonstigeAufwaende = CalculateSonstigeAufwaende();
                SummeTransferaufwand = CalculateTransferaufwand();
                SummeWerkleistungen = CalculateWerkleistungen();
                SummeSummeAufwendungen = CalculateSummeDerAufwendungen();
                SummeEoVT = CalculateEoVT();
                SummeErtraegeAusAnlagenVerkauf = CalculateErtraegeAusAnlagenVerkauf();
                SummeSonstigeErtraege = CalculateSonstigeErtraege();
                SummeSummeErtraege = CalculateSummeDerErtraege();
                SummeNettoergebnis = CalculateNettoergebnis();
            }
        }

        public void ActivateAegYear(string aegId, int jahr)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            // A positive jahr marks the AEG available in the row with that label, and a label not
            // in Jahre is ignored. Zero or a negative value addresses the matrix-wide switches
            // instead, where only "Inv" and "Son" are handled.
            if (jahr > 0)
            {
                AegMatrix2Jahr item = this.Jahre.FirstOrDefault(matrixJahr => matrixJahr.Jahr == jahr);
                if (item != null)
                    item.SetAegAvailability(aegId, true);
            }
            else
            {
                switch (aegId)
                {
                    case "Inv":
                        // Setting true never prompts; only switching off asks for confirmation.
                        IsInvestitionenAvailable = true;
                        break;

                    case "Son":
                        IsSonstigeAvailable = true;
                        break;
                }
            }
        }

        public bool CheckIsAegAvailableInOtherYears(string aegId, int jahr)
        {
            // Returns true as soon as any row with a different label has the AEG available; if
            // only the row for jahr exists, or none, it returns false.
            IEnumerable<AegMatrix2Jahr> jahre = this.Jahre.Where(item => item.Jahr != jahr);

            if (jahre != null && jahre.Count() > 0)
                foreach (var item in jahre)
                    if (item.GetIsAegAvailable(aegId))
                        return true;

            return false;
        }

        /// <summary>Clears the data for year</summary>
        public void ClearJahr(AegMatrix2Jahr jahr)
        {
            // Asks once for the whole year, then lets the deletions inside jahr.Clear() run
            // without asking again.
            if (!this.ConfirmDelete()) return;

            doSuppressConfirmationCheck = true;
            jahr.Clear();
            doSuppressConfirmationCheck = false;
        }

        public bool ConfirmDelete()
        {
            // Returns the yes/no result of the dialog service resolved from the ServiceLocator on
            // each call; callers treat true as permission to delete.
            return
                ServiceLocator.Current.GetInstance<IDialogService>()
                    .ShowYesNoDialog(Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.AegMatrixConfirmDelete, "Aktion bestätigen", "_Nein",
                        "_Ja");
        }

        public void CopyJahr(AegMatrix2Jahr jahr)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            // Clearing first makes a copy replace the previous one; if nothing qualifies, the
            // buffer ends empty and a later paste does nothing.
            AegJahre.Clear();

            // An AEG is copied only if it is available in this row and its copy flag is set, and a
            // null CopyYear result is skipped. Investitionen and Sonstige are never part of a
            // copy.
            if (jahr.IsBetrieblicherSachaufwandAvailable && jahr.DoCopySachaufwand)
            {
                BetrieblicherSachaufwand bSachaufwand = ProjektOrLaufendeAuswirkungen.BetrieblicherSachaufwand;
                AegJahrBase result = bSachaufwand.CopyYear(jahr.Jahr);
                if (result != null) AegJahre.Add(result);
            }
            if (jahr.IsEoVTAvailable && jahr.DoCopyEoVT)
            {
                EoVT eoVT = ProjektOrLaufendeAuswirkungen.EoVT;
                AegJahrBase result = eoVT.CopyYear(jahr.Jahr);
                if (result != null) AegJahre.Add(result);
            }
            if (jahr.IsPersonalaufwandAvailable && jahr.DoCopyPersonalaufwand)
            {
                Personalaufwand pAufwand = ProjektOrLaufendeAuswirkungen.Personalaufwand;
                AegJahrBase result = pAufwand.CopyYear(jahr.Jahr);
                if (result != null) AegJahre.Add(result);
            }
            if (jahr.IsTransferaufwandAvailable && jahr.DoCopyTransferaufwand)
            {
                Transferaufwendungen tAufwand = ProjektOrLaufendeAuswirkungen.Transferaufwand;
                AegJahrBase result = tAufwand.CopyYear(jahr.Jahr);
                if (result != null) AegJahre.Add(result);
            }
            if (jahr.IsWerkleistungenAvailable && jahr.DoCopyWerkleistungen)
            {
                Werkleistungen wLeistungen = ProjektOrLaufendeAuswirkungen.Werkleistungen;
                AegJahrBase result = wLeistungen.CopyYear(jahr.Jahr);
                if (result != null) AegJahre.Add(result);
            }
        }
        
        public bool DeleteAegJahr(string aegId, int jahr)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            // Returns false only when the user declines; while ClearJahr has the suppress flag
            // set, no prompt is shown.
            if (!doSuppressConfirmationCheck && !this.ConfirmDelete())
                return false;

            // An id with no matching AEG clears nothing but still goes on to the selection check
            // below.
            AegBase aeg = ProjektOrLaufendeAuswirkungen.Aegs.FirstOrDefault(item => item.AegId == aegId);
            if (aeg != null)
                aeg.ClearYear(jahr);

            // The AEG stays selected while any other row still has it available; only when this
            // was its last year is it deselected in AegAuswahlListe. The current row's own flag is
            // not checked here.
            if (CheckIsAegAvailableInOtherYears(aegId, jahr))
                return true;

            ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg(aegId, false);

            return true;
        }

        public void PasteJahr(AegMatrix2Jahr jahr)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            if (AegJahre != null)
            {
                foreach (AegJahrBase sourceAegJahr in AegJahre)
                {
                    // Targets are found by AEG id and then by a year whose Number equals the row's
                    // Jahr label; a missing AEG or year is skipped without error.
                    AegBase targetAeg = ProjektOrLaufendeAuswirkungen.Aegs.FirstOrDefault(item => item.AegId == sourceAegJahr.AegId);

                    if (targetAeg != null)
                    {
                        AegJahrBase targetAegJahr = targetAeg.Jahre.FirstOrDefault(item => item.Number == jahr.Jahr);
                        if (targetAegJahr != null) sourceAegJahr.CopyTo(targetAegJahr);
                    }
                    // Availability is set even when no target was found, and the buffer is kept,
                    // so one copy can be pasted into several years.
                    jahr.SetAegAvailability(sourceAegJahr.AegId, true);
                }
            }
        }

        public void SetYearsAvailability(int dauer, YesNoUndefined repraesentativesJahr)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            // The matrix is marked available whatever dauer is, including 0.
            this.IsAegMatrix2Available = true;
            this.RepraesentativesJahr = repraesentativesJahr;
            // DoInvestitionenExist and DoSonstigeExist are computed from RepraesentativesJahr and
            // have no setters, so their change is announced here explicitly.
            RaisePropertyChanged(() => DoInvestitionenExist);
            RaisePropertyChanged(() => DoSonstigeExist);

            foreach (var jahr in this.Jahre)
            {
                // Each row receives the same mode, whether it will be enabled or not.
                jahr.RepraesentativesJahr = repraesentativesJahr;
                
            }

            // normal year comparison
            if (repraesentativesJahr != YesNoUndefined.Yes)
            {
                // Year comparison: the first dauer rows are enabled, e.g. dauer 2 with five rows
                // enables indexes 0 and 1; a dauer above Jahre.Count enables all rows, and 0
                // disables all.
                for (int i = 0; i < Jahre.Count; i++)
                    Jahre[i].IsEnabled = (i < dauer);
            }
            // representative year comparison
            else
            {
                // Representative mode: only the first row is enabled, whatever dauer is, so every
                // total comes from that row; Jahre must not be empty.
                Jahre[0].IsEnabled = true;

                for (int i = 1; i < Jahre.Count; i++)
                    Jahre[i].IsEnabled = false;
            }

            // The enabled set has changed, so row subtotals and all totals are rebuilt.
            UpdateCalculations();
        }

        public void UpdateLaufendesFinanzjahr(int neuesLaufendesFinanzjahr)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            LaufendesFinanzjahr = neuesLaufendesFinanzjahr;

            for (int i = 0; i < Jahre.Count; i++)
            {
                // Rows are relabelled consecutively from the new year, e.g. 2026 gives 2026 to
                // 2030; totals are not recalculated here.
                Jahre[i].UpdateJahr(neuesLaufendesFinanzjahr + i);
            }
        }

        /// <summary>
        /// Gets whether a specified part is enabled.
        /// </summary>
        /// <param name="jahr">Year.</param>
        /// <param name="aegUserFriendlyName">AEG User friendly name</param>
        /// <returns>True when enabled, else false.</returns>
        public bool IsPartEnabled(string jahr, string aegUserFriendlyName)
        {
            // Investitionen & Sonstige will be checked against AegMatrix
            if (jahr == "Investitionen")
                return IsInvestitionenAvailable;
            else if (jahr == "Sonstige")
                return IsSonstigeAvailable;
            else
            {
                // For any other text, Single throws when no row or more than one row has this
                // label, so jahr must be an existing year label as text, such as "2025".
                AegMatrix2Jahr year = Jahre.Single(item => item.Jahr.ToString() == jahr);
                return year.IsPartAvailable(aegUserFriendlyName);
            }
        }
    }
}
