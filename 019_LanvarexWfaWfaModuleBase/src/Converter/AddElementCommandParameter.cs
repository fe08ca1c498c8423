/*
 * Command argument describing an element to add: its type, its number, its parent and extra data.
 */
using System;
using System.Collections.Generic;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    public class AddElementCommandParameter : IAddElementCommandParameter
    {
        #region Constructors

        public AddElementCommandParameter()
        {
            // Starts as an empty list, so callers can add to Data without a null check.
            Data = new List<object>();
        }

        #endregion

        #region IAddElementCommandParameter

        public List<object> Data { get; set; }
        public int ElementNumber { get; set; }
        public Type ElementTypeToAdd { get; set; }
        public IParentElement ParentElement { get; set; }

        #endregion
    }
}
