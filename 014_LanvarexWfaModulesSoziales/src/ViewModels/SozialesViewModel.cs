using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Microsoft.Practices.Prism.Commands;
using Lanvarex.Wfa.Modules.Soziales.Properties;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Modules.Soziales.ViewModels {
    /// <summary>
    ///     <c>ViewModel</c> to edit <c>Soziales</c>.
    ///     Reference: <see cref="IWfaModuleModel" />
    /// </summary>
    public class SozialesViewModel : DynamicWfaModuleViewModel {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SozialesViewModel" /> class.
        /// </summary>
        public SozialesViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
            : base(model, siblingId) {
        }
    }
}
