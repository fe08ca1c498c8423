/*
 * Drop target contract: Drop receives the data, with index -1 as the default when the caller gives
 * none.
 */
using System;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours.DragAndDrop
{
    public interface IDropable
    {
        Type DataType { get; }
        void Drop(object data, int index = -1);
    }
}
