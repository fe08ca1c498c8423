/*
 * Keeps quick-scan expense data in static fields that outlive each window, so every call to
 * GetQuickScanResult builds a fresh QuickScanNeu seeded with the previously confirmed entries. The
 * static constructor stores the default percentage. Each call copies the percentage, the personnel
 * rows and the further expense rows into the new window and shows it modally over the main window.
 * On confirmation it stores the non-empty rows back and returns the window's total. Cancelling
 * leaves the stored state unchanged and returns decimal.MinValue.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Windows;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs {
    public static class QuickScanWrapper {

        /// <summary>
        /// Holds the most recently created window and is replaced on every call.
        /// </summary>
        public static QuickScanNeu quickScan;

        private static BetrieblicherSachaufwand betrieblicherSachaufwand = null;
        private static ObservableCollection<Personalaufwand> personalaufwendungen = null;
        private static ObservableCollection<WeitererAufwand> weitereAufwendungen = null;

        static QuickScanWrapper() {
            betrieblicherSachaufwand = new BetrieblicherSachaufwand();
            betrieblicherSachaufwand.Prozentsatz = BetrieblicherSachaufwand.DefaultProzentsatz;
            // The default percentage goes into both the property and the first question's answer
            // so the two agree from the start.
            betrieblicherSachaufwand.Questions[0].SetAnswer(BetrieblicherSachaufwand.DefaultProzentsatz);
            personalaufwendungen = new ObservableCollection<Personalaufwand>();
            weitereAufwendungen = new ObservableCollection<WeitererAufwand>();
        }

        public static decimal GetQuickScanResult() {
            // decimal.MinValue is the sentinel that tells the caller the window was not confirmed.
            decimal result = decimal.MinValue;

            quickScan = new QuickScanNeu();
            quickScan.BetrieblicherSachaufwand.Questions[0].SetAnswer(betrieblicherSachaufwand.Prozentsatz);
            quickScan.BetrieblicherSachaufwand.Prozentsatz = betrieblicherSachaufwand.Prozentsatz;

            if (personalaufwendungen.Count > 0) {
                foreach (Personalaufwand personalaufwand in personalaufwendungen) {
                    // Each stored row is written into the window's current last row before
                    // AddPersonalaufwand is called. Last throws if the list is empty, and
                    // decimal.Parse throws on text that is not a number in the current culture.
                    quickScan.Personalaufwendungen.Last().Questions[0].SetAnswer(((IElement)personalaufwand.Questions[0]).Value);
                    quickScan.Personalaufwendungen.Last().Verwendungsgruppe = personalaufwand.Verwendungsgruppe;
                    quickScan.Personalaufwendungen.Last().Questions[1].SetAnswer(decimal.Parse(((IElement)personalaufwand.Questions[1]).Value));
                    quickScan.Personalaufwendungen.Last().DurchschnittlicherPersonalaufwand = personalaufwand.DurchschnittlicherPersonalaufwand;
                    quickScan.Personalaufwendungen.Last().Questions[2].SetAnswer(decimal.Parse(((IElement)personalaufwand.Questions[2]).Value));
                    quickScan.Personalaufwendungen.Last().Vbae = personalaufwand.Vbae;
                    quickScan.Personalaufwendungen.Last().UpdateDurchschnittlicherPersonalaufwand();
                    // The averages and the row calculations are refreshed after the copy so the
                    // row shows values derived from the copied answers.
                    quickScan.Personalaufwendungen.Last().UpdateCalculations();
                    quickScan.AddPersonalaufwand();
                }
            }

            if (weitereAufwendungen.Count > 0) {
                foreach (WeitererAufwand weitererAufwand in weitereAufwendungen) {
                    quickScan.WeitereAufwendungen.Last().Questions[0].SetAnswer(decimal.Parse(((IElement)weitererAufwand.Questions[0]).Value));
                    quickScan.WeitereAufwendungen.Last().Gesamtaufwand = weitererAufwand.Gesamtaufwand;
                    quickScan.AddWeitererAufwand();
                }
            }
            // Totals are recomputed only after every row has been copied.
            quickScan.UpdateCalculations();

            quickScan.Owner = Application.Current.MainWindow;
            quickScan.ShowInTaskbar = false;
            quickScan.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (quickScan.ShowDialog() == true) {

                betrieblicherSachaufwand.Prozentsatz = quickScan.BetrieblicherSachaufwand.Prozentsatz;

                // The stored lists are replaced by the window's own row objects, minus empty ones,
                // and the next call copies from these.
                personalaufwendungen.Clear();
                foreach (Personalaufwand personalaufwand in quickScan.Personalaufwendungen) {
                    if (!personalaufwand.IsEmpty) {
                        personalaufwendungen.Add(personalaufwand);
                    }
                }

                weitereAufwendungen.Clear();
                foreach (WeitererAufwand weitererAufwand in quickScan.WeitereAufwendungen) {
                    if (!weitererAufwand.IsEmpty) {
                        weitereAufwendungen.Add(weitererAufwand);
                    }
                }
                // The total is read only on confirmation; otherwise the sentinel stays.
                result = quickScan.AufwendungenEHGesamt;
            }

            return result;
        }

    }
}
