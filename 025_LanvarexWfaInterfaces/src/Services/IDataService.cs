/*
 * Loads and saves modules: a file or save location is read into module models, and views are
 * saved, saved under a new name or exported. It also imports modules, cancels exports, closes
 * modules, and lists the loaded modules by Guid.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Views;

namespace Lanvarex.Wfa.Interfaces.Services
{
    public interface IDataService
    {
        bool LastVorhabenWasUpdated { get; }
        Dictionary<Guid, string> LoadedWfaModules { get; set; }
        IWfaModuleModel CancelExport(IWfaModuleView view, IWfaModuleModel baseModel);
        void CloseWfaModule(IWfaModuleView view);
        bool ExportWfaModule(IWfaModuleView view, bool loadExportedWfaModule);
        IWfaModuleModel ImportWfaModule(IWfaModuleView view, IWfaModuleModel baseModel);
        List<IWfaModuleModel> Load();
        List<IWfaModuleModel> Load(string saveLocationToken);
        XmlDocument LoadXmlFile(string fileName);
        bool Save(List<IWfaModuleView> views);
        bool SaveAs(List<IWfaModuleView> views);
    }
}
