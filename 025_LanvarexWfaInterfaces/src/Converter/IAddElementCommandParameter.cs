/*
 * Add command parameter: the element type to add below ParentElement, with a number and a data
 * list.
 */
using System;
using System.Collections.Generic;

namespace Lanvarex.Wfa.Interfaces.Converter
{
    public interface IAddElementCommandParameter : IModifyCommandParameter
    {
        List<object> Data { get; set; }
        int ElementNumber { get; set; }
        Type ElementTypeToAdd { get; set; }
    }
}
