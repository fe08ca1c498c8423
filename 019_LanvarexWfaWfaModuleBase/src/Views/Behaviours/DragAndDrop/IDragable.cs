/*
 * Drag source contract: DataType names the payload type, and Remove takes the dragged data out.
 */
using System;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours.DragAndDrop
{
    public interface IDragable
    {
        Type DataType { get; }
        void Remove(object data);
    }
}
