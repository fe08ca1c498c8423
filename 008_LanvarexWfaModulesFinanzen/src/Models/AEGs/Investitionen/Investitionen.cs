/*
 * Collects Investition entries into three summed tables: results (Ergebnishaushalt), financing
 * (Finanzierungshaushalt) and assets (Vermoegenshaushalt). Investition objects added to or removed
 * from Children are mirrored into GetaetigteInvestitionen, and the class subscribes to their
 * PropertyChanged event. A change named "EH", "FH" or "VH" re-sums the matching table over all
 * entries. SetJahrAvailability pushes a new duration and representative-year choice to every
 * entry, enables or disables the year rows, and then recalculates everything.
 * UpdateLaufendesFinanzjahr moves every entry to the new year and shifts the three tables by the
 * difference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Properties;

using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models;


namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;

    using Lanvarex.Wfa.DataStructures.CustomAttributes;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Finanzen.Events;
    using Lanvarex.Wfa.Modules.Finanzen.Properties;
    using Lanvarex.Wfa.Modules.Finanzen.Util;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    [DefaultAddableElement(typeof(Investition), DisplayName = "Investition")]
    public class Investitionen : AegBase
    {
        /// <summary>
        /// Added to Children and to Haushalte; each cell holds the sum of the same cell across all
        /// entries' result tables.
        /// </summary>
        public DoppelHaushalt Ergebnishaushalt; 
        public DoppelHaushalt Finanzierungshaushalt;
        /// <summary>
        /// Holds all three tables so the year-enabling loops can treat them alike;
        /// Vermoegenshaushalt is reached only through this list and its own field, not through
        /// Children.
        /// </summary>
        private ObservableCollection<DoppelHaushalt> Haushalte;
        public DoppelHaushalt Vermoegenshaushalt;
        public override string CheckConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "");

            // Outside a project with a representative year, the base check is skipped and an empty
            // message is returned.
            if (!IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
            {
                return "";
            }

            return base.CheckConsistency();
        }

        /// <summary>
        /// Looks only at entries of the given Koerperschaft and stops at the first one that fails
        /// its own check; with no matching entries the result is true.
        /// </summary>
        public override bool CheckFHHasDefaultValues(string koerperschaft)
        {
            foreach (var item in GetaetigteInvestitionen)
            {
                if (item.Koerperschaft != koerperschaft)
                    continue;

                if (!item.CheckFHHasDefaultValues())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Produces no grouped result tables for investments.
        /// </summary>
        public override List<DataTable> GetGroupedResults()
        {
            return new List<DataTable>();
        }

        /// <summary>
        /// Each of the four FH sums adds the matching per-entry value for the year and
        /// Koerperschaft; with no entries the result is zero.
        /// </summary>
        protected internal override decimal GetSummeNegativeAuszahlungen(int jahr, String koerperschaft)
        {
            var sum = decimal.Zero;
            foreach (var item in GetaetigteInvestitionen)
            {
                sum += item.GetNegativeAuszahlungenFH(jahr, koerperschaft);
            }
            return sum;
        }

        protected internal override decimal GetSummeNegativeEinzahlungen(int jahr, String koerperschaft)
        {
            var sum = decimal.Zero;
            foreach (var item in GetaetigteInvestitionen)
            {
                sum += item.GetNegativeEinzahlungenFH(jahr, koerperschaft);
            }
            return sum;
        }

        protected internal override decimal GetSummePositiveAuszahlungen(int jahr, String koerperschaft)
        {
            var sum = decimal.Zero;
            foreach (var item in GetaetigteInvestitionen)
            {
                sum += item.GetPositiveAuszahlungenFH(jahr, koerperschaft);
            }
            return sum;
        }

        protected internal override decimal GetSummePositiveEinzahlungen(int jahr, String koerperschaft)
        {
            var sum = decimal.Zero;
            foreach (var item in GetaetigteInvestitionen)
            {
                sum += item.GetPositiveEinzahlungenFH(jahr, koerperschaft);
            }
            return sum;
        }

        protected override void HandleChildrenCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The base handler runs first, then the Investition entries among the new and old
            // items update the mirror list.
            base.HandleChildrenCollectionChanged(sender, e);
            Investition investition;
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (var item in e.NewItems)
                {
                    investition = item as Investition;
                    if (investition != null)
                    {
                        // An entry already in the list is not added again and raises no count
                        // event, but the PropertyChanged subscription below still runs for it.
                        if (!GetaetigteInvestitionen.Contains(investition))
                        {
                            GetaetigteInvestitionen.Add(investition);

                            // The count event carries the list size after the add.
                            OnAegItemBaseAdded(new AegItemBaseCountChangedEventArgs(GetaetigteInvestitionen.Count));
                        }

                        investition.PropertyChanged += GetaetigteInvestitionen_PropertyChanged;
                    }
                }
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (var item in e.OldItems)
                {
                    investition = item as Investition;
                    if (investition != null)
                    {
                        // Removal raises the same count event through OnAegItemBaseAdded, carrying
                        // the size after the removal.
                        if (GetaetigteInvestitionen.Contains(investition))
                        {
                            GetaetigteInvestitionen.Remove(investition);
                            OnAegItemBaseAdded(new AegItemBaseCountChangedEventArgs(GetaetigteInvestitionen.Count));
                        }

                        // After unsubscribing, the totals are recalculated once for each removed
                        // entry so its amounts leave all three tables.
                        investition.PropertyChanged -= GetaetigteInvestitionen_PropertyChanged;
                        UpdateCalculations();
                    }
                }
            }
        }

        public delegate void AegItemBaseCountChangedEventHandler(object sender, AegItemBaseCountChangedEventArgs e);

        public event AegItemBaseCountChangedEventHandler AegItemBaseCountChangedEvent;

        /// <summary>
        /// Mirrors the Investition objects among Children; HandleChildrenCollectionChanged keeps it
        /// in step, so it should change only through Children.
        /// </summary>
        public ObservableCollection<Investition> GetaetigteInvestitionen { get; set; }

        public override string Name
        {
            get
            {
                return Resources.Investitionen;
            }
        }

        /// <summary>
        /// Sets up its state directly, without passing the arguments to a base constructor.
        /// </summary>
        public Investitionen(int laufendesFinanzjahr, int dauer, bool isInProject)
        {
            AegId = "Inv";
            GetaetigteInvestitionen = new ObservableCollection<Investition>();

            // Dauer must be set before the tables are built, because CreateHaushaltsDataTable
            // passes it to each DoppelHaushalt.
            Dauer = dauer;

            Haushalte = new ObservableCollection<DoppelHaushalt>();

            IsInProject = isInProject;

            // Needed before the tables below, whose first column is named after this year.
            LaufendesFinanzjahr = laufendesFinanzjahr;

            ID = "Investitionen";

            UserFriendlyName = "Investitionen";

            Children.Add(new TextQuestionTextTop
            {
                ID = "Erlaeuterung",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Resources.ErlaeuterungAEGsInvestitionen,
                Rows = 8
            });

            // Each table gets its own pair of labels for the increase and decrease rows.
            Ergebnishaushalt = CreateHaushaltsDataTable(Resources.AuswirkungenImErgebnishaushalt, LaufendesFinanzjahr, IsInProject, Resources.ErtraegeAusOpV, Resources.betrSachaufwand);
            Children.Add(Ergebnishaushalt);
            Haushalte.Add(Ergebnishaushalt);

            Finanzierungshaushalt = CreateHaushaltsDataTable(Resources.AuswirkungenImFinanzierungshaushalt, LaufendesFinanzjahr, IsInProject, Resources.Einzahlungen, Resources.Auszahlungen);
            Children.Add(Finanzierungshaushalt);
            Haushalte.Add(Finanzierungshaushalt);

            Vermoegenshaushalt = CreateHaushaltsDataTable(Resources.VeraenderungImVermoegenshaushalt, this.laufendesFinanzjahr, IsInProject, Resources.AnschaffungsOderBuchwert, Resources.Afa);
            Haushalte.Add(Vermoegenshaushalt);

            // The section starts disabled; UserMayAddChildIParentElements lets users add
            // Investition children, the type named in the DefaultAddableElement attribute.
            IsEnabled = false;

            UserMayAddChildIParentElements = true;
        }

        protected virtual void OnAegItemBaseAdded(AegItemBaseCountChangedEventArgs e)
        {
            // Copying the handler to a local first means a listener removed between the null check
            // and the call cannot cause a null invocation.
            var handler = AegItemBaseCountChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void GetaetigteInvestitionen_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these three names trigger work, and each recomputes only its matching table;
            // other property names are ignored.
            switch (e.PropertyName)
            {
                case "EH":
                    UpdateErgebnishaushalt();
                    break;
                case "FH":
                    UpdateFinanzierungshaushalt();
                    break;
                case "VH":
                    UpdateVermoegenshaushalt();
                    break;
            }
        }
        public void Clear()
        {
            // Loop ends only because removing an item from Children triggers
            // HandleChildrenCollectionChanged, which removes it from GetaetigteInvestitionen;
            // entries are taken from the end.
            while (GetaetigteInvestitionen.Count > 0)
            {
                var indexOfLastElement = GetaetigteInvestitionen.Count;
                var item = GetaetigteInvestitionen[indexOfLastElement - 1];
                Children.Remove(item);
            }

            UpdateCalculations();
        }

        public DoppelHaushalt CreateHaushaltsDataTable(string name, int laufendesFinanzjahr, bool isInProject, string bezeichnungErhoehung, string bezeichnungVerringerung)
        {
            var table = new DoppelHaushalt(name, Dauer);
            // One column for the current year plus 30 more inside a project or 35 outside; for
            // example, 2024 in a project gives columns "2024" to "2054", 31 in all.
            int numberOfColums = isInProject ? 30 : 35;

            var column = new DataColumn(laufendesFinanzjahr.ToString(), typeof(decimal));
            table.Columns.Add(column);

            for (int i = 1; i <= numberOfColums; i++)
            {
                column = new DataColumn((laufendesFinanzjahr + i).ToString(), typeof(decimal));
                table.Columns.Add(column);
            }

            // Two rows are created with every cell set to zero before InitializeData receives the
            // increase and decrease labels.
            var row = table.NewRow();

            for (int i = 0; i < table.Columns.Count; i++)
            {
                row[i] = default(decimal);
            }

            table.Rows.Add(row);

            row = table.NewRow();

            for (int i = 0; i < table.Columns.Count; i++)
            {
                row[i] = default(decimal);
            }

            table.Rows.Add(row);

            table.InitializeData(bezeichnungErhoehung, bezeichnungVerringerung, true);

            return table;
        }

        public decimal GetSummeAnschaffungskosten(string koerperschaft)
        {
            decimal sum = 0;
            // Only entries whose Koerperschaft matches are summed, here and in the other
            // Koerperschaft overloads below; with no matches the sum is zero.
            foreach (var item in GetaetigteInvestitionen.Where(item => item.Koerperschaft == koerperschaft))
            {
                sum += item.Anschaffungskosten;
            }

            return sum;
        }

        public decimal GetSummeAnschaffungskosten()
        {
            decimal sum = 0;
            foreach (var item in GetaetigteInvestitionen)
            {
                sum += item.Anschaffungskosten;
            }

            return sum;
        }

        public decimal GetSummeAufwendungen(int jahr, string koerperschaft)
        {
            decimal sum = 0;
            foreach (var item in GetaetigteInvestitionen.Where(item => item.Koerperschaft == koerperschaft))
            {
                // Reads each entry's depreciation for the given year through AfaPerYear's indexer.
                sum += item.AfaPerYear[jahr];
            }

            return sum;
        }

        public decimal GetSummeBuchwert(int jahr)
        {
            decimal sum = 0;
            // Filters only by the year of the sale date, not by Koerperschaft.
            foreach (var item in GetaetigteInvestitionen.Where(item => item.Verkaufsdatum.Year == jahr))
            {
                sum += item.Buchwert;
            }

            return sum;
        }

        public decimal GetSummeErtraege(int jahr, string koerperschaft)
        {
            decimal sum = 0;
            // Only positive disposal results count; for example, sales in the year with results of
            // 100, -40 and 30 give 130.
            foreach (var item in GetaetigteInvestitionen.Where(item => item.Koerperschaft == koerperschaft && item.Verkaufsdatum.Year == jahr))
            {
                if (item.Abgangsergebnis > 0)
                {
                    sum += item.Abgangsergebnis;
                }
            }

            return sum;
        }

        public decimal GetSummeVerkaufspreise(string koerperschaft)
        {
            decimal sum = 0;
            foreach (var item in GetaetigteInvestitionen.Where(item => item.Koerperschaft == koerperschaft))
            {
                sum += item.Verkaufspreis;
            }

            return sum;
        }

        public decimal GetTotalDepreciation(string koerperschaft)
        {
            decimal sum = 0;
            foreach (var item in GetaetigteInvestitionen.Where(item => item.Koerperschaft == koerperschaft))
            {
                sum += item.GetTotalDepreciation();
            }

            return sum;
        }

        /// <summary>
        /// Same positive-only rule as GetSummeErtraege, but over all years.
        /// </summary>
        public decimal GetTotalProfits(string koerperschaft)
        {
            decimal sum = 0;
            foreach (var item in GetaetigteInvestitionen.Where(item => item.Koerperschaft == koerperschaft))
            {
                if (item.Abgangsergebnis > 0)
                {
                    sum += item.Abgangsergebnis;
                }
            }

            return sum;
        }

        private void UpdateErgebnishaushalt()
        {
            decimal sumErhoehung = 0;
            decimal sumVerringerung = 0;
            // Covers indices from 0 up to the smaller of Dauer and the table length; for example,
            // Dauer 3 recomputes indices 0 to 2 and leaves the rest as they were. Each entry's
            // table needs at least that many rows.
            for (int i = 0; i < Math.Min(Dauer, Ergebnishaushalt.Data.Count); i++)
            {
                // Totals restart for every index, so each cell is rebuilt from the entries rather
                // than adjusted.
                sumErhoehung = 0;
                sumVerringerung = 0;

                foreach (var item in GetaetigteInvestitionen)
                {
                    sumErhoehung += item.Ergebnishaushalt.Data[i].ErhoehungsBetrag;
                    sumVerringerung += item.Ergebnishaushalt.Data[i].VerringerungsBetrag;
                }
                Ergebnishaushalt.Data[i].ErhoehungsBetrag = sumErhoehung;
                Ergebnishaushalt.Data[i].VerringerungsBetrag = sumVerringerung;
            }

            // Only the results table raises CalculationResultChanged; the financing and asset
            // updates do not.
            OnCalculationResultChanged(new CalculationResultChangedEventArgs(decimal.Zero, this));
        }

        private void UpdateFinanzierungshaushalt()
        {
            decimal sumErhoehung = 0;
            decimal sumVerringerung = 0;
            for (int i = 0; i < Math.Min(Dauer, Finanzierungshaushalt.Data.Count); i++)
            {
                sumErhoehung = 0;
                sumVerringerung = 0;

                foreach (var item in GetaetigteInvestitionen)
                {
                    sumErhoehung += item.Finanzierungshaushalt.Data[i].ErhoehungsBetrag;
                    sumVerringerung += item.Finanzierungshaushalt.Data[i].VerringerungsBetrag;
                }
                Finanzierungshaushalt.Data[i].ErhoehungsBetrag = sumErhoehung;
                Finanzierungshaushalt.Data[i].VerringerungsBetrag = sumVerringerung;
            }
        }

        protected string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
                System.Reflection.MethodBase.GetCurrentMethod().Name,
                "");

            // All three tables shift by the same year difference; the method always returns an
            // empty message.
            Ergebnishaushalt.UpdateLaufendesFinanzjahr(difference);
            Vermoegenshaushalt.UpdateLaufendesFinanzjahr(difference);
            Finanzierungshaushalt.UpdateLaufendesFinanzjahr(difference);
            return "";
        }

        protected internal void UpdateHaushaltsJahre(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
                   System.Reflection.MethodBase.GetCurrentMethod().Name,
                   "");

            foreach (var haushalt in Haushalte)
            {
                foreach (var item in haushalt.Data)
                {
                    // A row is enabled while its year is before the current year plus the
                    // duration; for example, 2024 with duration 3 enables 2024 to 2026 and
                    // disables 2027 and later.
                    if (this.LaufendesFinanzjahr + dauer > item.Jahr)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }
            }
        }

        private void UpdateVermoegenshaushalt()
        {
            decimal sumErhoehung = 0;
            decimal sumVerringerung = 0;
            for (int i = 0; i < Math.Min(Dauer, Vermoegenshaushalt.Data.Count); i++)
            {
                sumErhoehung = 0;
                sumVerringerung = 0;

                foreach (var item in GetaetigteInvestitionen)
                {
                    sumErhoehung += item.Vermoegenshaushalt.Data[i].ErhoehungsBetrag;
                    sumVerringerung += item.Vermoegenshaushalt.Data[i].VerringerungsBetrag;
                }

                Vermoegenshaushalt.Data[i].ErhoehungsBetrag = sumErhoehung;
                Vermoegenshaushalt.Data[i].VerringerungsBetrag = sumVerringerung;
            }
        }
        protected internal override void SetJahrAvailability(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
            System.Reflection.MethodBase.GetCurrentMethod().Name,
            "");

            // Stored first so the updates that follow see the new duration and representative-year
            // choice.
            this.Dauer = dauer;
            this.RepraesentativesJahr = isRepresentativeYear;

            foreach (var item in GetaetigteInvestitionen)
            {
                // Entries receive the new settings before any sums are built.
                item.UpdateAegItem(dauer, isRepresentativeYear);
            }

            foreach (var haushalt in Haushalte)
            {
                foreach (var item in haushalt.Data)
                {
                    if (this.LaufendesFinanzjahr + dauer > item.Jahr)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }
            }

            UpdateHaushaltsJahre(dauer, isRepresentativeYear);

            // With a representative year, the financing table is disabled; in every other case it
            // is enabled.
            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                Finanzierungshaushalt.IsEnabled = false;
            }
            else
            {
                Finanzierungshaushalt.IsEnabled = true;
            }

            // Entries recalculate before the aggregate UpdateCalculations so the totals read their
            // fresh values.
            foreach (var item in GetaetigteInvestitionen)
            {
                item.UpdateCalculations();
            }

            UpdateCalculations();
        }

        protected internal override void UpdateCalculations()
        {
            // Rebuilds the three tables in turn; only the first raises the result-changed event.
            UpdateErgebnishaushalt();
            UpdateFinanzierungshaushalt();
            UpdateVermoegenshaushalt();
        }

        public string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
                   System.Reflection.MethodBase.GetCurrentMethod().Name,
                   "");

            var message = "";
            var itemMessage = "";
            // The difference is taken before the property is overwritten; for example, moving from
            // 2024 to 2026 gives 2.
            var deltaFinanzjahr = newYear - LaufendesFinanzjahr;

            LaufendesFinanzjahr = newYear;
            for (var i = 0; i < GetaetigteInvestitionen.Count; i++)
            {
                var item = GetaetigteInvestitionen[i];
                // Entries receive the absolute new year, while the tables below receive only the
                // difference.
                itemMessage = item.UpdateLaufendesFinanzjahr(newYear);
                if (!String.IsNullOrEmpty(itemMessage))
                {
                    // Non-empty entry messages are joined with line breaks.
                    message += itemMessage + Environment.NewLine;
                }
            }

            UpdateHaushalte(deltaFinanzjahr);

            // The year-change message is always appended, even when no entry reported anything.
            message += Resources.AegInvestitionenFinanzjahrChangedMessage + Environment.NewLine;
            return message;
        }
    }
}
