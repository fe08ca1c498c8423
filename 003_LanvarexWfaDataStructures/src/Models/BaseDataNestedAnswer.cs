/*
 * Answer that holds child answers, starting with an empty list, so answers can nest into a tree.
 */
using System.Collections.Generic;

namespace Lanvarex.Wfa.DataStructures.Models {
    public class BaseDataNestedAnswer : BaseDataAnswer {
        public List<BaseDataAnswer> SubAnswers { get; set; }

        public BaseDataNestedAnswer() {
            SubAnswers = new List<BaseDataAnswer>();
        }

    }
}
