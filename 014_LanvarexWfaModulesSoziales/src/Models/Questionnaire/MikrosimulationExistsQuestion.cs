using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Soziales.Models.Questionnaire
{
    /// <summary>
    /// The question to determine if the data of the Mikrosimulation module are available
    /// </summary>
    public class MikrosimulationExistsQuestion : YesNoUnknownQuestion
    {
        /// <summary>
        /// Yes/No/Unknown choice whose button labels read as with or without the microsimulation.
        /// </summary>
        public MikrosimulationExistsQuestion()
            : base()
        {
            this.NoButtonText = "Ohne die Mikrosimulation";
            this.YesButtonText = "Mit der Mikrosimulation";
        }
    }
}
