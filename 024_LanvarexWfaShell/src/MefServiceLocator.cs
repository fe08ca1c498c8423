/*
 * Adapts a MEF CompositionContainer to the Common Service Locator: a lookup by type and key needs
 * exactly one matching export, while a lookup of all instances returns every export under the
 * type's contract name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using CommonServiceLocator;

namespace Lanvarex.Wfa.Shell
{
    public class MefServiceLocator : ServiceLocatorImplBase
    {
        private readonly CompositionContainer container;

        public MefServiceLocator(CompositionContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            // Single throws when there is no matching export or more than one, for example two
            // parts exporting one type under the same key.
            return this.container.GetExports(serviceType, null, key).Single().Value;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return this.container.GetExportedValues<object>(AttributedModelServices.GetContractName(serviceType));
        }
    }
}
