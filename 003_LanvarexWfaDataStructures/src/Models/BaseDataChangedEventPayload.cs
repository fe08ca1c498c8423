/*
 * Mutable payload whose answer dictionary starts empty, so reads find an empty dictionary rather
 * than null.
 */
using System.Collections.Generic;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.DataStructures.Models {
    public class BaseDataChangedEventPayload : IBaseDataChangedEventPayload {
        public object WfaBaseModuleModel { get; set; }
        public Dictionary<string,IBaseDataAnswer> BaseDataAnswers { get; set; }

        /// <summary>
        /// The public setter lets callers replace the dictionary, even though the interface exposes
        /// only a getter.
        /// </summary>
        public BaseDataChangedEventPayload() {
            BaseDataAnswers = new Dictionary<string, IBaseDataAnswer>();
        }
    }
}
