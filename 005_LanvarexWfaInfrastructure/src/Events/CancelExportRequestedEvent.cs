/*
 * Prism event carrying the module view model whose export should be cancelled.
 */
using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    public class CancelExportRequestedEvent :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
