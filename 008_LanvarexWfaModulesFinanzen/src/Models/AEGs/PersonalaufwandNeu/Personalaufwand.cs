/*
 * Sums personnel and Pbbsa costs over a span of years and turns the items of three kinds
 * (Fallzahl, VBÄ and Mitarbeiter) into DataTables. GetGroupedResults is the entry point. It can
 * first expand a representative year into copies for every year, then reorders the items with a
 * GetOrderedAegList* helper so that equal keys sit next to each other. It then creates each table
 * with a GetInitialized* method and fills it with a Populate* or Add* method, whose fixed column
 * indexes depend on the layout that initializer produced. UpdateCalculations rolls the per-year
 * sums up into two properties and into the two CurrencySumElement children that the constructor
 * adds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu
{
    /// <summary>
    /// Holds one Jahr child per year of the duration plus two CurrencySumElement children. Jahre
    /// and Children reference the same year objects, and Jahre[0] is numbered with the current
    /// financial year passed to the constructor.
    /// </summary>
    public class Personalaufwand : AegBase<Jahr>
    {
        /// <summary>
        /// These strings are used as table names. GetInitializedDataTable and
        /// GetInitializedDataTableNeu switch on these exact values to choose kind-specific columns,
        /// so a table created under any other name gets only the shared key columns.
        /// </summary>
        internal const string PA_FALLZAHL = "PersonalaufwandFallzahl";
        internal const string PA_MITARBEITER = "PersonalaufwandMitarbeiter";
        internal const string PA_VBAE = "PersonalaufwandVbae";
        /// <summary>
        /// Names the yearly totals table built in GetGroupedResults.
        /// </summary>
        internal const string PA_GESAMTSUMME = "Gesamtsumme Personalaufwand";
        internal const string PA_VBAE_GESAMT = "VBÄ gesamt";
        /// <summary>
        /// Serves as the name of the ABS sum table and as the row label that AddABSToDataTable
        /// writes into column 0.
        /// </summary>
        internal const string PA_ABS = "Arbeitsplatzbezogener betrieblicher Sachaufwand";
        /// <summary>
        /// Backing fields for the two sum properties. The setters also recompute SummeErgebnisEH
        /// from both values, so assigning these fields directly would leave that total stale.
        /// </summary>
        private decimal summePbbsaAufwendungenEH;
        private decimal summePersonalaufwendungenEH;


        /// <summary>
        /// Returns up to six tables in a fixed order: Fallzahl, VBÄ, Mitarbeiter, the totals table,
        /// the ABS sums and the ABS percentage table. Each of the first three is added only when
        /// items of its kind exist, and the last three only when any item exists.
        /// </summary>
        public override List<DataTable> GetGroupedResults()
        {
            // Is 1 in the projection case (in a project with a representative year) and Dauer
            // otherwise. Only the branch below reads it, and that branch runs outside a project,
            // so there it always equals Dauer.
            int dauerTemp = IsInProject && RepraesentativesJahr == YesNoUndefined.Yes ? 1 : Dauer;

            List<DataTable> ret = new List<DataTable>();
            DataTable dataTable = null;

            // Stays empty unless a representative year is expanded below. It is passed as
            // deviatingListOfYears to every item collector in this method.
            List<AegJahrBase> listOfYears = new List<AegJahrBase>();

            // A disabled model yields an empty list, never null.
            if (!IsEnabled)
            {
                return ret;
            }

            // Outside a project, a representative first year stands for every year. Jahre[0] is
            // kept and then deep-copied once per further year. Example: Dauer 3 and current
            // financial year 2024 give Jahre[0] plus copies numbered 2025 and 2026.
            if ( !IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
            {
                listOfYears.Add(Jahre[0]);
                for (int index = 1; index < dauerTemp; index++)
                {
                    // The copies go only into listOfYears. They are never added to Jahre or
                    // Children, so they exist just for this call.
                    var yearTmp = (Jahr) Jahre[0].DeepCopy();
                    // Each copy is numbered laufendesFinanzjahr plus its index and is enabled.
                    yearTmp.Number = laufendesFinanzjahr + index;
                    yearTmp.IsEnabled = true;
                    // Each item in a copy has its Jahr shifted by the same offset as the year. An
                    // item that started at the first year's number therefore ends up matching
                    // yearTmp.Number. The two item kinds with an average-cost step recalculate it
                    // before the general UpdateCalculations, so the update sees the new average.
                    yearTmp.AegItems.ToList().ForEach(item =>
                        {
                            item.Jahr += index;
                            if (item is PersonalaufwandFallzahl)
                            {
                                (item as PersonalaufwandFallzahl).CalculateDurchschnittlichenPersonalaufwand();
                            }
                            else if (item is PersonalaufwandVbae)
                            {
                                (item as PersonalaufwandVbae).CalculateDurchschnittlichenPersonalaufwand();
                            }

                            item.UpdateCalculations();
                        }
                    );
                    listOfYears.Add(yearTmp);
                }
            }

            // Each ordered list keeps equal key values adjacent. The Populate*Neu methods depend
            // on that adjacency, and they remove items from the list they receive, so each list is
            // emptied by its populate call.
            var gepArtFallzahl = this.GetOrderedAegListFallzahl(listOfYears, false);
            if (gepArtFallzahl.Count > 0)
            {
                dataTable = this.GetInitializedDataTableNeu(PA_FALLZAHL);
                this.PopulateFallzahlDataTableNeu(dataTable, gepArtFallzahl);

                ret.Add(dataTable);
            }
            var gepArtVbae = this.GetOrderedAegListVbae(listOfYears, false);
            if (gepArtVbae.Count > 0)
            {
                dataTable = this.GetInitializedDataTableNeu(PA_VBAE);
                this.PopulateVbaeDataTableNeu(dataTable, gepArtVbae);

                ret.Add(dataTable);
            }
            var gepArtMitarbeiter = this.GetOrderedAegListMitarbeiter(listOfYears, false);
            if (gepArtMitarbeiter.Count > 0)
            {
                dataTable = this.GetInitializedDataTableNeu(PA_MITARBEITER);
                this.PopulateMitarbeiterDataTableNeu(dataTable, gepArtMitarbeiter);

                ret.Add(dataTable);
            }

            // Unlike the three typed calls above, this call passes null as the type filter, and
            // its result feeds all three summary tables below.
            var gepArtAll = this.GetAllAegItems(listOfYears, null);
            if (gepArtAll.Count > 0)
            {
                // The totals table gets one row per Oe_Id value, with a thousand-euro column and a
                // VBÄ column per year. A GESAMTSUMME row is added when there are at least two
                // rows.
                dataTable = this.GetInitializedSumDataTablePersonalaufwandNeu(PA_GESAMTSUMME);
                // The ID selects the per-item CurrencySumElement holding the cost. Each item must
                // have exactly one child with this ID, or Single throws.
                this.AddSumToDataTablePersonalaufwand(dataTable, gepArtAll, "PersonalaufwendungenImErgebnishaushalt");
                ret.Add(dataTable);

                // Uses the same rows as the totals table, but sums the PbbsaImErgebnishaushalt
                // amounts in euros with one column per year.
                dataTable = this.GetInitializedSumDataTableABSNeu(PA_ABS);
                this.AddABSToDataTableNeu(dataTable, gepArtAll, "PbbsaImErgebnishaushalt");
                ret.Add(dataTable);

                // The table is named PA_VBAE plus the ABS suffix. Because the name is not
                // PA_MITARBEITER, it gets the Verwendungsgruppe column, which
                // PopulateABSDataTableNeu relies on when it writes year values from index 3.
                dataTable = this.GetInitializedDataTableABSNeu(PA_VBAE);
                dataTable.TableName += "ABS";
                // This list keeps only clusters with some Prozentsatz other than 35.
                // PopulateABSDataTableNeu then trims it further, year by year.
                List<AegItemBase> gepArtAllOrderedForABS = this.GetOrderedAegListNeu(listOfYears, true);
                this.PopulateABSDataTableNeu(dataTable, gepArtAllOrderedForABS);
                ret.Add(dataTable);
            }

            return ret;
        }

        /// <summary>
        /// Builds the flat layout used by the non-Neu Populate methods: key columns, kind-specific
        /// value columns, then one decimal column per year, or a single Gesamtberechnung column in
        /// the projection case. The Fallzahl layout has six leading columns, so its year columns
        /// start at index 6. The VBÄ and Mitarbeiter layouts each have four leading columns, so
        /// theirs start at index 4.
        /// </summary>
        protected override DataTable GetInitializedDataTable(string name)
        {
            bool isProjektionszeitraum = IsInProject && RepraesentativesJahr == YesNoUndefined.Yes;
            int dauerTemp = isProjektionszeitraum ? 1 : Dauer;

            var dataTable = new DataTable(name);

            var column = new DataColumn("MaßnahmeLeistung", typeof(String));
            dataTable.Columns.Add(column);

            if (name == PA_FALLZAHL)
            {
                column = new DataColumn("Tätigkeitsschritt", typeof(string));
                dataTable.Columns.Add(column);
            }

            column = new DataColumn("Körperschaft", typeof(string));
            dataTable.Columns.Add(column);

            if (name != PA_MITARBEITER)
            {
                column = new DataColumn("Verwendungsgruppe", typeof(string));
                dataTable.Columns.Add(column);
            }

            switch (name)
            {
                case PA_FALLZAHL:
                    column = new DataColumn("Fallzahl", typeof(long));
                    dataTable.Columns.Add(column);
                    column = new DataColumn("Zeit", typeof(string));
                    dataTable.Columns.Add(column);
                    break;
                case PA_MITARBEITER:
                    column = new DataColumn("Anzahl", typeof(long));
                    dataTable.Columns.Add(column);
                    column = new DataColumn("Aufwand", typeof(decimal));
                    dataTable.Columns.Add(column);
                    break;
                case PA_VBAE:
                    column = new DataColumn("VBÄ", typeof(decimal));
                    dataTable.Columns.Add(column);
                    break;
            }

            for (int index = 0; index < dauerTemp; index++)
            {
                // Year headers are read from Jahre, which the constructor fills with Dauer
                // entries. Example: Dauer 2 from 2024 gives headers 2024 and 2025.
                column = new DataColumn(isProjektionszeitraum ? "Gesamtberechnung" : Jahre[index].Number.ToString(), typeof(decimal));
                dataTable.Columns.Add(column);
            }
            return dataTable;
        }

        public override string Name
        {
            get { return Properties.Resources.Personalaufwand; }
        }

        /// <summary>
        /// Rolls the year sums up into the two properties and mirrors them into the two
        /// CurrencySumElement children. First throws if either child is missing, so this method
        /// needs the children the constructor adds.
        /// </summary>
        protected internal override void UpdateCalculations()
        {
            decimal pbbsa = 0;
            decimal personalaufwand = 0;
            // With a representative year only Jahre[0] is read. In a project its sums are taken as
            // they are; otherwise they are multiplied by Dauer. Example: 12,000 personnel cost and
            // Dauer 3 give 36,000.
            if (RepraesentativesJahr == YesNoUndefined.Yes)
            {
                var jahr = Jahre[0] as Jahr;
                if (IsInProject)
                {
                    personalaufwand = jahr.SummePersonalaufwendungenEH;
                    pbbsa = jahr.SummePbbsaAufwendungenEH;
                }
                else
                {
                    personalaufwand = jahr.SummePersonalaufwendungenEH * Dauer;
                    pbbsa = jahr.SummePbbsaAufwendungenEH * Dauer;
                }
            }
            else
            {
                // Years are summed in order, and the loop stops at the first disabled year.
                // Enabled years after a disabled one are therefore not counted. Example: enabled,
                // disabled, enabled sums only the first year.
                foreach (Jahr year in Jahre)
                {
                    if (!year.IsEnabled)
                    {
                        break;
                    }

                    personalaufwand += year.SummePersonalaufwendungenEH;
                    pbbsa += year.SummePbbsaAufwendungenEH;
                }
            }

            // Personnel is assigned first, so its setter computes SummeErgebnisEH with the old
            // Pbbsa value. The Pbbsa setter then corrects the total if Pbbsa changed. If neither
            // value changed, neither setter runs and SummeErgebnisEH stays as it was.
            SummePersonalaufwendungenEH = personalaufwand;
            SummePbbsaAufwendungenEH = pbbsa;
            ((CurrencySumElement) Children.First(item => item.ID == "SummePersonalaufwendungenImErgebnishaushalt")).Sum =
                personalaufwand;
            ((CurrencySumElement) Children.First(item => item.ID == "SummePbbsaImErgebnishaushalt")).Sum = pbbsa;
        }

        /// <summary>
        /// The setter does nothing when the value is unchanged. On a change it raises the
        /// notification only when ReadyToRaiseModelPropertyChangedEvent is set, but it recomputes
        /// SummeErgebnisEH either way.
        /// </summary>
        public decimal SummePbbsaAufwendungenEH
        {
            get { return summePbbsaAufwendungenEH; }
            set
            {
                if (summePbbsaAufwendungenEH != value)
                {
                    summePbbsaAufwendungenEH = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SummePbbsaAufwendungenEH);
                    }

                    // Adds the other sum's current value. Example: Pbbsa 500 with personnel 2,000
                    // gives 2,500.
                    SummeErgebnisEH = SummePersonalaufwendungenEH + value;
                }
            }
        }

        /// <summary>
        /// Follows the same change check and notification rule as SummePbbsaAufwendungenEH, with
        /// the roles of the two sums swapped.
        /// </summary>
        public decimal SummePersonalaufwendungenEH
        {
            get { return summePersonalaufwendungenEH; }
            set
            {
                if (summePersonalaufwendungenEH != value)
                {
                    summePersonalaufwendungenEH = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SummePersonalaufwendungenEH);
                    }

                    SummeErgebnisEH = SummePbbsaAufwendungenEH + value;
                }
            }
        }

        /// <summary>
        /// Creates one year per unit of dauer, numbered upward from laufendesFinanzjahr, so dauer 3
        /// from 2024 gives 2024, 2025 and 2026. A dauer of zero or less creates no years. The two
        /// sum children are added after all years, so the years come first in Children.
        /// </summary>
        public Personalaufwand(int laufendesFinanzjahr, int dauer, bool isInProject, string aegId)
        {
            AegId = aegId;
            Dauer = dauer;
            IsInProject = isInProject;
            Jahre = new ObservableCollection<AegJahrBase>();
            LaufendesFinanzjahr = laufendesFinanzjahr;
            for (int i = 0; i < dauer; i++)
            {
                // AegId is assigned before the loop so every year receives it. This model is
                // passed as the owner, and its handler is attached to each year's
                // CalculationResultChangedEvent.
                var jahr = CreateInstance(laufendesFinanzjahr + i , AegId, IsInProject, this);
                jahr.CalculationResultChangedEvent += this.HandleAegJahrBaseCalculationResultChangedEvent;
                Jahre.Add(jahr);
                Children.Add(jahr);
            }

            ID = "Personalaufwand";
            this.UserFriendlyName = "Personalaufwand";
            // Both sum children start from the backing fields, which are zero in a new instance.
            // UpdateCalculations later finds them by these IDs, so the IDs must stay in step.
            Children.Add(new CurrencySumElement
            {
                ID = "SummePersonalaufwendungenImErgebnishaushalt",
                Sum = SummePersonalaufwendungenEH,
                Text = Properties.Resources.AufwendungenImErgebnishaushalt
            });

            Children.Add(new CurrencySumElement
            {
                ID = "SummePbbsaImErgebnishaushalt",
                Sum = SummePbbsaAufwendungenEH,
                Text = Properties.Resources.PBBSA
            });

            // A new model starts disabled, so GetGroupedResults returns no tables until IsEnabled
            // is set.
            this.IsEnabled = false;
        }

        /// <summary>
        /// Adds one row per Oe_Id question value, with PA_ABS in column 0 and the Oe_Id in column
        /// 1. Year columns start at indexOfFirstSumColumn and cover one column in the projection
        /// case or Dauer columns otherwise. Each cell sums the parsed value of the
        /// CurrencySumElement with ID ergebnishaushaltID over the group's items of that column's
        /// year.
        /// </summary>
        protected virtual void AddABSToDataTable(DataTable table, List<AegItemBase> orderedList, string ergebnishaushaltID, int indexOfFirstSumColumn )
        {
            int jahreTemp = IsInProject && RepraesentativesJahr == YesNoUndefined.Yes ? 1 : Dauer;

            DataRow row;

            var itemGroupedByOeId = orderedList.GroupBy(aegItem =>
                    // Key
                    aegItem.Questions.Single(q => q.ID == "Oe_Id").Value);

            if (itemGroupedByOeId.Count() > 0)
            {
                foreach (var oeIdGroup in itemGroupedByOeId)
                {
                    row = table.NewRow();
                    row[0] = PA_ABS;
                    row[1] = oeIdGroup.Key;
                    // Maps each column to a year. Example: indexOfFirstSumColumn 2 and current
                    // year 2024 map column 2 to 2024 and column 3 to 2025. A year with no items
                    // gets 0. Single throws unless each item has exactly one matching child.
                    for (int index = indexOfFirstSumColumn; index < indexOfFirstSumColumn + jahreTemp; index++)
                    {
                        row[index] = oeIdGroup.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + index - indexOfFirstSumColumn).Sum(aegItem => Decimal.Parse(((CurrencySumElement)aegItem.Children.OfType<CurrencySumElement>().Single(c => c.ID == ergebnishaushaltID)).Value));
                    }
                    table.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Writes a VBÄ GESAMT row whose year columns, from index 2, sum every item's Vbae child
        /// parsed as decimal. It then adds one row per Oe_Id value, labelled "Davon" plus the value
        /// in column 1, but only when at least two Oe_Id values exist.
        /// </summary>
        protected virtual void AddTotalVbaeToDataTable(DataTable table, List<AegItemBase> orderedList)
        {
            int jahreTemp = IsInProject && RepraesentativesJahr == YesNoUndefined.Yes ? 1 : Dauer;

            DataRow row = table.NewRow();
            row[0] = "VBÄ GESAMT";
            for (int index = 2; index < 2 + jahreTemp; index++)
            {
                row[index] = orderedList.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + index - 2).Sum(aegItem => decimal.Parse(aegItem.Children.Single(c => c.ID == "Vbae").Value));
            }
            table.Rows.Add(row);

            var massnahmeLeistungGrouped = orderedList.GroupBy(aegItem =>
                   // Key
                   aegItem.Questions.Single(q => q.ID == "Oe_Id").Value);

            if (massnahmeLeistungGrouped.Count() > 1)
            {
                foreach (var massnahmeLeistungGroup in massnahmeLeistungGrouped)
                {
                    row = table.NewRow();
                    row[1] = "Davon " + massnahmeLeistungGroup.Key;
                    for (int index = 2; index < 2 + jahreTemp; index++)
                    {
                        row[index] = massnahmeLeistungGroup.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + index - 2).Sum(aegItem => decimal.Parse(aegItem.Children.Single(c => c.ID == "Vbae").Value));
                    }
                    table.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// The first string column is named after the table itself. Körperschaft follows, then one
        /// decimal column per year, or a single Gesamtberechnung column in the projection case.
        /// </summary>
        private DataTable GetInitializedSumDataTable(string name)
        {
            bool isProjektionszeitraum = IsInProject && RepraesentativesJahr == YesNoUndefined.Yes;
            int dauerTemp = isProjektionszeitraum ? 1 : Dauer;

            DataTable dataTable = new DataTable(name);
            DataColumn column = new DataColumn(name, typeof(String));
            dataTable.Columns.Add(column);

            column = new DataColumn("Körperschaft", typeof(string));
            dataTable.Columns.Add(column);

            for (int index = 0; index < dauerTemp; index++)
            {
                column = new DataColumn(isProjektionszeitraum ? "Gesamtberechnung" : Jahre[index].Number.ToString(), typeof(decimal));
                dataTable.Columns.Add(column);
            }

            return dataTable;
        }

        /// <summary>
        /// Reorders the Fallzahl items so that items sharing MassnahmeLeistung, Taetigkeitsschritt,
        /// Oe_Id, Verwendungsgruppe, hours and Einheiten are adjacent. GroupBy keeps groups in
        /// order of first appearance, so the result is a clustering, not a sort. When
        /// alsoGroupByPercentageAndYear is set, each cluster is split further by Prozentsatz and
        /// then Jahr. Keys come from Children, and Single throws on a missing or duplicated child.
        /// </summary>
        protected List<AegItemBase> GetOrderedAegListFallzahl(IEnumerable<AegJahrBase> deviatingListOfYears, bool alsoGroupByPercentageAndYear)
        {
            List<AegItemBase> ret = new List<AegItemBase>();

            var gepArtAll = GetAllAegItems(deviatingListOfYears, typeof(PersonalaufwandFallzahl));

            // Only one of these lists is filled in a call, chosen by the flag. Both are flattened
            // below, each in the order it was filled.
            List<IGrouping<string, AegItemBase>> singleAegItems = new List<IGrouping<string, AegItemBase>>();
            List<IGrouping<int, AegItemBase>> groupedByPercentageAndYearAegItems = new List<IGrouping<int, AegItemBase>>();

            var gepArtForMassnameLeistung = gepArtAll.GroupBy(item => item.Children.Single(c => c.ID == "MassnahmeLeistung").Value);
            foreach (var gepArtMassnahmeLeistung in gepArtForMassnameLeistung)
            {
                var gepArtForTaetigkeitsschritt = gepArtMassnahmeLeistung.GroupBy(item => item.Children.Single(c => c.ID == "Taetigkeitsschritt").Value);
                foreach (var gepArtTaetigkeitsschritt in gepArtForTaetigkeitsschritt)
                {
                    var gepArtForOeId = gepArtTaetigkeitsschritt.GroupBy(item => item.Children.Single(c => c.ID == "Oe_Id").Value);
                    foreach (var gepArtOeId in gepArtForOeId)
                    {
                        var gepArtForVerwendungsgruppe = gepArtOeId.GroupBy(item => item.Children.Single(c => c.ID == "Verwendungsgruppe").Value);
                        foreach (var gepArtVerwendungsgruppe in gepArtForVerwendungsgruppe)
                        {
                            // Hours are grouped by their ToString text, so values that print the
                            // same share a group. This cast also requires every item to be a
                            // PersonalaufwandFallzahl.
                            var gepArtForTimeByHour = gepArtVerwendungsgruppe.GroupBy(item => ((PersonalaufwandFallzahl)item).ZeitInStunden.ToString());
                            foreach (var gepArtTimeByHour in gepArtForTimeByHour)
                            {
                                var gepArtForEinheiten = gepArtTimeByHour.GroupBy(item => item.Children.Single(c => c.ID == "Einheiten").Value);
                                foreach (var gepArtEinheiten in gepArtForEinheiten)
                                {
                                    if (alsoGroupByPercentageAndYear)
                                    {
                                        var gepAGrtForPercentage = gepArtEinheiten.GroupBy(item => item.Children.Single(c => c.ID == "Prozentsatz").Value);
                                        foreach (var gepAItemsgrouped in gepAGrtForPercentage)
                                        {
                                            // Year groups have int keys, which is why they are
                                            // collected in the separate IGrouping<int> list.
                                            var gepAItemsgroupedByYear = gepAItemsgrouped.GroupBy(item => item.Jahr);
                                            foreach (var aegItems in gepAItemsgroupedByYear)
                                            {
                                                groupedByPercentageAndYearAegItems.Add(aegItems);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        singleAegItems.Add(gepArtEinheiten);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (var single in singleAegItems)
            {
                foreach (var item in single)
                {
                    ret.Add(item);
                }
            }

            foreach (var grouped in groupedByPercentageAndYearAegItems)
            {
                foreach (var item in grouped)
                {
                    ret.Add(item);
                }
            }

            return ret;
        }

        /// <summary>
        /// Applies the same clustering to VBÄ items, keyed on MassnahmeLeistung, Oe_Id,
        /// Verwendungsgruppe and the Vbae child's text. Items differing only in their VBÄ amount
        /// therefore land in separate clusters.
        /// </summary>
        protected List<AegItemBase> GetOrderedAegListVbae(IEnumerable<AegJahrBase> deviatingListOfYears, bool alsoGroupByPercentageAndYear)
        {
            List<AegItemBase> ret = new List<AegItemBase>();

            var gepArtAll = this.GetAllAegItems(deviatingListOfYears, typeof(PersonalaufwandVbae));

            List<IGrouping<string, AegItemBase>> singleAegItems = new List<IGrouping<string, AegItemBase>>();
            List<IGrouping<int, AegItemBase>> groupedByPercentageAndYearAegItems = new List<IGrouping<int, AegItemBase>>();

            var gepArtForMassnameLeistung = gepArtAll.GroupBy(item => item.Children.Single(c => c.ID == "MassnahmeLeistung").Value);
            foreach (var gepArtMassnahmeLeistung in gepArtForMassnameLeistung)
            {
                var gepArtForOeId = gepArtMassnahmeLeistung.GroupBy(item => item.Children.Single(c => c.ID == "Oe_Id").Value);
                foreach (var gepArtOeId in gepArtForOeId)
                {
                    var gepArtForVerwendungsgruppe = gepArtOeId.GroupBy(item => item.Children.Single(c => c.ID == "Verwendungsgruppe").Value);
                    foreach (var gepArtVerwendungsgruppe in gepArtForVerwendungsgruppe)
                    {
                        var gepArtForVbae = gepArtVerwendungsgruppe.GroupBy(item => item.Children.Single(c => c.ID == "Vbae").Value);
                        foreach (var gepArtVbae in gepArtForVbae)
                        {
                            if (alsoGroupByPercentageAndYear)
                            {
                                var gepAGrtForPercentage = gepArtVbae.GroupBy(item => item.Children.Single(c => c.ID == "Prozentsatz").Value);
                                foreach (var gepAItemsgrouped in gepAGrtForPercentage)
                                {
                                    var gepAItemsgroupedByYear = gepAItemsgrouped.GroupBy(item => item.Jahr);
                                    foreach (var aegItems in gepAItemsgroupedByYear)
                                    {
                                        groupedByPercentageAndYearAegItems.Add(aegItems);
                                    }
                                }
                            }
                            else
                            {
                                singleAegItems.Add(gepArtVbae);
                            }
                        }
                    }
                }
            }

            foreach (var single in singleAegItems)
            {
                foreach (var item in single)
                {
                    ret.Add(item);
                }
            }

            foreach (var grouped in groupedByPercentageAndYearAegItems)
            {
                foreach (var item in grouped)
                {
                    ret.Add(item);
                }
            }

            return ret;
        }

        /// <summary>
        /// Applies the same clustering to Mitarbeiter items, keyed on MassnahmeLeistung, Oe_Id,
        /// Aufwand and Anzahl. There is no Verwendungsgruppe level, which matches the Mitarbeiter
        /// table layouts that lack that column.
        /// </summary>
        protected List<AegItemBase> GetOrderedAegListMitarbeiter(IEnumerable<AegJahrBase> deviatingListOfYears, bool alsoGroupByPercentageAndYear)
        {
            List<AegItemBase> ret = new List<AegItemBase>();

            var gepArtAll = GetAllAegItems(deviatingListOfYears, typeof(PersonalaufwandMitarbeiter));

            List<IGrouping<string, AegItemBase>> singleAegItems = new List<IGrouping<string, AegItemBase>>();
            List<IGrouping<int, AegItemBase>> groupedByPercentageAndYearAegItems = new List<IGrouping<int, AegItemBase>>();

            var gepArtForMassnameLeistung = gepArtAll.GroupBy(item => item.Children.Single(c => c.ID == "MassnahmeLeistung").Value);
            foreach (var gepArtMassnahmeLeistung in gepArtForMassnameLeistung)
            {
                var gepArtForOeId = gepArtMassnahmeLeistung.GroupBy(item => item.Children.Single(c => c.ID == "Oe_Id").Value);
                foreach (var gepArtOeId in gepArtForOeId)
                {
                    var gepArtForAufwand = gepArtOeId.GroupBy(item => item.Children.Single(c => c.ID == "Aufwand").Value);
                    foreach (var gepArtAufwand in gepArtForAufwand)
                    {
                        var gepArtForAnzahl = gepArtAufwand.GroupBy(item => item.Children.Single(c => c.ID == "Anzahl").Value);
                        foreach (var gepArtAnzahl in gepArtForAnzahl)
                        {
                            if (alsoGroupByPercentageAndYear)
                            {
                                var gepAGrtForPercentage = gepArtAnzahl.GroupBy(item => item.Children.Single(c => c.ID == "Prozentsatz").Value);
                                foreach (var gepAItemsgrouped in gepAGrtForPercentage)
                                {
                                    var gepAItemsgroupedByYear = gepAItemsgrouped.GroupBy(item => item.Jahr);
                                    foreach (var aegItems in gepAItemsgroupedByYear)
                                    {
                                        groupedByPercentageAndYearAegItems.Add(aegItems);
                                    }
                                }
                            }
                            else
                            {
                                singleAegItems.Add(gepArtAnzahl);
                            }
                        }
                    }
                }
            }

            foreach (var single in singleAegItems)
            {
                foreach (var item in single)
                {
                    ret.Add(item);
                }
            }

            foreach (var grouped in groupedByPercentageAndYearAegItems)
            {
                foreach (var item in grouped)
                {
                    ret.Add(item);
                }
            }

            return ret;
        }

        /// <summary>
        /// Writes one row per run of adjacent items with equal keys and puts each item's
        /// Prozentsatz text into its year column. Key cells are rewritten with the same values for
        /// each item in the run. Year columns start at 6, matching the Fallzahl layout of
        /// GetInitializedDataTable.
        /// </summary>
        private void PopulateABSFallzahlDataTable(DataTable dataTable, List<AegItemBase> orderedList)
        {
            DataRow row = null;
            string lastMassnahme           = string.Empty;
            string lastTaetigkeitsschritt  = string.Empty;
            string lastOeId                = string.Empty;
            string lastVerwendungsgruppe   = string.Empty;
            string lastEinheiten           = string.Empty;
            string lastZeitaufwand         = string.Empty;
            string lastProzentsatz         = string.Empty;

            string currentMassnahme        = string.Empty;
            string currentTaetigkeitsschritt = string.Empty;
            string currentOeId              = string.Empty;
            string currentVerwendungsgruppe = string.Empty;
            string currentEinheiten         = string.Empty;
            string currentZeitaufwand       = string.Empty;
            string currentProzentsatz       = string.Empty;

            int yearColumn = 6;

            foreach (AegItemBase item in orderedList)
            {
                currentMassnahme            = item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentTaetigkeitsschritt   = item.Questions.Single(q => q.ID == "Taetigkeitsschritt").Value;
                currentOeId                 = item.Questions.Single(q => q.ID == "Oe_Id").Value;
                currentVerwendungsgruppe    = item.Questions.Single(q => q.ID == "Verwendungsgruppe").Value;
                currentEinheiten            = item.Questions.Single(q => q.ID == "Einheiten").Value;
                // Combines the time value and its unit into one text, separated by a space, so a
                // change in either field starts a new row.
                currentZeitaufwand          = item.Questions.Single(q => q.ID == "Zeitaufwand").Value + " " + item.Questions.Single(q => q.ID == "Zeiteinheit").Value;
                currentProzentsatz          = item.Questions.Single(q => q.ID == "Prozentsatz").Value;
                // The projection case has a single year column at 6. Otherwise the item's offset
                // from its own current financial year picks the column. Example: Jahr 2026 with
                // LaufendesFinanzjahr 2024 gives column 8.
                if (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    yearColumn = 6;
                }
                else
                {
                    yearColumn = item.Jahr - item.LaufendesFinanzjahr + 6;
                }
                // A new row starts when any key differs from the previous item, or when the keys
                // match but this year's cell is already filled and the percentage changed. Because
                // of short-circuiting, the cell is read only after all key comparisons are equal,
                // in the row the previous item wrote to.
                if (currentMassnahme != lastMassnahme || currentTaetigkeitsschritt != lastTaetigkeitsschritt || currentOeId != lastOeId || currentVerwendungsgruppe != lastVerwendungsgruppe || currentEinheiten != lastEinheiten || currentZeitaufwand != lastZeitaufwand || (row[yearColumn].ToString() != string.Empty && currentProzentsatz != lastProzentsatz))
                {
                    row = dataTable.NewRow();
                    dataTable.Rows.Add(row);
                }

                row[0] = currentMassnahme;
                row[1] = currentTaetigkeitsschritt;
                row[2] = currentOeId;
                row[3] = currentVerwendungsgruppe;
                row[4] = currentEinheiten;
                row[5] = currentZeitaufwand;
                row[yearColumn] = currentProzentsatz;
          
                lastMassnahme           = currentMassnahme;
                lastTaetigkeitsschritt  = currentTaetigkeitsschritt;
                lastOeId                = currentOeId;
                lastVerwendungsgruppe   = currentVerwendungsgruppe;
                lastEinheiten           = currentEinheiten;
                lastZeitaufwand         = currentZeitaufwand;
                lastProzentsatz         = currentProzentsatz;
            }
        }

        /// <summary>
        /// Builds the Mitarbeiter version of the run-based percentage table, keyed on
        /// MassnahmeLeistung, Oe_Id, Anzahl and Aufwand, with year columns from index 4.
        /// </summary>
        private void PopulateABSMitarbeiterDataTable(DataTable dataTable, List<AegItemBase> orderedList)
        {
            DataRow row = null;
            string lastMassnahme    = string.Empty;
            string lastOeId         = string.Empty;
            string lastAnzahl       = string.Empty;
            string lastAufwand      = string.Empty;
            string lastProzentsatz  = string.Empty;

            string currentMassnahme = string.Empty;
            string currentOeId      = string.Empty;
            string currentAnzahl    = string.Empty;
            string currentAufwand   = string.Empty;
            string currentProzentsatz = string.Empty;

            int yearColumn = 4;

            foreach (AegItemBase item in orderedList)
            {
                currentMassnahme = item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentOeId      = item.Questions.Single(q => q.ID == "Oe_Id").Value;
                currentAnzahl    = item.Questions.Single(q => q.ID == "Anzahl").Value;
                currentAufwand   = item.Questions.Single(q => q.ID == "Aufwand").Value;
                currentProzentsatz = item.Questions.Single(q => q.ID == "Prozentsatz").Value;
                if (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    yearColumn = 4;
                }
                else
                {
                    // Computes the year column the same way as the Fallzahl variant but with base
                    // 4. Example: 2025 with current year 2024 gives column 5.
                    yearColumn = item.Jahr - item.LaufendesFinanzjahr + 4;
                }
                if (currentMassnahme != lastMassnahme || currentOeId != lastOeId || currentAnzahl != lastAnzahl || currentAufwand != lastAufwand || (row[yearColumn].ToString() != string.Empty && currentProzentsatz != lastProzentsatz))
                {
                    row = dataTable.NewRow();
                    dataTable.Rows.Add(row);
                }

                row[0] = currentMassnahme;
                row[1] = currentOeId;
                row[2] = currentAnzahl;
                row[3] = currentAufwand;
                row[yearColumn] = currentProzentsatz;

                lastMassnahme     = currentMassnahme;
                lastOeId          = currentOeId;
                lastAnzahl        = currentAnzahl;
                lastAufwand       = currentAufwand;
                lastProzentsatz   = currentProzentsatz;
            }
        }

        /// <summary>
        /// Builds the VBÄ version of the percentage table. It is keyed on MassnahmeLeistung, Oe_Id,
        /// Verwendungsgruppe and the Vbae value, which is read from Children rather than Questions,
        /// with year columns from index 4.
        /// </summary>
        private void PopulateABSVbaeDataTable(DataTable dataTable, List<AegItemBase> orderedList)
        {
            DataRow row = null;
            string lastMassnahme = string.Empty;
            string lastOeId = string.Empty;
            string lastVerwendungsgruppe = string.Empty;
            string lastVbae = string.Empty;
            string lastProzentsatz = string.Empty;

            string currentMassnahme = string.Empty;
            string currentOeId = string.Empty;
            string currentVerwendungsgruppe = string.Empty;
            string currentVbae = string.Empty;
            string currentProzentsatz = string.Empty;

            int yearColumn = 4;

            foreach (AegItemBase item in orderedList)
            {
                currentMassnahme = item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentOeId = item.Questions.Single(q => q.ID == "Oe_Id").Value;
                currentVerwendungsgruppe = item.Questions.Single(q => q.ID == "Verwendungsgruppe").Value;
                currentVbae = item.Children.Single(q => q.ID == "Vbae").Value;
                currentProzentsatz = item.Questions.Single(q => q.ID == "Prozentsatz").Value;
                if (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    yearColumn = 4;
                }
                else
                {
                    yearColumn = item.Jahr - item.LaufendesFinanzjahr + 4;
                }
                if (currentMassnahme != lastMassnahme || currentOeId != lastOeId || currentVerwendungsgruppe != lastVerwendungsgruppe || currentVbae != lastVbae || (row[yearColumn].ToString() != string.Empty && currentProzentsatz != lastProzentsatz))
                {
                    row = dataTable.NewRow();
                    dataTable.Rows.Add(row);
                }

                row[0] = currentMassnahme;
                row[1] = currentOeId;
                row[2] = currentVerwendungsgruppe;
                row[3] = currentVbae;
                row[yearColumn] = currentProzentsatz;

                lastMassnahme = currentMassnahme;
                lastOeId = currentOeId;
                lastVerwendungsgruppe = currentVerwendungsgruppe;
                lastVbae = currentVbae;
                lastProzentsatz = currentProzentsatz;
            }
        }

        /// <summary>
        /// Builds cost rows for the Fallzahl layout. Adjacent items with equal keys share a row,
        /// and each year cell accumulates the parsed values of the item's CurrencySumElement with
        /// ID ergebnishaushaltID. Unlike the percentage variant, no percentage check applies;
        /// amounts for the same cell simply add up.
        /// </summary>
        private void PopulateFallzahlDataTable(DataTable table, List<AegItemBase> orderedList, string ergebnishaushaltID)
        {
            DataRow row = null;
            string lastMassnahme      = string.Empty;
            string lastTaetigkeit     = string.Empty;
            string lastOeId           = string.Empty;
            string lastVerwendungsgr  = string.Empty;
            string lastEinheiten      = string.Empty;
            string lastZeit           = string.Empty;

            string currentMassnahme = string.Empty;
            string currentTaetigkeit = string.Empty;
            string currentOeId = string.Empty;
            string currentVerwendungsgr = string.Empty;
            string currentEinheiten = string.Empty;
            string currentZeit = string.Empty;
            string currentAufwand = string.Empty;

            int yearColumn           = 6;

            foreach (AegItemBase item in orderedList)
            {
                currentMassnahme    = item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentTaetigkeit   = item.Questions.Single(q => q.ID == "Taetigkeitsschritt").Value;
                currentOeId         = item.Questions.Single(q => q.ID == "Oe_Id").Value;
                currentVerwendungsgr = item.Questions.Single(q => q.ID == "Verwendungsgruppe").Value;
                currentEinheiten    = item.Questions.Single(q => q.ID == "Einheiten").Value;
                currentZeit         = item.Questions.Single(q => q.ID == "Zeitaufwand").Value + " " + item.Questions.Single(q => q.ID == "Zeiteinheit").Value;
                currentAufwand      = (item.Children.OfType<CurrencySumElement>().Single(c1 => c1.ID == ergebnishaushaltID) as Element).Value;
                if (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    yearColumn = 6;
                }
                else
                {
                    yearColumn = item.Jahr - item.LaufendesFinanzjahr + 6;
                }
                // The time text, value plus unit, is part of the key, so equal activities with
                // different times get separate rows.
                if (currentMassnahme != lastMassnahme || currentTaetigkeit != lastTaetigkeit || currentOeId != lastOeId || currentVerwendungsgr != lastVerwendungsgr
                    || currentEinheiten != lastEinheiten || currentZeit != lastZeit)
                {
                    row = table.NewRow();
                    table.Rows.Add(row);
                }

                row[0] = currentMassnahme;
                row[1] = currentTaetigkeit;
                row[2] = currentOeId;
                row[3] = currentVerwendungsgr;
                row[4] = currentEinheiten;
                row[5] = currentZeit;

                // An empty cell is first set to "0" so the parse below succeeds. Each item then
                // adds its amount; for example, 100 and 50 for the same year leave 150. Parsing
                // and formatting use the current culture.
                if (row[yearColumn].ToString() == string.Empty)
                {
                    row[yearColumn] = "0";
                }
                row[yearColumn] = (decimal.Parse(row[yearColumn].ToString()) + decimal.Parse(currentAufwand)).ToString();

                lastMassnahme    = currentMassnahme;
                lastTaetigkeit   = currentTaetigkeit;
                lastOeId         = currentOeId;
                lastVerwendungsgr= currentVerwendungsgr;
                lastEinheiten    = currentEinheiten;
                lastZeit         = currentZeit;
            }
        }

        /// <summary>
        /// Builds Mitarbeiter cost rows keyed on MassnahmeLeistung, Oe_Id, Anzahl and Aufwand. Year
        /// sums start at column 4 and accumulate the same way as in PopulateFallzahlDataTable.
        /// </summary>
        private void PopulateMitarbeiterDataTable(DataTable table, List<AegItemBase> orderedList, string ergebnishaushaltID)
        {
            DataRow row = null;
            string lastMassnahme = string.Empty;
            string lastOeId      = string.Empty;
            string lastAnzahl   = string.Empty;
            string lastAufwand   = string.Empty;

            string currentMassnahme = string.Empty;
            string currentOeId = string.Empty;
            string currentAnzahl = string.Empty;
            string currentAufwand = string.Empty;
            string currentErgebnishaushalt = string.Empty;

            int yearColumn = 4;

            foreach (AegItemBase item in orderedList)
            {
                currentMassnahme = item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentOeId      = item.Questions.Single(q => q.ID == "Oe_Id").Value;
                currentAnzahl    = item.Questions.Single(q => q.ID == "Anzahl").Value;
                currentAufwand   = item.Questions.Single(q => q.ID == "Aufwand").Value;
                currentErgebnishaushalt = (item.Children.OfType<CurrencySumElement>().Single(c1 => c1.ID == ergebnishaushaltID) as Element).Value;
                if (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    yearColumn = 4;
                }
                else
                {
                    yearColumn = item.Jahr - item.LaufendesFinanzjahr + 4;
                }
                if (currentMassnahme != lastMassnahme || currentOeId != lastOeId || currentAnzahl != lastAnzahl || currentAufwand != lastAufwand)
                {
                    row = table.NewRow();
                    table.Rows.Add(row);
                }

                row[0] = currentMassnahme;
                row[1] = currentOeId;
                row[2] = currentAnzahl;
                row[3] = currentAufwand;

                if (row[yearColumn].ToString() == string.Empty)
                {
                    row[yearColumn] = "0";
                }
                row[yearColumn] = (decimal.Parse(row[yearColumn].ToString()) + decimal.Parse(currentErgebnishaushalt)).ToString();

                lastMassnahme = currentMassnahme;
                lastOeId      = currentOeId;
                lastAnzahl    = currentAnzahl;
                lastAufwand   = currentAufwand;
            }
        }

        /// <summary>
        /// Builds VBÄ cost rows keyed on MassnahmeLeistung, Oe_Id, Verwendungsgruppe and the Vbae
        /// child's text. Year sums start at column 4 and are accumulated as strings through
        /// decimal.Parse.
        /// </summary>
        private void PopulateVbaeDataTable(DataTable table, List<AegItemBase> orderedList, string ergebnishaushaltID)
        {
            DataRow row = null;
            string lastMassnahme          = string.Empty;
            string lastOeId               = string.Empty;
            string lastVerwendungsgrpuppe = string.Empty;
            string lastVbaes              = string.Empty;

            string currentMassnahme = string.Empty;
            string currentOeId = string.Empty;
            string currentVerwendungsgrpuppe = string.Empty;
            string currentVbaes = string.Empty;
            string currentErgebnishaushalt = string.Empty;

            int yearColumn = 4;

            foreach (AegItemBase item in orderedList)
            {
                currentMassnahme          = item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentOeId               = item.Questions.Single(q => q.ID == "Oe_Id").Value;
                currentVerwendungsgrpuppe = item.Questions.Single(q => q.ID == "Verwendungsgruppe").Value;
                currentVbaes              = item.Children.Single(q => q.ID == "Vbae").Value;
                currentErgebnishaushalt   = (item.Children.OfType<CurrencySumElement>().Single(c1 => c1.ID == ergebnishaushaltID) as Element).Value;
                if (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    yearColumn = 4;
                }
                else
                {
                    yearColumn = item.Jahr - item.LaufendesFinanzjahr + 4;
                }
                if (currentMassnahme != lastMassnahme || currentOeId != lastOeId || currentVerwendungsgrpuppe != lastVerwendungsgrpuppe || currentVbaes != lastVbaes )
                {
                    row = table.NewRow();
                    table.Rows.Add(row);
                }

                row[0] = currentMassnahme;
                row[1] = currentOeId;
                row[2] = currentVerwendungsgrpuppe;
                row[3] = currentVbaes;

                if (row[yearColumn].ToString() == string.Empty)
                {
                    row[yearColumn] = "0";
                }
                row[yearColumn] = (decimal.Parse(row[yearColumn].ToString()) + decimal.Parse(currentErgebnishaushalt)).ToString();

                lastMassnahme           = currentMassnahme;
                lastOeId                = currentOeId;
                lastVerwendungsgrpuppe  = currentVerwendungsgrpuppe;
                lastVbaes               = currentVbaes;
            }
        }

        /// <summary>
        /// Builds the wide layout used by the Populate*Neu methods: key columns, then one block per
        /// year. Fallzahl has three key columns and two per year, so year k uses 3+2k and 4+2k.
        /// Mitarbeiter has two key columns, giving 2+2k and 3+2k. VBÄ has three key columns and one
        /// per year, at 3+k. There is no projection special case here; Dauer always sets the count.
        /// </summary>
        protected override DataTable GetInitializedDataTableNeu(string name)
        {
            var dataTable = new DataTable(name);

            var column = new DataColumn("MaßnahmeLeistung", typeof(String));
            dataTable.Columns.Add(column);

            column = new DataColumn("Körperschaft", typeof(string));
            dataTable.Columns.Add(column);

            if (name != PA_MITARBEITER)
            {
                column = new DataColumn("Verwendungsgruppe", typeof(string));
                dataTable.Columns.Add(column);
            }

            for (int index = 0; index < Dauer; index++)
            {
                switch (name)
                {
                    case PA_FALLZAHL:
                        // Example for Fallzahl with Dauer 2 from 2024: after the keys come "2024 -
                        // Fallzahl", "2024 - Zeit", "2025 - Fallzahl" and "2025 - Zeit".
                        column = new DataColumn(Jahre[index].Number.ToString() + " - Fallzahl", typeof(long));
                        dataTable.Columns.Add(column);
                        column = new DataColumn(Jahre[index].Number.ToString() + " - Zeit", typeof(string));
                        dataTable.Columns.Add(column);
                        break;
                    case PA_MITARBEITER:
                        column = new DataColumn(Jahre[index].Number.ToString() + " - Anzahl", typeof(long));
                        dataTable.Columns.Add(column);
                        column = new DataColumn(Jahre[index].Number.ToString() + " - Aufwand", typeof(decimal));
                        dataTable.Columns.Add(column);
                        break;
                    case PA_VBAE:
                        column = new DataColumn(Jahre[index].Number.ToString() + " - VBÄ", typeof(decimal));
                        dataTable.Columns.Add(column);
                        break;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Consumes orderedList. Each pass takes the first remaining item and opens a row for its
        /// MassnahmeLeistung, Oe_Id and Verwendungsgruppe. Matching items move into that row's year
        /// cells until one has a different time. The first item matches its own keys and time, so
        /// each pass removes at least it, and the loop ends with the caller's list empty.
        /// </summary>
        private void PopulateFallzahlDataTableNeu(DataTable table, List<AegItemBase> orderedList)
        {
            DataRow row                 = null;
            string currentMassnahme     ;
            string currentKoerperschaft ;
            string currentVerwendungsgruppe ;
            string currentZeit ;

            while (orderedList.FirstOrDefault() != null)
            {
                currentMassnahme = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentKoerperschaft = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "Oe_Id").Value;
                currentVerwendungsgruppe = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "Verwendungsgruppe").Value;
                currentZeit = (orderedList.FirstOrDefault() as PersonalaufwandFallzahl).ZeitInStunden.ToString();

                // Time is not part of this filter. It is checked inside the loop instead, so the
                // row takes only the leading run of matches that share the first item's time.
                List<AegItemBase> filteredList = orderedList.Where(item =>
                            item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value == currentMassnahme &&
                            item.Questions.Single(q => q.ID == "Oe_Id").Value == currentKoerperschaft &&
                            item.Questions.Single(q => q.ID == "Verwendungsgruppe").Value == currentVerwendungsgruppe
                        ).ToList();

                row = table.NewRow();
                table.Rows.Add(row);

                row[0] = currentMassnahme;
                row[1] = currentKoerperschaft;
                row[2] = currentVerwendungsgruppe;

                // The cast holds because the list comes from GetOrderedAegListFallzahl, whose
                // grouping already casts every item to PersonalaufwandFallzahl.
                foreach (PersonalaufwandFallzahl item in filteredList)
                {
                    // At the first item with another time, the run ends. That item and every later
                    // match stay in the list and get their own row in a later pass.
                    if (item.ZeitInStunden.ToString() != currentZeit)
                        break;

                    // Maps the year offset to columns. Example: current year 2024 and item year
                    // 2025 give offset 1, so Fallzahl goes to column 5 and the time to column 6.
                    // Several items of the same year add their Fallzahl, while the time cell keeps
                    // the last value written.
                    var yearNumber = item.Jahr - LaufendesFinanzjahr;

                    if (row[3 + yearNumber * 2].ToString() == string.Empty)
                    {
                        row[3 + yearNumber * 2] = 0;
                    }

                    row[3 + yearNumber * 2] = item.Fallzahl + decimal.Parse(row[3 + yearNumber * 2].ToString());
                    row[4 + yearNumber * 2] = item.ZeitInStunden;

                    // Removing from orderedList is allowed here because the loop walks
                    // filteredList, a separate list built by ToList.
                    orderedList.Remove(item);
                }
            }
        }

        /// <summary>
        /// Uses the same consuming pattern for VBÄ items, with no break. Every item sharing the
        /// first item's MassnahmeLeistung, Oe_Id and Verwendungsgruppe goes into one row, so each
        /// key triple yields exactly one row.
        /// </summary>
        private void PopulateVbaeDataTableNeu(DataTable table, List<AegItemBase> orderedList)
        {
            DataRow row = null;
            string currentMassnahme;
            string currentKoerperschaft;
            string currentVerwendungsgruppe;

            while (orderedList.FirstOrDefault() != null)
            {
                currentMassnahme = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentKoerperschaft = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "Oe_Id").Value;
                currentVerwendungsgruppe = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "Verwendungsgruppe").Value;

                List<AegItemBase> filteredList = orderedList.Where(item =>
                            item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value == currentMassnahme &&
                            item.Questions.Single(q => q.ID == "Oe_Id").Value == currentKoerperschaft &&
                            item.Questions.Single(q => q.ID == "Verwendungsgruppe").Value == currentVerwendungsgruppe
                        ).ToList();

                row = table.NewRow();
                table.Rows.Add(row);

                row[0] = currentMassnahme;
                row[1] = currentKoerperschaft;
                row[2] = currentVerwendungsgruppe;

                foreach (PersonalaufwandVbae item in filteredList)
                {
                    // Each year has one column, so offset k lands in column 3+k; for example, 2026
                    // with current year 2024 lands in column 5. AufwandInVbae values of the same
                    // year are added together.
                    var yearNumber = item.Jahr - LaufendesFinanzjahr;

                    if (row[3 + yearNumber].ToString() == string.Empty)
                    {
                        row[3 + yearNumber] = 0;
                    }

                    row[3 + yearNumber] = item.AufwandInVbae + decimal.Parse(row[3 + yearNumber].ToString());

                    orderedList.Remove(item);
                }
            }
        }

        /// <summary>
        /// Uses the consuming pattern for staff items. Rows are keyed on MassnahmeLeistung and
        /// Oe_Id, and each row's run ends at the first item whose Aufwand text differs from the
        /// first item's Aufwand question value.
        /// </summary>
        private void PopulateMitarbeiterDataTableNeu(DataTable table, List<AegItemBase> orderedList)
        {
            DataRow row = null;
            string currentMassnahme;
            string currentKoerperschaft;
            string currentAufwand;

            while (orderedList.FirstOrDefault() != null)
            {
                currentMassnahme = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentKoerperschaft = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "Oe_Id").Value;
                currentAufwand = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "Aufwand").Value;

                List<AegItemBase> filteredList = orderedList.Where(item =>
                            item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value == currentMassnahme &&
                            item.Questions.Single(q => q.ID == "Oe_Id").Value == currentKoerperschaft
                        ).ToList();

                row = table.NewRow();
                table.Rows.Add(row);

                row[0] = currentMassnahme;
                row[1] = currentKoerperschaft;

                foreach (PersonalaufwandMitarbeiter item in filteredList)
                {
                    // An item whose Aufwand text differs ends this row. It and later matches
                    // remain in the list for a later pass.
                    if (item.Aufwand.ToString() != currentAufwand)
                        break;

                    // Offset k puts Anzahl in column 2+2k and Aufwand in 3+2k. Anzahl values of
                    // the same year add up, and the Aufwand cell keeps the last value written.
                    var yearNumber = item.Jahr - LaufendesFinanzjahr;

                    if (row[2 + yearNumber * 2].ToString() == string.Empty)
                    {
                        row[2 + yearNumber * 2] = 0;
                    }

                    row[2 + yearNumber * 2] = item.Anzahl + decimal.Parse(row[2 + yearNumber * 2].ToString());
                    row[3 + yearNumber * 2] = item.Aufwand;

                    orderedList.Remove(item);
                }
            }
        }

        /// <summary>
        /// The totals layout is Körperschaft, then a thousand-euro column and a VBÄ column per
        /// year, so year k uses columns 2k+1 and 2k+2.
        /// </summary>
        private DataTable GetInitializedSumDataTablePersonalaufwandNeu(string name)
        {
            DataTable dataTable = new DataTable(name);
            DataColumn column;

            column = new DataColumn("Körperschaft", typeof(string));
            dataTable.Columns.Add(column);

            for (int index = 0; index < Dauer; index++)
            {
                column = new DataColumn(Jahre[index].Number.ToString() + " - Tausend Euro", typeof(decimal));
                dataTable.Columns.Add(column);
                column = new DataColumn(Jahre[index].Number.ToString() + " - VBÄ", typeof(decimal));
                dataTable.Columns.Add(column);
            }

            return dataTable;
        }

        /// <summary>
        /// Groups the items by the Oe_Id question value and writes one row per group. For each year
        /// the row holds the cost in thousand euros and the summed Vbaes. Running per-year totals
        /// feed a closing GESAMTSUMME row.
        /// </summary>
        private void AddSumToDataTablePersonalaufwand(DataTable table, List<AegItemBase> orderedList, string ergebnishaushaltID)
        {
            var massnahmeLeistungGrouped = orderedList.GroupBy(aegItem =>
                   // Key
                   aegItem.Questions.Single(q => q.ID == "Oe_Id").Value);

            DataRow row;

            List<decimal> totalSumCurrencyPerYear = new List<decimal>();
            List<decimal> totalSumVbaePerYear = new List<decimal>();

            foreach (var item in massnahmeLeistungGrouped)
            {
                row = table.NewRow();
                row[0] = item.Key;
                for (int index = 0; index < Dauer; index++)
                {
                    // Amounts are summed in euros, divided by 1000 and rounded to two places, so
                    // 12,345.67 becomes 12.35. Math.Round without a mode rounds exact halves to
                    // even.
                    var currencySumThousand = Math.Round(item.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + index).Sum(aegItem => Decimal.Parse(((CurrencySumElement)aegItem.Children.OfType<CurrencySumElement>().Single(c => c.ID == ergebnishaushaltID)).Value)) / 1000, 2);
                    row[index * 2 + 1] = currencySumThousand;
                    // The total lists grow while the first group is processed and are added to by
                    // later groups, so index k always means year k. The grand total therefore adds
                    // the already rounded group values.
                    if (totalSumCurrencyPerYear.Count <= index)
                    {
                        totalSumCurrencyPerYear.Add(currencySumThousand);
                    }
                    else
                    {
                        totalSumCurrencyPerYear[index] += currencySumThousand;
                    }

                    // Every item must be a PersonalaufwandItem, because the result of the as-cast
                    // is dereferenced directly.
                    var vbaeValue = item.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + index).Sum(aegItem => (aegItem as PersonalaufwandItem).Vbaes);
                    row[index * 2 + 2] = vbaeValue;
                    if (totalSumVbaePerYear.Count <= index)
                    {
                        totalSumVbaePerYear.Add(vbaeValue);
                    }
                    else
                    {
                        totalSumVbaePerYear[index] += vbaeValue;
                    }
                }
                table.Rows.Add(row);
            }

            // The GESAMTSUMME row is added only when there are at least two Körperschaft rows.
            // With a single row, no total is written.
            if (table.Rows.Count > 1)
            {
                row = table.NewRow();
                row[0] = "GESAMTSUMME";
                for (int index = 0; index < dauer; index++)
                {
                    row[index * 2 + 1] = totalSumCurrencyPerYear[index];
                    row[index * 2 + 2] = totalSumVbaePerYear[index];
                }
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// The ABS sum layout is Körperschaft plus one decimal column per year, with year k at
        /// column k+1.
        /// </summary>
        private DataTable GetInitializedSumDataTableABSNeu(string name)
        {
            DataTable dataTable = new DataTable(name);
            DataColumn column;

            column = new DataColumn("Körperschaft", typeof(string));
            dataTable.Columns.Add(column);

            for (int index = 0; index < Dauer; index++)
            {
                column = new DataColumn(Jahre[index].Number.ToString(), typeof(decimal));
                dataTable.Columns.Add(column);
            }

            return dataTable;
        }

        /// <summary>
        /// Uses the same grouping and totals as AddSumToDataTablePersonalaufwand, but with one
        /// amount per year kept in euros and rounded to two places, so 1,234.567 becomes 1,234.57.
        /// The GESAMTSUMME row again needs at least two groups.
        /// </summary>
        private void AddABSToDataTableNeu(DataTable table, List<AegItemBase> orderedList, string ergebnishaushaltID)
        {
            var massnahmeLeistungGrouped = orderedList.GroupBy(aegItem =>
                   // Key
                   aegItem.Questions.Single(q => q.ID == "Oe_Id").Value);

            DataRow row;

            List<decimal> sumCurrencyPerYear = new List<decimal>();

            foreach (var item in massnahmeLeistungGrouped)
            {
                row = table.NewRow();
                row[0] = item.Key;
                for (int index = 0; index < Dauer; index++)
                {
                    var currencySum = Math.Round(item.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + index).Sum(aegItem => Decimal.Parse(((CurrencySumElement)aegItem.Children.OfType<CurrencySumElement>().Single(c => c.ID == ergebnishaushaltID)).Value)), 2);
                    row[index + 1] = currencySum;

                    if (sumCurrencyPerYear.Count <= index)
                    {
                        sumCurrencyPerYear.Add(currencySum);
                    }
                    else
                    {
                        sumCurrencyPerYear[index] += currencySum;
                    }
                }
                table.Rows.Add(row);
            }

            if (table.Rows.Count > 1)
            {
                row = table.NewRow();
                row[0] = "GESAMTSUMME";
                for (int index = 0; index < Dauer; index++)
                {
                    row[index + 1] = sumCurrencyPerYear[index];
                }
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Builds the percentage layout: key columns, then one column per year created without a
        /// type, which makes it a string column. When the Verwendungsgruppe column is present, year
        /// k sits at index 3+k.
        /// </summary>
        private DataTable GetInitializedDataTableABSNeu(string name)
        {
            var dataTable = new DataTable(name);

            var column = new DataColumn("MaßnahmeLeistung", typeof(String));
            dataTable.Columns.Add(column);

            column = new DataColumn("Körperschaft", typeof(string));
            dataTable.Columns.Add(column);

            if (name != PA_MITARBEITER)
            {
                column = new DataColumn("Verwendungsgruppe", typeof(string));
                dataTable.Columns.Add(column);
            }

            for (int index = 0; index < Dauer; index++)
            {
                column = new DataColumn(Jahre[index].Number.ToString());
                dataTable.Columns.Add(column);
            }
            return dataTable;
        }

        /// <summary>
        /// Collects items of every kind and clusters them by MassnahmeLeistung, Oe_Id and
        /// Verwendungsgruppe. A whole cluster is kept only if at least one item has a Prozentsatz
        /// other than 35. Example: a cluster with 35 and 35 is dropped, while one with 35 and 50 is
        /// kept, including its 35 item.
        /// </summary>
        protected List<AegItemBase> GetOrderedAegListNeu(IEnumerable<AegJahrBase> deviatingListOfYears, bool alsoGroupByPercentageAndYear)
        {
            List<IGrouping<string, AegItemBase>> lstGrouped = new List<IGrouping<string, AegItemBase>>();
            List<AegItemBase> ret = new List<AegItemBase>();

            var gepArtAll = this.GetAllAegItems(deviatingListOfYears, null);

            var gepArtForMassnameLeistung = gepArtAll.GroupBy(item => item.Children.Single(c => c.ID == "MassnahmeLeistung").Value);
            foreach (var gepArtMassnahmeLeistung in gepArtForMassnameLeistung)
            {
                var gepArtForOeId = gepArtMassnahmeLeistung.GroupBy(item => item.Children.Single(c => c.ID == "Oe_Id").Value);
                foreach (var gepArtOeId in gepArtForOeId)
                {
                    // Items without a Verwendungsgruppe child are grouped under a single-space
                    // key, so Single is never called for them.
                    var gepArtForVerwendungsgruppe = gepArtOeId.GroupBy(item => item.Children.SingleOrDefault(c => c.ID == "Verwendungsgruppe") != null ? item.Children.Single(c => c.ID == "Verwendungsgruppe").Value : " ");
                    foreach (var gepArtVerwendungsgruppe in gepArtForVerwendungsgruppe)
                    {
                        lstGrouped.Add(gepArtVerwendungsgruppe);
                    }
                }
            }

            foreach (var item in lstGrouped)
            {
                // Casts every item to PersonalaufwandItem, so all collected items must be of that
                // type.
                if (item.Any(aegItem => (aegItem as PersonalaufwandItem).Prozentsatz != 35))
                {
                    foreach (var gepItem in item)
                    {
                        ret.Add(gepItem);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Fills the percentage table in two stages. First it drops surplus 35-percent items for
        /// each enabled year. Then it consumes the remaining list row by row, writing each item's
        /// Prozentsatz into its year column at 3+k. Items whose year cell in the current row is
        /// already filled stay in the list and open a further row later.
        /// </summary>
        private void PopulateABSDataTableNeu(DataTable table, List<AegItemBase> orderedList)
        {
            DataRow row = null;
            string currentMassnahme;
            string currentKoerperschaft;
            string currentVerwendungsgruppe;
            string currentProzentsatz;
            string currentJahr;

            // For each enabled year in Jahre (matched on Number), 35-percent items are removed
            // while more than one item of that year remains, counted across all clusters. Example:
            // 35, 50, 35 in one year leaves only 50, and 35, 35 leaves the second 35.
            foreach (var jahr in Jahre.Where(item => item.IsEnabled))
            {
                List<AegItemBase> itemGrouped = orderedList.Where(item => item.Jahr == jahr.Number).ToList();
                int countOfItems = itemGrouped.Count();
                foreach (PersonalaufwandItem item in itemGrouped)
                {
                    if (item.Prozentsatz == 35 && countOfItems > 1)
                    {
                        orderedList.Remove(item);
                        countOfItems--;
                    }
                }
            }


            // Loops until every item has been placed. orderedList is the caller's list and ends
            // empty.
            while (orderedList.FirstOrDefault() != null)
            {
                currentMassnahme = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "MassnahmeLeistung").Value;
                currentKoerperschaft = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "Oe_Id").Value;
                // A missing Verwendungsgruppe question is recorded as null, which selects the
                // second filter below.
                currentVerwendungsgruppe = orderedList.FirstOrDefault().Questions.SingleOrDefault(q => q.ID == "Verwendungsgruppe") != null ? orderedList.FirstOrDefault().Questions.SingleOrDefault(q => q.ID == "Verwendungsgruppe").Value : null;
                currentProzentsatz = orderedList.FirstOrDefault().Questions.Single(q => q.ID == "Prozentsatz").Value;
                currentJahr = orderedList.FirstOrDefault().Jahr.ToString();

                List<AegItemBase> filteredList;
                row = table.NewRow();
                table.Rows.Add(row);

                row[0] = currentMassnahme;
                row[1] = currentKoerperschaft;

                // Items join this row if they share the keys and either share the first item's
                // percentage or belong to another year. A row can therefore hold different
                // percentages across years, but for the first item's year only that item's
                // percentage.
                if (currentVerwendungsgruppe != null)
                {
                    filteredList = orderedList.Where(item =>
                                item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value == currentMassnahme &&
                                item.Questions.Single(q => q.ID == "Oe_Id").Value == currentKoerperschaft &&
                                item.Questions.SingleOrDefault(q => q.ID == "Verwendungsgruppe") != null &&
                                item.Questions.Single(q => q.ID == "Verwendungsgruppe").Value == currentVerwendungsgruppe &&
                                (item.Questions.Single(q => q.ID == "Prozentsatz").Value == currentProzentsatz ||
                                item.Jahr.ToString() != currentJahr)
                        ).ToList();

                    row[2] = currentVerwendungsgruppe;
                }
                else
                {
                    // Without a Verwendungsgruppe, items must share the percentage in every year,
                    // and column 2 stays empty.
                    filteredList = orderedList.Where(item =>
                                item.Questions.Single(q => q.ID == "MassnahmeLeistung").Value == currentMassnahme &&
                                item.Questions.Single(q => q.ID == "Oe_Id").Value == currentKoerperschaft &&
                                item.Questions.Single(q => q.ID == "Prozentsatz").Value == currentProzentsatz
                        ).ToList();
                }


                // The first item's cell is empty on a fresh row, so it is always written and
                // removed, and the loop advances. Items for a year already filled in this row are
                // skipped and wait for another row. Example: current year 2024 and item year 2025
                // write to column 4.
                foreach (PersonalaufwandItem item in filteredList)
                {
                    var yearNumber = item.Jahr - LaufendesFinanzjahr;

                    if (row[3 + yearNumber].ToString() == string.Empty)
                    {
                        row[3 + yearNumber] = item.Prozentsatz;

                        orderedList.Remove(item);
                    }
                }



            }

        }
    }
}
