using System.Linq;
using System.Collections.Generic;
using System.Data;

using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;


using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT
{
    public class EoVT : AegBase<Jahr>
    {
        public override List<DataTable> GetGroupedResults()
        {
            // In a project with a representative year only one year is reported; otherwise the
            // full duration.
            var dauer = (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes) ? 1 : Dauer;
            var resultList = new List<DataTable>();
            var localJahre = new List<AegJahrBase>();

            // Ist der Punkt noch disabled, sind keine Angaben gemacht worden und wir können abbrechen
            if (!IsEnabled)
            {
                return resultList;
            }

            // Ist das Projekt aber irgendwie fertig, dann brauchen wir noch jemanden, der für uns die Daten so kopiert, dass die gleiche Erhöhung im Berichtsjahr und in den Folgejahren aufgeführt wird.
            // Ist nicht das RJ - dann kopiere das Berichtsjahr Dauer-Mal, und mache die Jahre auf enabled, um dann die Wirkung auf z.B. das HH zu haben.
            if (!IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
            {
                localJahre.Add(Jahre[0]);
                for (var i = 1; i < dauer; i++)
                {
                    AegJahrBase copy = Jahre[0].DeepCopy();
                    // Each copy is moved forward by i years, both the year number and every item's
                    // Jahr, so copy i stands for the current year plus i.
                    copy.Number = laufendesFinanzjahr + i;
                    copy.IsEnabled = true;
                    copy.AegItems.ToList().ForEach(item =>
                    {
                        item.Jahr += i;
                        item.UpdateCalculations();
                    });
                    localJahre.Add(copy);
                }
            }

            // Outside the representative-year case localJahre stays empty, so the result depends
            // on how GetOrderedAegList handles an empty list.
            var items = GetOrderedAegList(localJahre);

            // Jetzt prüfen, ob Einträge in der Liste sind
            if (items.Count == 0)
            {
                return resultList;
            }

            var table = GetInitializedDataTableNeu(Name);
            PopulateDataTableNeu(table, items);
            resultList.Add(table);

            // Nun sollen die Summen für die einzelnen Haushalte summiert werden
            items = GetOrderedAegList(localJahre);
            table = GetInitializedSumDataTableNeu(Name + "Summe");
            AddSumsToDataTableNeu(table, items, "ErtraegeImErgebnishaushalt");

            resultList.Add(table);
            return resultList;
        }

        public EoVT(int laufendesFinanzjahr, int dauer, bool isInProject, string aegId)
            : base(laufendesFinanzjahr, dauer, isInProject, aegId)
        {
            ID = "EoVT";
            UserFriendlyName = "Erträge op. Tätigkeit u. Transfers";
            Children.Add(new CurrencySumElement()
            {
                ID = "SummeErtraegeImErgebnishaushalt",
                Sum = this.SummeErgebnisEH,
                Text = Resources.ErtraegeImErgebnishaushalt

            });
            IsEnabled = false;
        }
        public override string Name
        {
            get
            {
                return Resources.EoVT;
            }
        }
        protected internal override void UpdateCalculations()
        {
            decimal sum = 0;
            // With a representative year, a project counts that year once, while a finished
            // project counts it Dauer times, e.g. 1,000 over 5 years gives 5,000.
            if (RepraesentativesJahr == YesNoUndefined.Yes)
            {
                var jahr = Jahre[0] as Jahr;
                if (IsInProject)
                {
                    sum = jahr.SummeErgebnisEH;
                }
                else
                {
                    sum = jahr.SummeErgebnisEH * Dauer;
                }
            }
            else
            {

                foreach (Jahr jahr in Jahre)
                {
                    if (!jahr.IsEnabled)
                    {
                        // Years are summed only up to the first disabled one; enabled years after
                        // a gap are not counted.
                        break;
                    }
                    sum += jahr.SummeErgebnisEH;
                }
            }


            SummeErgebnisEH = sum;

            ((CurrencySumElement)Children.First(item => item.ID == "SummeErtraegeImErgebnishaushalt")).Sum = sum;
        }
    }
}
