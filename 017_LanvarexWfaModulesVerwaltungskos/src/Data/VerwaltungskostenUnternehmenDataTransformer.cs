using System.Diagnostics.CodeAnalysis;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire;
using Microsoft.Practices.Prism;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Data
{
    /// <summary>
    /// Definiert die <see cref="VerwaltungskostenUnternehmenDataTransformer"/> Klasse.
    /// </summary>
    public class VerwaltungskostenUnternehmenDataTransformer : DynamicWfaModuleDataTransformer
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="VerwaltungskostenUnternehmenDataTransformer"/> Klasse.
        /// </summary>
        /// <param name="moduleController">The module controller.</param>
        public VerwaltungskostenUnternehmenDataTransformer(IWfaModuleController moduleController) : base(moduleController) { }
    }
}
