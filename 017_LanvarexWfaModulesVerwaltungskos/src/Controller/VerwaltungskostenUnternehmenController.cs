/*
 * Registers the Verwaltungskosten-Unternehmen module with Prism's MEF module export and supplies
 * its identity: a well-known Guid and the type id "3500", the same id the module's model reports.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Controller;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Controller
{
    [ModuleExport(typeof(VerwaltungskostenUnternehmenController))]
    public class VerwaltungskostenUnternehmenController : WfaModuleController
    {
        public override Guid Guid { get { return WellKnownNames.VerwaltungskostenUnternehmenModulGuid; } }
        public override string TypeId { get { return "3500"; } }
    }
}
