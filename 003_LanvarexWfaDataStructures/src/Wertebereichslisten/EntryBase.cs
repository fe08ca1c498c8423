/*
 * Base class for value-range entries, plus an equality comparer that matches entries by CompareId.
 * CompareId defaults to the Id as text, so entries of different derived types with equal ids count
 * as equal.
 */
using System.Collections.Generic;

namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class EntryBase {
        private string _compareId;
        public int Id { get; set; }
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Falls back lazily: with Id 42 and nothing set, the first read stores and returns "42".
        /// Once stored, a later Id change is not reflected, while setting null or empty recomputes
        /// it from the current Id.
        /// </summary>
        public string CompareId {
            get {
                if (string.IsNullOrEmpty(_compareId)) _compareId = Id.ToString();
                return _compareId;
            }
            set => _compareId = value;
        }

        public bool IsEnabled { get; set; }

        public EntryBase() {
            IsEnabled = true;
        }
    }

    public class EntryBaseComparer : IEqualityComparer<EntryBase> {
        public bool Equals(EntryBase x, EntryBase y) {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;

            return x.CompareId == y.CompareId;
        }

        /// <summary>
        /// Hashes CompareId so that equal entries hash alike, as Dictionary and Distinct require.
        /// </summary>
        public int GetHashCode(EntryBase entryBase) {
            if (entryBase == null) return 0;

            return entryBase.CompareId.GetHashCode();
        }
    }
}
