/*
 * Request payload for deleting a module: the target model's type-id string plus the base module's
 * Guid.
 */
using System;
using Lanvarex.Wfa.Interfaces.Models;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    public class DeleteWfaModuleRequestedEventPayload : IDeleteWfaModuleRequestedEventPayload
    {
        public string ModelToBeDeletedTypeId { get; set; }
        public Guid WfaBaseModuleGuid { get; set; }
    }
}
