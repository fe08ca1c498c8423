/*
 * Combines the string list inherited from BaseDataListAnswer with its own child answers; both
 * start empty.
 */
using System.Collections.Generic;

namespace Lanvarex.Wfa.DataStructures.Models {
    public class BaseDataNestedListAnswer : BaseDataListAnswer {
        public List<BaseDataAnswer> SubAnswers { get; set; }

        public BaseDataNestedListAnswer() {
            SubAnswers = new List<BaseDataAnswer>();
        }
    }
}
