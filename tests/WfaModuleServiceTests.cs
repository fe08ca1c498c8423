/*
 * Drives WfaModuleService only through the event aggregator, the region manager and DataService.
 * The constructor registers controllers for a base-module type and a module type, shows one base
 * and one dependent module under one sibling id in the main region, and makes the dependent one
 * active. The tests then cover the combined consistency check, the save location token, the export
 * state of the active module, closing the active project and loading a file that is already open.
 * WfaSiblingIdManager is used through static calls, so its ids are shared across tests; Dispose
 * and the tests give back every id they draw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Data;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    // The views, view models and models are plain stand-ins (WPF views do not load under Mono); they
    // reach WfaModuleService as the program's do: through WfaModuleLoadedEvent and the main region.
    public class WfaModuleServiceTests : IDisposable
    {
        private readonly EventAggregator events = new EventAggregator();
        private readonly RegionManager regionManager = new RegionManager();
        /// <summary>
        /// Its LoadedWfaModules maps a model's Guid to a file path; the tests write it directly.
        /// </summary>
        private readonly DataService.DataService dataService;
        private readonly WfaModuleService.WfaModuleService service;
        private readonly WfaSiblingId siblingId;
        private readonly Ansicht basis;
        private readonly Ansicht modul;

        public WfaModuleServiceTests()
        {
            // The main region has to exist before Zeige adds views to it.
            regionManager.Regions.Add(new Region(RegionNames.MainRegion));
            var services = TestSupport.Dienste(events);
            services.Add(typeof(IRegionManager), regionManager);
            services.Add(typeof(IModuleManager), new ModuleManager(null));
            dataService = new DataService.DataService();
            // The service is built before any event is published, so the controllers and views
            // announced below reach it.
            service = new WfaModuleService.WfaModuleService(dataService, null);
            events.GetEvent<WfaModuleControllerInitializedEvent>().Publish(new Controller(typeof(Basismodell)));
            events.GetEvent<WfaModuleControllerInitializedEvent>().Publish(new Controller(typeof(Modell)));

            // Both modules share this id, which groups them as the one project that CloseActive
            // closes.
            siblingId = WfaSiblingIdManager.GetNextWfaSiblingId();
            basis = Zeige(new Basismodell());
            // The dependent module points at the base module's model.
            modul = Zeige(new Modell("4000", "Gleichstellung") { BaseModule = (Basismodell)basis.ViewModel.Model });
            // Makes the dependent module the active one, which ExportStateOfCurrentWfaModule
            // reads.
            events.GetEvent<ActiveIWfaModuleViewModelChangedEvent>().Publish(modul.ViewModel);
        }

        public void Dispose()
        {
            // Gives back the id drawn in the constructor so the next test can draw it again.
            WfaSiblingIdManager.ReleaseSiblingId(siblingId);
        }

        // As CreateViewModelAndView shows a module: its view model announces itself, its view joins the main region.
        private Ansicht Zeige(Modell model)
        {
            // DisplayedModuleName starts as the model's name; the save-location test checks how it
            // changes.
            var view = new Ansicht { ViewModel = new AnsichtModell { Model = model, SiblingId = siblingId, DisplayedModuleName = model.Name } };
            events.GetEvent<WfaModuleLoadedEvent>().Publish(view.ViewModel);
            regionManager.AddToRegion(RegionNames.MainRegion, view);
            return view;
        }

        [Fact]
        public void ConsistencyCheckHandsOnThePreparedModelsOfTheActiveProjectWhenEveryDependencyIsMet()
        {
            // Module 4000 declares dependencies on 1000 and 6000; the last event for 6000 carries
            // false.
            events.GetEvent<ModuleDependencyChangedEvent>().Publish(new ModuleDependency("4000", "1000", "Allgemeiner Teil", true));
            events.GetEvent<ModuleDependencyChangedEvent>().Publish(new ModuleDependency("4000", "6000", "Gesamtwirtschaft", true));
            events.GetEvent<ModuleDependencyChangedEvent>().Publish(new ModuleDependency("4000", "6000", "Gesamtwirtschaft", false));

            var models = service.StandaloneKonsistenzpruefungGesamt(false);

            // Both models come back, the base first, and PrepareForRender was called on each,
            // since that alone sets Vorbereitet.
            Assert.Equal(new[] { basis.ViewModel.Model, modul.ViewModel.Model }, models);
            Assert.All(models, model => Assert.True(((Modell)model).Vorbereitet));
        }

        [Fact]
        public void SaveLocationTokenIsTheModulesOwnFileElseTheOneOnItsBaseModulesTab()
        {
            const string datei = @"C:\Vorhaben\Gebuehrengesetz.wf";
            // Both views are mapped to the same file.
            events.GetEvent<SaveLocationChangedEvent>().Publish(new Dictionary<IWfaModuleView, string> { { modul, datei }, { basis, datei } });

            // Only the base module's tab name gains the file name; the dependent module keeps its
            // own name.
            Assert.Equal(datei + " - Allgemeiner Teil", basis.ViewModel.DisplayedModuleName);
            Assert.Equal("Gleichstellung", modul.ViewModel.DisplayedModuleName);
            // With no entry of its own in LoadedWfaModules, the module's token is the file shown
            // on its base module's tab.
            Assert.Equal(datei, service.GetSaveLocationToken(modul.ViewModel));

            // An entry under the module's model Guid takes precedence over the base module's file.
            dataService.LoadedWfaModules[modul.ViewModel.Model.Guid] = @"C:\Export\Gleichstellung.wf2";
            Assert.Equal(@"C:\Export\Gleichstellung.wf2", service.GetSaveLocationToken(modul.ViewModel));
        }

        [Fact]
        public void ExportStateOfTheActiveModuleFollowsItsExportIdAndWhetherItsTabCanBeClosed()
        {
            // ExportId starts as the empty Guid, which gives NotExported.
            Assert.Equal(WfaModuleExportState.NotExported, service.ExportStateOfCurrentWfaModule);

            modul.ViewModel.Model.ExportId = Guid.NewGuid();
            Assert.Equal(WfaModuleExportState.Exported, service.ExportStateOfCurrentWfaModule);

            modul.ViewModel.IsCloseable = true;
            // A closeable tab turns Exported into IntegratedExported.
            Assert.Equal(WfaModuleExportState.IntegratedExported, service.ExportStateOfCurrentWfaModule);
        }

        [Fact]
        public void ClosingTheActiveProjectClosesAllItsModulesForgetsItsFileAndFreesItsSiblingId()
        {
            // Records the project's file under the base model's Guid, giving closing an entry to
            // remove.
            dataService.LoadedWfaModules[basis.ViewModel.Model.Guid] = @"C:\Vorhaben\Gebuehrengesetz.wf";

            Assert.True(service.CloseActive());

            Assert.Empty(regionManager.Regions[RegionNames.MainRegion].Views);
            Assert.False(service.AreAnyWfaModulesLoaded);
            Assert.Empty(dataService.LoadedWfaModules);
            // The released id is the next one drawn; it stays drawn here, and Dispose gives it
            // back.
            Assert.Equal(siblingId, WfaSiblingIdManager.GetNextWfaSiblingId());
        }

        [Fact]
        public void OpeningAProjectThatIsAlreadyOpenLeavesNoSiblingIdTaken()
        {
            const string datei = @"C:\Vorhaben\Gebuehrengesetz.wf";
            dataService.LoadedWfaModules[basis.ViewModel.Model.Guid] = datei;
            // Drawing and at once releasing an id shows which id is next free.
            var frei = WfaSiblingIdManager.GetNextWfaSiblingId();
            WfaSiblingIdManager.ReleaseSiblingId(frei);

            service.Load(datei);

            // Loading a file already recorded in LoadedWfaModules leaves the same id next free, so
            // the load keeps no sibling id.
            Assert.Equal(frei, WfaSiblingIdManager.GetNextWfaSiblingId());
            WfaSiblingIdManager.ReleaseSiblingId(frei);
        }

        /// <summary>
        /// PrepareForRender sets Vorbereitet, the only state the consistency test reads; Guid is
        /// new per instance and serves as the key in LoadedWfaModules.
        /// </summary>
        private class Modell : IWfaModuleModel
        {
            public Modell(string typeId, string name)
            {
                TypeId = typeId;
                Name = name;
            }

            public bool Vorbereitet { get; private set; }
            public IWfaBaseModuleModel BaseModule { get; set; }
            public IParentElement Data { get; set; }
            public Guid ExportId { get; set; }
            public Guid Guid { get; } = Guid.NewGuid();
            public bool IsLoading { get; set; }
            public bool IsReadOnly { get; set; }
            public string Name { get; }
            public SaveState SaveState { get; set; } = SaveState.Saved;
            public string TypeId { get; }
            public void ActivateModelPropertyChangedEventHandler() { }
            public string CheckConsistency() => Environment.NewLine;
            public object GetInformation(string requestString) => null;
            public void HandleBaseDataChanged(IBaseDataChangedEventPayload payload) { }
            public void InitializeBaseData(IParentElement BaseData) { }
            public void InitializeModel(object initializationData) { }
            public void PrepareForRender() => Vorbereitet = true;
            public void PrepareForSave() { }
        }

        /// <summary>
        /// TypeId 1000 matches the dependency target in the consistency test; the base-module hooks
        /// do nothing.
        /// </summary>
        private class Basismodell : Modell, IWfaBaseModuleModel
        {
            public Basismodell() : base("1000", "Allgemeiner Teil") { }

            public int HashID => 0;
            public void HandleBaseDataAreAboutToBeProcessed() { }
            public void HandleNewWfaModuleLoaded(IWfaModuleModel model) { }
            public void LockBaseData() { }
            public void LockWfaModuleChoiceBlock(IWfaModuleModel model) { }
            public void UnlockBaseData() { }
            public void UnlockWfaModuleChoiceBlock(IWfaModuleModel model, List<IWfaModuleModel> otherModels) { }
        }

        private class AnsichtModell : IWfaModuleViewModel
        {
            public IQuestionnairePage CurrentQuestionnairePage { get; set; }
            public string DisplayedModuleName { get; set; }
            /// <summary>
            /// Feeds Ansicht.HasViewModelAndModel.
            /// </summary>
            public bool HasModel => Model != null;
            public bool IsActive { get; set; }
            public bool IsCloseable { get; set; }
            public IWfaModuleModel Model { get; set; }
            public ICollectionView QuestionnairePageViews => null;
            public WfaSiblingId SiblingId { get; set; }
            public void HandleBaseDataChanged(IBaseDataChangedEventPayload payload) { }
            public void PrepareForClose() { }
        }

        private class Ansicht : IWfaModuleView
        {
            public bool HasViewModelAndModel => ViewModel != null && ViewModel.HasModel;
            public IWfaModuleViewModel ViewModel { get; set; }
        }

        /// <summary>
        /// Gives the service only the model type and a DynamicWfaModuleDataTransformer over itself;
        /// the model, view and view-model factories throw NotSupportedException, so any path that
        /// calls them fails the test.
        /// </summary>
        private class Controller : IWfaModuleController
        {
            private readonly Type modelType;

            public Controller(Type modelType)
            {
                this.modelType = modelType;
            }

            public Guid Guid => Guid.Empty;
            public string TypeId => null;
            public IWfaModuleDataTransformer CreateIWfaModuleDataTransformer() => new DynamicWfaModuleDataTransformer(this);
            public IWfaModuleModel CreateIWfaModuleModelInstance() => throw new NotSupportedException();
            public IWfaModuleView CreateIWfaModuleViewInstance(IWfaModuleViewModel viewModel) => throw new NotSupportedException();
            public IWfaModuleViewModel CreateIWfaModuleViewModelInstance(IWfaModuleModel model, WfaSiblingId siblingId) => throw new NotSupportedException();
            public Type GetIWfaModuleModelType() => modelType;
        }
    }
}
