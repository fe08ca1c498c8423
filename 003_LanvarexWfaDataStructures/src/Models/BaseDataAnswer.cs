/*
 * Plain answer holding settable text; the list and nested answer types build on it.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.DataStructures.Models {
    public class BaseDataAnswer : IBaseDataAnswer {
        public string Text { get; set; }
    }
}
