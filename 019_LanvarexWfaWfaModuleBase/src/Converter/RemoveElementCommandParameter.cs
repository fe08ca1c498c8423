/*
 * Command argument naming the element to delete and the parent element it is removed from.
 */
using Lanvarex.Wfa.Interfaces.Converter;
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    public class RemoveElementCommandParameter:IRemoveElementCommandParameter
    {
        #region IRemoveElementCommandParameter Member

        public IElement ElementToDelete { get; set; }

        #endregion

        #region IModifyCommandParameter Member

        public IParentElement ParentElement { get; set; }

        #endregion
    }
}
