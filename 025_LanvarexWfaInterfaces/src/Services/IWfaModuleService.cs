/*
 * Central service over the loaded modules. It tracks the active view and the loaded models and
 * view models, and creates, loads, saves and closes modules. It renders documents and drafts, and
 * runs consistency checks for one page or for all modules. It opens the help and module management
 * dialogs, tells WFA and WFA Light apart, and lets one model query another by type id.
 */
using System.Collections.Generic;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.Views;

namespace Lanvarex.Wfa.Interfaces.Services
{
    public interface IWfaModuleService
    {
        IWfaModuleView ActiveView { get; set; }
        bool AreAnyWfaModulesLoaded { get; }
        WfaModuleExportState ExportStateOfCurrentWfaModule { get; }
        List<IWfaModuleModel> LoadedIWfaModuleModels { get; }
        List<IWfaModuleViewModel> LoadedIWfaModuleViewModels { get; }
        bool CloseActive();
        bool CloseAll();
        void CreateNewWfaBaseModule();
        object GetInformationFromWfaModule(IWfaModuleModel requestingModel, string queriedModelTypeId, string requestString);
        string GetSaveLocationToken(IWfaModuleViewModel viewModel);
        List<IWfaModuleView> GetSiblingViews(IWfaModuleView view);
        bool IsWFA();
        bool IsWFALight();
        void Load();
        void Load(string filename);
        void RenderFile(bool IsWfaLight, bool checkConsistency = true);
        void RenderFileDraft();
        void RenderTotalFileDraft();
        void RenderWfaModule();
        bool SaveActive();
        bool SaveAll();
        bool SaveAsActive();
        void ShowHelpAboutDialog();
        void ShowManageWfaModulesDialog();
        List<IWfaModuleModel> StandaloneKonsistenzpruefungGesamt(bool outDokGenerierung);
        void StandaloneKonsistenzpruefungSeite();
    }
}
