/*
 * Drives the general-part base module of an assessment: it builds the profile, estimate, light and
 * full questionnaire sections, and turns yes/no answers on module choice questions into requests
 * to create or delete dependent modules, which it publishes through the event aggregator. Answer
 * changes flow through the overridden property-changed handler. That handler works out the
 * affected module type IDs, narrows deletions to modules actually loaded under this base module,
 * asks the user to confirm, and then broadcasts the changed base data. A flag shared between the
 * handler and the confirmation step keeps a reverted answer from re-entering the handler. Lock and
 * unlock methods toggle a fixed set of profile questions and the module choice block, and Erfolg
 * is a numbered, deletable pair of start-value and target-value questions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Reflection;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Modules.Basis.Events;
using Lanvarex.Wfa.Modules.Basis.Util;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.RenderDocx;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.Modules.Basis.Rendering;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.DialogService;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    /// <summary>
    /// Base module of an assessment; dependent modules point back to it through their BaseModule,
    /// and deletions are matched against its Guid.
    /// </summary>
    public class BasisModel : WfaModuleModel, IWfaBaseModuleModel, IWfaModuleModel, IWfaModuleRenderDocx
    {
        #region beforeQuestionnaire

        public override string Name
        {
            get { return "Allgemeiner Teil"; }
        }

        public override string TypeId
        {
            get { return "1000"; }
        }

        public ProfilDesVorhabens ProfilDesVorhabens
        {
            get;
            private set;
        }

        public Abschaetzung Abschaetzung
        {
            get;
            private set;
        }

        public WfaLight WfaLight
        {
            get;
            private set;
        }

        public Wfa Wfa
        {
            get;
            private set;
        }

        /// <summary>
        /// IDs of direct ProfilDesVorhabens children that LockBaseData disables and UnlockBaseData
        /// re-enables; filled once in the constructor.
        /// </summary>
        private List<string> LockableQuestionsIDs;
        /// <summary>
        /// Set only while DeleteModules reverts a declined answer, so the Answer change caused by
        /// that revert is ignored by the module choice branch instead of creating modules again.
        /// </summary>
        private bool skipModelPropertyChangedHandling;
        /// <summary>
        /// Maps a module type ID to the GUID, display name and controller name used in create and
        /// delete requests and in the confirmation text; an ID not listed here makes CreateModule
        /// and DeleteModule throw from Single, and DeleteModules throw a KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, ModuleData> allModules = new Dictionary<string, ModuleData>()
        {
            {"1000", new ModuleData() {TypeId = "1000", ModulGuid = WellKnownNames.BasisModulGuid, ModuleName = "Allgemeiner Teil", ControllerName = "BasisController"}},
            {"2000", new ModuleData() {TypeId = "2000", ModulGuid = WellKnownNames.FinanzenModulGuid, ModuleName = "Finanzielle Auswirkungen", ControllerName = "FinanzenController"}},
            {"3000", new ModuleData() {TypeId = "3000", ModulGuid = WellKnownNames.VerwaltungskostenBuergerModulGuid, ModuleName = "Verwaltungskosten für Bürger/innen", ControllerName = "VerwaltungskostenBuergerController"}},
            {"3500", new ModuleData() {TypeId = "3500", ModulGuid = WellKnownNames.VerwaltungskostenUnternehmenModulGuid, ModuleName = "Verwaltungskosten für Unternehmen", ControllerName = "VerwaltungskostenUnternehmenController"}},
            {"4000", new ModuleData() {TypeId = "4000", ModulGuid = WellKnownNames.GleichstellungModulGuid, ModuleName = "Gleichstellung", ControllerName = "GleichstellungController"}},
            {"5000", new ModuleData() {TypeId = "5000", ModulGuid = WellKnownNames.MikrooekonomieModulGuid, ModuleName = "Unternehmen", ControllerName = "MikrooekonomieController"}},
            {"6000", new ModuleData() {TypeId = "6000", ModulGuid = WellKnownNames.MakrooekonomieModulGuid, ModuleName = "Gesamtwirtschaft", ControllerName = "MakrooekonomieController"}},
            {"7000", new ModuleData() {TypeId = "7000", ModulGuid = WellKnownNames.SozialesModulGuid, ModuleName = "Soziales", ControllerName = "SozialesController"}},
            {"8000", new ModuleData() {TypeId = "8000", ModulGuid = WellKnownNames.KinderJugendModulGuid, ModuleName = "Kinder und Jugend", ControllerName = "KinderJugendController"}},
            {"9000", new ModuleData() {TypeId = "9000", ModulGuid = WellKnownNames.KonsumentenschutzModulGuid, ModuleName = "Konsumentenschutzpolitik", ControllerName = "KonsumentenschutzController"}},
            {"6500", new ModuleData() {TypeId = "6500", ModulGuid = WellKnownNames.UmweltModulGuid, ModuleName = "Umwelt", ControllerName = "UmweltController"}}
        };

        public BasisModel()
        {
            LockableQuestionsIDs = new List<string>(); //for lockmanagement
            LockableQuestionsIDs.Add("Vorhabensbezeichnung");
            LockableQuestionsIDs.Add("Vorhabensart");
            LockableQuestionsIDs.Add("Einbringende_Stelle");
            LockableQuestionsIDs.Add("Laufendes_Finanzjahr");
            LockableQuestionsIDs.Add("Jahr_Begutachtung");
            LockableQuestionsIDs.Add("Jahr_Inkrafttretung");
        }

        protected override void WfaModuleModel_ModelPropertyChangedEvent(object sender, Lanvarex.Wfa.DataStructures.ClassicEvents.ModelPropertyChangedEventArgs e)
        {
            base.WfaModuleModel_ModelPropertyChangedEvent(sender, e);

            // Only answer changes matter; other property notifications stop here, after the base
            // class has handled them.
            if (e.PropertyName != "Answer") return;

            if ((e.Model as ModelBase).Category == ModelCategory.ModuleChoiceBlock)
            {
                if (skipModelPropertyChangedHandling)
                {
                    return;
                }

                // The current fiscal year is passed as initialization data to every module created
                // during this call.
                short zReferenz_Jahr = GetLaufendesFinanzjahr();

                List<string> modulesToDelete = new List<string>();
                WfaModuleChoiceQuestion question = (WfaModuleChoiceQuestion)e.Model;

                // This question gates the questions listed after it. Answering it adds or removes
                // the modules that later yes-answered questions ask for, except modules already
                // required by a yes answer earlier in the list. Example: an earlier yes for 2000
                // and later yeses for 2000 and 7000 mean only 7000 is created or marked for
                // deletion.
                if (question.ID == "Abschaetzung_NatuerlichePersonen")
                {

                    int index = Abschaetzung.Questions.IndexOf(question);

                    var unchangedModules = Abschaetzung.Questions.Take(index).OfType<WfaModuleChoiceQuestion>().Where(q => q.YesIsChecked == true).SelectMany(q => q.ModuleTypeIds).Distinct();
                    var changedModules = Abschaetzung.Questions.Skip(index + 1).OfType<WfaModuleChoiceQuestion>().Where(q => q.YesIsChecked == true).SelectMany(q => q.ModuleTypeIds).Distinct();
                    var modulesToCreate = changedModules.Where(mod => !unchangedModules.Contains(mod));

                    // If neither yes nor no is checked, nothing is created or deleted.
                    if (question.YesIsChecked == true)
                    {
                        foreach (string modID in modulesToCreate)
                        {
                            CreateModule(modID, zReferenz_Jahr);
                        }
                    }
                    else if (question.NoIsChecked == true)
                    {
                        modulesToDelete = modulesToCreate.ToList();
                    }
                }
                else
                {

                    foreach (string moduleTypeId in question.ModuleTypeIds)
                    {
                        // A module is created or deleted only when no other visible question
                        // listing it is answered yes, so a module shared by two questions stays as
                        // long as either says yes. Example: both questions list 4000 and the other
                        // is on yes; answering this one no leaves 4000 in place.
                        if (!Abschaetzung.Questions.OfType<WfaModuleChoiceQuestion>().Any(q => q != question && q.IsVisible && q.ModuleTypeIds.Contains(moduleTypeId) && q.YesIsChecked == true))
                        {
                            if (question.YesIsChecked == true)
                            {
                                CreateModule(moduleTypeId, zReferenz_Jahr);
                            }
                            else if (question.NoIsChecked == true)
                            {
                                modulesToDelete.Add(moduleTypeId);
                            }
                        }
                    }
                }


                // Deletion is narrowed to modules really loaded under this base module before the
                // user is asked; if that leaves nothing, DeleteModules returns true without a
                // dialog.
                if (modulesToDelete.Count > 0)
                {
                    RemoveNotLoadedModules(modulesToDelete);

                    // On a declined deletion the answer has already been reset to yes, and
                    // returning here skips publishing base data.
                    if (!DeleteModules(modulesToDelete, question))
                        return;
                }

                // Publishes the answers of every estimate question after a creation or a confirmed
                // deletion.
                RaiseBaseDataChangedEvent();

            }
            else if ((e.Model as ModelBase).Category == ModelCategory.Question || (e.Model as ModelBase).Category == ModelCategory.Inputs)
            {
                // Raise Basedata Change Event if the user answers any question at any questionnaire
                BaseDataChangedEventPayload BaseDataObjectsPayload = new BaseDataChangedEventPayload();
                // Only the single changed element is sent, keyed by its ID, with its current Value
                // as text.
                BaseDataAnswer BaseDataAnswer1 = new BaseDataAnswer();
                BaseDataAnswer1.Text = (e.Model as Element).Value;
                BaseDataObjectsPayload.WfaBaseModuleModel = this;
                BaseDataObjectsPayload.BaseDataAnswers.Add(e.Model.ID, BaseDataAnswer1);

                this.LogService.LogMessage(this.LogService.GetCallerInfoString(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Die Änderung der Basisdaten wird bekanntgegeben.");
                this.EventAggregator.GetEvent<BaseDataChangedEvent>().Publish(BaseDataObjectsPayload);
            }
        }

        /// <summary>
        /// Publishes a request for a new module, carrying the whole Data tree, this instance as
        /// base module, the given initialization data, and the controller GUID and name taken from
        /// allModules.
        /// </summary>
        internal void CreateModule(string moduleTypeId, object initializationData = null)
        {
            // Single throws InvalidOperationException when the type ID is not in allModules.
            ModuleData moduleObject = allModules.Single(m => m.Key == moduleTypeId).Value;

            NewWfaModuleRequestedEventPayload ev = new NewWfaModuleRequestedEventPayload()
            {
                BaseData = GetBaseData(),
                InitializationData = initializationData,
                BaseModule = this,
                WfaModuleControllerGuid = moduleObject.ModulGuid,
                WfaModuleControllerName = moduleObject.ControllerName
            };

            LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Erstellen von " + moduleObject.ModuleName + " angefordert.");
            EventAggregator.GetEvent<NewWfaModuleRequestedEvent>().Publish(ev);
        }

        /// <summary>
        /// Removes, in place, every type ID that has no loaded module whose BaseModule has this
        /// instance's Guid, so modules of other base module instances, or modules never created,
        /// are not offered for deletion.
        /// </summary>
        void RemoveNotLoadedModules(List<string> modulesToDelete)
        {
            if (modulesToDelete.Count > 0)
            {
                var wfaModuleService = ServiceLocator.Current.GetInstance<IWfaModuleService>();

                string[] loadedModules = wfaModuleService.LoadedIWfaModuleModels.Where(m => m.BaseModule != null && m.BaseModule.Guid == Guid).Select(m => m.TypeId).ToArray();
                modulesToDelete.RemoveAll(type => !loadedModules.Contains(type));
            }
        }

        /// <summary>
        /// Asks the user to confirm deleting the listed modules and publishes a delete request for
        /// each one on confirmation. Returns false only when the user declines; an empty list
        /// returns true.
        /// </summary>
        bool DeleteModules(List<string> modulesToDelete, WfaModuleChoiceQuestion question)
        {
            if (modulesToDelete.Count > 0)
            {
                string moduleNames;

                if (modulesToDelete.Count == 1)
                    moduleNames = string.Format(Resources.ConfirmDeleteWfaModule, allModules[modulesToDelete[0]].ModuleName);
                else
                {
                    // For two or more modules the names are joined and the last separator becomes
                    // ' und '. Example: Soziales, Umwelt and Gleichstellung join to Soziales',
                    // 'Umwelt', 'Gleichstellung. The last "', '" starts at i, so Substring(0, i +
                    // 1) keeps its quote and Substring(i + 3) starts at the next opening quote,
                    // giving Soziales', 'Umwelt' und 'Gleichstellung.
                    moduleNames = string.Join("', '", modulesToDelete.Select(typeId => allModules[typeId].ModuleName));
                    int i = moduleNames.LastIndexOf("', '");
                    if (i > -1)
                        moduleNames = moduleNames.Substring(0, i + 1) + " und " + moduleNames.Substring(i + 3);
                    moduleNames = string.Format(Resources.ConfirmDeleteWfaModules, moduleNames);
                }

                var dlg = new DialogService.DialogService();
                bool delete = dlg.ShowYesNoDialog(moduleNames, "Aktion bestätigen", "_Nein", "_Ja");
                // Modules are deleted only when the dialog returns true.
                if (delete)
                {
                    foreach (string moduleTypeId in modulesToDelete)
                        DeleteModule(moduleTypeId);
                }
                else
                {
                    // On a decline the answer goes back to yes with the skip flag set, so the
                    // handler does not treat the reset as a new yes and create modules.
                    skipModelPropertyChangedHandling = true;
                    question.Answer = true;
                    question.YesIsChecked = true;
                    question.NoIsChecked = false;
                    skipModelPropertyChangedHandling = false;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Publishes a request to delete the module of this type that belongs to this base module,
        /// identified by the type ID and this instance's Guid.
        /// </summary>
        private void DeleteModule(string moduleTypeId)
        {
            ModuleData moduleObject = allModules.Single(m => m.Key == moduleTypeId).Value;

            DeleteWfaModuleRequestedEventPayload ev = new DeleteWfaModuleRequestedEventPayload()
            {
                ModelToBeDeletedTypeId = moduleTypeId,
                WfaBaseModuleGuid = Guid
            };

            LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Löschen von " + moduleObject.ModuleName + " angefordert.");
            EventAggregator.GetEvent<DeleteWfaModuleRequestedEvent>().Publish(ev);
        }
        #endregion

        #region IWfaBaseModuleModel Members

        /// <summary>
        /// Forwards to the profile section, so it can only be read after InitializeModel has
        /// created ProfilDesVorhabens.
        /// </summary>
        public int HashID
        {
            get { return ProfilDesVorhabens.HashID; }
        }

        /// <summary>
        /// Sets IsEnabled on every module choice question, whatever lock state they had, before
        /// base data are gathered.
        /// </summary>
        public void HandleBaseDataAreAboutToBeProcessed()
        {
            // unlocking every module choice question before collecting Basedata
            foreach (var question in Abschaetzung.Questions.Where(item => item.Category == ModelCategory.ModuleChoiceBlock))
            {
                question.IsEnabled = true;
            }
        }

        public void HandleNewWfaModuleLoaded(IWfaModuleModel model)
        {
        }

        //lock Basedata which doesn't fit to other Instances of WFA
        public void LockBaseData()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            // Only direct children of the profile are scanned.
            foreach (var element in ProfilDesVorhabens.Children)
            {
                if (LockableQuestionsIDs.Contains(element.ID))
                {
                    element.IsEnabled = false;
                }
            }
        }

        //lock Wizzardquestion from creating other WfA-Modules e.g. already exists
        public void LockWfaModuleChoiceBlock(IWfaModuleModel model)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            // The estimate section decides, from the given module, which choice questions to lock.
            Abschaetzung.LockModuleChoiceQuestions(model);
        }


        /// <summary>
        /// Reverse of LockBaseData: re-enables the same six direct profile questions.
        /// </summary>
        public void UnlockBaseData()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            foreach (var element in ProfilDesVorhabens.Children)
            {
                if (LockableQuestionsIDs.Contains(element.ID))
                {
                    element.IsEnabled = true;
                }
            }
        }



        //unlock Wizzardquestion of closed Instance
        public void UnlockWfaModuleChoiceBlock(IWfaModuleModel model, List<IWfaModuleModel> otherModels)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            // Both the closed module and the remaining ones are handed to the estimate section,
            // which decides what to unlock.
            Abschaetzung.UnlockModuleChoiceQuestions(model, otherModels);
        }

        #endregion

        #region WfaModuleModel overrides
        /// <summary>
        /// The base module does nothing with incoming base data.
        /// </summary>
        public override void InitializeBaseData(IParentElement BaseData)
        {

        }

        #endregion

        #region IWfaModuleModel Members

        /// <summary>
        /// Builds the data tree after base initialization. The profile, light and full sections are
        /// added to Data in that order; Abschaetzung is the profile's own sub-section, not a
        /// separate child of Data.
        /// </summary>
        public override void InitializeModel(object initializationData)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
            base.InitializeModel(initializationData);

            //instatiate the root questions for gui
            ProfilDesVorhabens = new ProfilDesVorhabens(this);
            ProfilDesVorhabens.ArtWfaChangedEvent += ProfilDesVorhabens_ArtWfaChangedEvent;
            Data.Children.Add(ProfilDesVorhabens);

            WfaLight = new WfaLight(this);
            Data.Children.Add(WfaLight);

            //Root Questions for Module Navigation
            Abschaetzung = ProfilDesVorhabens.Abschaetzung;

            Wfa = new Wfa(this);
            Data.Children.Add(Wfa);
        }

        private void ProfilDesVorhabens_ArtWfaChangedEvent(object sender, ArtWfaChangedEventArgs e)
        {
            // For the known kinds exactly one section is enabled: the full section for Wfa and
            // WfaBuendelung, the light section for WfaLight; any other kind disables both.
            Wfa.IsEnabled = e.ArtWfa == ArtWfa.Wfa || e.ArtWfa == ArtWfa.WfaBuendelung;
            WfaLight.IsEnabled = e.ArtWfa == ArtWfa.WfaLight;
        }

        /// <summary>
        /// Sets the answer on the finance module choice question itself; First throws
        /// InvalidOperationException if no estimate question has this ID.
        /// </summary>
        internal void ForceCreateModulFinanzen()
        {
            var questionModulFinanz = Abschaetzung.Questions.First(question => question.ID == "Abschaetzung_ModulFinanz") as WfaModuleChoiceQuestion;
            questionModulFinanz.Answer = true;
        }

        /// <summary>
        /// Reads the fiscal year from the first direct profile child with this ID; First throws if
        /// there is none.
        /// </summary>
        private short GetLaufendesFinanzjahr()
        {
            YearQuestion questionLaufendesFinanzjahr = ProfilDesVorhabens.Children.First(item => item.ID == "Laufendes_Finanzjahr") as YearQuestion;
            return questionLaufendesFinanzjahr.Answer;
        }

        /// <summary>
        /// Returns Data itself, the same tree that CreateModule puts into every new module request.
        /// </summary>
        public IParentElement GetBaseData()
        {
            return Data;
        }

        /// <summary>
        /// Unlike the single-answer payload in the change handler, this sends every estimate
        /// question, keyed by ID, with its Value.
        /// </summary>
        private void RaiseBaseDataChangedEvent()
        {
            BaseDataChangedEventPayload BaseDataObjectsPayload = new BaseDataChangedEventPayload();
            BaseDataObjectsPayload.WfaBaseModuleModel = this;

            foreach (var question in Abschaetzung.Questions)
                BaseDataObjectsPayload.BaseDataAnswers.Add(question.ID, new BaseDataAnswer { Text = question.Value });

            EventAggregator.GetEvent<BaseDataChangedEvent>().Publish(BaseDataObjectsPayload);
        }

        #endregion

        #region IWfaModelRenderDocx Members

        /// <summary>
        /// Rendering is delegated to RenderBasisModel, passing this instance.
        /// </summary>
        public List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category)
        {
            return RenderBasisModel.GetDocumentParts(Category, this);
        }

        #endregion

    }
    /// <summary>
    /// A numbered, user-deletable success indicator holding two mandatory text questions, one for
    /// the start value and one for the target value.
    /// </summary>
    public class Erfolg : NumberedParentElement
    {
        public override string Name
        {
            get
            {
                return Resources.Erfolg;
            }
        }

        /// <summary>
        /// Reads the direct child whose ID matches this property name; Zielwert works the same way.
        /// </summary>
        public string Ausgangswert
        {
            get
            {
                return GetQuestionNonRecursive<string>(() => Ausgangswert).Value;
            }
        }

        public string Zielwert
        {
            get
            {
                return GetQuestionNonRecursive<string>(() => Zielwert).Value;
            }
        }

        public Erfolg(string parentId, int number)
            : base(number)
        {
            // Example: number 2 yields the ID Erfolg2 and the display name Erfolg 2.
            ID = "Erfolg" + number.ToString();
            UserFriendlyName = "Erfolg " + number.ToString();
            // Each question accepts up to 50000 characters in an eight-row box.
            Children.Add(new TextQuestionTextTop
            {

                Category = ModelCategory.Question,
                ID = "Ausgangswert",
                IsMandatory = true,
                Query = Resources.Erfolg_Ausgangswert,
                MaxLength = 50000,
                Rows = 8,
            }
            );

            Children.Add(new TextQuestionTextTop
            {

                Category = ModelCategory.Question,
                ID = "Zielwert",
                IsMandatory = true,
                Query = Resources.Erfolg_Zielwert,
                MaxLength = 50000,
                Rows = 8,
            }
            );

            UserMayDeleteThisElement = true;
        }
    }
}
