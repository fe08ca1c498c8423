/*
 * Model of a base module: it learns of newly loaded modules and of base data about to be
 * processed, and locks or unlocks its base data and module choice blocks.
 */
using System.Collections.Generic;

namespace Lanvarex.Wfa.Interfaces.Models
{
    public interface IWfaBaseModuleModel : IWfaModuleModel
    {
        int HashID { get; }
        void HandleBaseDataAreAboutToBeProcessed();
        void HandleNewWfaModuleLoaded(IWfaModuleModel model);
        void LockBaseData();
        void LockWfaModuleChoiceBlock(IWfaModuleModel model);
        void UnlockBaseData();
        void UnlockWfaModuleChoiceBlock(IWfaModuleModel model, List<IWfaModuleModel> otherModels);
    }
}
