/*
 * Identifies a module to delete by type id and base module Guid.
 */
using System;

namespace Lanvarex.Wfa.Interfaces.Models
{
    public interface IDeleteWfaModuleRequestedEventPayload
    {
        string ModelToBeDeletedTypeId { get; set; }
        Guid WfaBaseModuleGuid { get; set; }
    }
}
