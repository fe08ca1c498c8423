/*
 * Answer that adds a string list to the text; the list starts empty so items can be added at once.
 */
using System.Collections.Generic;

namespace Lanvarex.Wfa.DataStructures.Models {
    public class BaseDataListAnswer : BaseDataAnswer {
        public List<string> List { get; set; }

        public BaseDataListAnswer() {
            List = new List<string>();
        }
    }
}
