/*
 * Holds six shared string selection lists and a collection type that keeps its items unique and
 * sorted. Add skips null items and items whose text is empty, appends each new item, then
 * bubble-sorts the whole list in place with Move, so bound views get move notifications rather
 * than a reset.
 */
using System;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.DataStructures {
    public static class AuswahllistenAEG {
        public static AEGObservableCollection<string> PersonalaufwandMaßnahme = new AEGObservableCollection<string>();
        public static AEGObservableCollection<string> PersonalaufwandTätigkeitsschritt = new AEGObservableCollection<string>();
        public static AEGObservableCollection<string> SonstBetrSachaufwandBezeichnung = new AEGObservableCollection<string>();
        public static AEGObservableCollection<string> WerkleistungenBezeichnung = new AEGObservableCollection<string>();
        public static AEGObservableCollection<string> TransferaufwandBezeichnung = new AEGObservableCollection<string>();
        public static AEGObservableCollection<string> ErträgeVerwaltungTransfersBezeichnung = new AEGObservableCollection<string>();
    }

    public class AEGObservableCollection<T> : ObservableCollection<T> {
        /// <summary>
        /// Each pass pushes the largest remaining item to index i. Items must implement IComparable
        /// or the cast throws. Example: [b, a] becomes [a, b] with one Move(0, 1).
        /// </summary>
        private void SortCollection() {
            for (var i = Count - 1; i >= 0; i--)
                for (var j = 1; j <= i; j++) {
                    var o1 = (IComparable)this[j - 1];
                    var o2 = (IComparable)this[j];
                    if (o1.CompareTo(o2) > 0) Move(j - 1, j);
                }
        }

        /// <summary>
        /// This hides rather than overrides the base Add, so calls through an
        /// ObservableCollection&lt;T&gt; reference skip the checks and the sort.
        /// </summary>
        public new void Add(T item) {
            if (item?.ToString().Equals("") == false)
                if (!Contains(item)) {
                    base.Add(item);
                    SortCollection();
                }
        }
    }
}
