using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.DataStructures {
    public static class Extensions {
        // Through this extension hidden doublettes are avoided.
        public static void AddUnique<T>(this ObservableCollection<T> collection, T item) {
            if (!collection.Contains(item)) collection.Add(item);
        }
    }
}
