/*
 * Contract of a module's model: the questionnaire root in Data, its identity (Guid, TypeId,
 * ExportId, Name), its base module, and loading, read-only and save states. It also offers the
 * steps to initialize it, to take base data and its changes, to check consistency, to answer
 * information requests, and to prepare for rendering and saving.
 */
using System;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.Models
{
    public interface IWfaModuleModel
    {
        IWfaBaseModuleModel BaseModule { get; set; }
        IParentElement Data { get; set; }
        Guid ExportId { get; set; }
        Guid Guid { get; }
        bool IsLoading { get; set; }
        bool IsReadOnly { get; set; }
        string Name { get; }
        SaveState SaveState { get; set; }
        string TypeId { get; }
        void ActivateModelPropertyChangedEventHandler();
        string CheckConsistency();
        object GetInformation(string requestString);
        void HandleBaseDataChanged(IBaseDataChangedEventPayload payload);
        void InitializeBaseData(IParentElement BaseData);
        void InitializeModel(object initializationData);
        void PrepareForRender();
        void PrepareForSave();
    }
}
