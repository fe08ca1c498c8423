/*
 * Builds the Basis module's Vorblatt page from a fixed set of text questions and a list of the
 * loaded modules that belong to the same BasisModel, each wrapped in a ModulVorblatt. When the
 * leading module has TypeId "2000", it is split off into a VorblattFinanzen instead. VorblattListe
 * is built lazily on first read. It is set back to null by module add, delete and export events
 * and by the non-EU toggle, and a change notification then makes readers rebuild it. IsVisible
 * changes of the entries feed WirkungsdimensionenFormulation, which picks a summary text from how
 * many entries are visible.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Models.Pages;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    public class Vorblatt : ParentElement
    {
        /// <summary>
        /// Read directly by WirkungsdimensionenFormulation after VorblattListe has been read,
        /// because building the list can replace it.
        /// </summary>
        private VorblattFinanzen vorblattfinanzen;
        public override string Name
        {
            get
            {
                return Resources.Vorblatt;
            }
        }
        /// <summary>
        /// Its Guid filters the loaded modules and keys each VorblattFinanzen. The non-EU toggle
        /// event is matched against this object by reference.
        /// </summary>
        public BasisModel BasisModel { get; set; }
        public TextQuestionTextTop Ziele { get; private set; }
        public TextQuestionTextTop Massnahmen { get; private set; }

        public VorblattFinanzen VorblattFinanzen
        {
            get
            {
                return vorblattfinanzen;
            }
            // Raises on every set, even when the value is unchanged.
            // DoRaiseModelPropertyChangedEvent keeps this name from counting as a model change.
            set
            {
                vorblattfinanzen = value;
                RaisePropertyChanged(() => VorblattFinanzen);
            }
        }

		private bool nonEUModulesVisible = true;
		public bool NonEUModulesVisible
		{
			get
			{
				return nonEUModulesVisible;
			}
			set
			{
				// Repeated sets with the same value do nothing, and no notification is raised
				// while ReadyToRaiseModelPropertyChangedEvent is false.
				if (value != nonEUModulesVisible) {
					nonEUModulesVisible = value;
					if (ReadyToRaiseModelPropertyChangedEvent) {
						RaisePropertyChanged(() => NonEUModulesVisible);
					}
				}
			}
		}
		private ObservableCollection<ModulVorblatt> vorblattListe;
        public ObservableCollection<ModulVorblatt> VorblattListe
        {
            get
            {
				// Null marks the list as stale, and the next read rebuilds it with the current
				// filter.
				if (vorblattListe == null)
				{
					// This local hides the WfaModuleService property of the same name. Both
					// resolve the service from ServiceLocator.
					var WfaModuleService = ServiceLocator.Current.GetInstance<IWfaModuleService>();
					IEnumerable<IWfaModuleModel> loadedModules;
					if (NonEUModulesVisible)
					{
						// With non-EU modules visible, only modules whose base module is this
						// BasisModel are listed, ordered by TypeId. With them hidden, only modules
						// of type "2000" whose base module is this BasisModel are taken.
						loadedModules = WfaModuleService.LoadedIWfaModuleModels.Where(m => m.BaseModule != null && m.BaseModule.Guid == BasisModel.Guid).OrderBy(m => m.TypeId);
					}
					else
					{
						loadedModules = WfaModuleService.LoadedIWfaModuleModels.Where(m => m.BaseModule != null && m.BaseModule.Guid == BasisModel.Guid && m.TypeId == "2000");
					}
					// Every rebuild creates new ModulVorblatt wrappers, and each one gets the
					// handler so its IsVisible changes reach WirkungsdimensionenFormulation.
					vorblattListe = new ObservableCollection<ModulVorblatt>(loadedModules.Select(m => new ModulVorblatt(m)));
					foreach (var item in vorblattListe)
					{
						item.PropertyChanged += ModulVorblatt_PropertyChanged;
					}
					// Example with non-EU modules visible and TypeIds "3000" and "2000": ordering
					// puts "2000" first, so it becomes the VorblattFinanzen and the list keeps
					// only "3000". With non-EU modules hidden, all entries are "2000": the first
					// goes to VorblattFinanzen and the rest stay listed.
					if (loadedModules.Count() > 0 && loadedModules.First().TypeId == "2000"/*Finanzen*/) //Das Finanzmodul wird dem Vorblatt vorangestellt
					{
						if (VorblattFinanzen != null)
						{
							// The handler is detached before the old instance is replaced, so the
							// discarded instance no longer triggers recalculation.
							VorblattFinanzen.PropertyChanged -= ModulVorblatt_PropertyChanged;
						}
						VorblattFinanzen = new VorblattFinanzen(BasisModel.Guid, this, loadedModules.First());
						VorblattFinanzen.PropertyChanged += ModulVorblatt_PropertyChanged;
						// Matched by reference, so the module used for VorblattFinanzen does not
						// also appear as a list entry.
						var item = vorblattListe.First(i => i.Module == loadedModules.First());
						if (item != null)
						{
							vorblattListe.Remove(item);
						}
					}
					else
					{
						if (VorblattFinanzen != null)
						{
							VorblattFinanzen.PropertyChanged -= ModulVorblatt_PropertyChanged;
						}
						// Without a leading "2000" module, the finance entry is built from the
						// BasisModel Guid alone.
						VorblattFinanzen = new VorblattFinanzen(BasisModel.Guid, this);
					}
				}
				return vorblattListe;
			}
        }

        /// <summary>
        /// Resolves the service anew on every read and holds no reference.
        /// </summary>
        private IWfaModuleService WfaModuleService
        {
            get
            {
                return ServiceLocator.Current.GetInstance<IWfaModuleService>();
            }
        }

        /// <summary>
        /// Questions are added to Children in display order. Event subscriptions come before the
        /// initial VorblattFinanzen, which has no module and is replaced when the list is first
        /// built.
        /// </summary>
        public Vorblatt(BasisModel basisModel)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            this.ID = "Vorblatt";
            this.UserFriendlyName = "Vorblatt";
            BasisModel = basisModel;
            Ziele = new TextQuestionTextTop();
            Ziele.ID = "Vorblatt_Ziele";
            ((ITextQuestion)Ziele).MaxLength = 5000;
            ((Question<string>)Ziele).Query = Resources.Vorblatt_Ziele;
            ((ITextQuestion)Ziele).Rows = 8;

            Children.Add(Ziele);

            Massnahmen = new TextQuestionTextTop();
            Massnahmen.ID = "Vorblatt_Massnahmen";
            ((ITextQuestion)Massnahmen).MaxLength = 5000;
            ((Question<string>)Massnahmen).Query = Resources.Vorblatt_Massnahmen;
            ((Question<string>)Massnahmen).HelpText = Resources.Vorblatt_Massnahmen_HelpText;
            ((ITextQuestion)Massnahmen).Rows = 8;

            Children.Add(Massnahmen);


            Children.Add(new TextQuestionTextTop()
            {
                ID = "Vorblatt_WesentlicheAuswirkungen",
                MaxLength = 5000,
                Query = Resources.Vorblatt_WesentlicheAuswirkungen,
                Rows = 8
            });

            // Prefilled with a default answer. Query is empty and the resource text sits in
            // Remark. MaxLength here is 50000, not 5000.
            Children.Add(new TextQuestionTextTopWithRemark()
            {
                Answer = "Die vorgesehenen Regelungen fallen nicht in den Anwendungsbereich des Rechts der Europäischen Union.",
                ID = "Vorblatt_EU",
                MaxLength = 50000,
                Query = "",
                Remark = Resources.Vorblatt_EU,
                HelpText = Resources.Vorblatt_EU_HelpText,
                Rows = 8
            });
            // The default "Keine" is also the first entry of GetPossibleAnswers.
            Children.Add(new TextQuestionTextTopWithRemark()
            {
                Answer = "Keine",
                ID = "Vorblatt_Normerzeugungsverfahren",
                MaxLength = 5000,
                Query = "",
                Remark = Resources.Normerzeugungsverfahren_Query,
                HelpText = Resources.Vorblatt_Normerzeugungsverfahren_HelpText,
                Rows = 8
            });
            Children.Add(new TextQuestionTextTop()
            {
                ID = "Vorblatt_WesentlicheAuswirkungenErlaeuterung",
                MaxLength = 5000,
                Query = Resources.Vorblatt_WesentlicheAuswirkungenErlaeuterung,
                Rows = 8
            });
            
            // This is the only question with Category Datensatz, IsMandatory set to false and a
            // Xaml remark.
            Children.Add(new TextQuestionTextTopWithXamlRemark()
            {
                Category = ModelCategory.Datensatz,
                ID = "Vorblatt_DatenschutzFolgenabschaetzung",
                IsMandatory = false,
                MaxLength = 50000,
                Query = Resources.DatenschutzFolgenabschaetzung_Query,
                HelpText = Resources.DatenschutzFolgenabschaetzung_Help,
                Remark = Resources.DatenschutzFolgenabschaetzung_Hint,
                Rows = 8
            });

            this.AddHandlersToUpdateVorblattListe();
            this.VorblattFinanzen = new VorblattFinanzen(basisModel.Guid, this);
            this.VorblattFinanzen.PropertyChanged += ModulVorblatt_PropertyChanged;
        }

        /// <summary>
        /// Shared by every ModulVorblatt and VorblattFinanzen. Only IsVisible changes lead to a
        /// recalculation of the summary text.
        /// </summary>
        void ModulVorblatt_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                RaisePropertyChanged(() => WirkungsdimensionenFormulation);
            }
        }

        void UpdateExportStates(IWfaModuleViewModel viewModel)
        {
            // View models without a model are ignored.
            if (viewModel.HasModel)
            {
                // A finance export or import of this BasisModel only updates the finance model in
                // place. Any other module forces the list to be rebuilt, so its exported state is
                // read again.
                if (viewModel is FinanzenViewModel && viewModel.Model.BaseModule != null && viewModel.Model.BaseModule.Guid == BasisModel.Guid)
                {
                    // Only the finance model is swapped in place. The list is kept.
                    VorblattFinanzen.FinanzenModel = viewModel.Model;
                }
                else
                {
                    if (vorblattListe != null)
                    {
                        foreach (var item in vorblattListe)
                        {
                            item.PropertyChanged -= ModulVorblatt_PropertyChanged;
                        }
                    }
                    // Handlers are detached first so the discarded wrappers stop calling back. The
                    // notification then makes bound readers call the getter, which rebuilds the
                    // list.
                    vorblattListe = null;
                    RaisePropertyChanged(() => VorblattListe);
                }
            }
		}

		/// <summary>
		/// Changes of VorblattFinanzen and WirkungsdimensionenFormulation are derived values and
		/// are never passed on as model changes. Every other name defers to the base rule.
		/// </summary>
		public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
		{
            return propertyName != GetPropertyName(() => VorblattFinanzen)
                && propertyName != GetPropertyName(() => WirkungsdimensionenFormulation)
                && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

		private void AddHandlersToUpdateVorblattListe()
		{
			// Resolved from ServiceLocator here, while the export events below use the inherited
			// EventAggregator.
			var weakEventAggregator = ServiceLocator.Current.GetInstance<Microsoft.Practices.Prism.Events.IEventAggregator>();
			// A new module may belong to this BasisModel, so the list is dropped and the summary
			// text is raised again.
			weakEventAggregator.GetEvent<NewWfaModuleRequestedEvent>().Subscribe(ev =>
			{
				if (vorblattListe != null)
				{
					foreach (var item in vorblattListe)
					{
						item.PropertyChanged -= ModulVorblatt_PropertyChanged;
					}
				}
				vorblattListe = null;
				RaisePropertyChanged(() => VorblattListe);
				RaisePropertyChanged(() => WirkungsdimensionenFormulation);
			});
			// A deleted module may have been listed, so the same reset as for new modules is
			// applied.
			weakEventAggregator.GetEvent<DeleteWfaModuleRequestedEvent>().Subscribe(ev =>
			{
				if (vorblattListe != null)
				{
					foreach (var item in vorblattListe)
					{
						item.PropertyChanged -= ModulVorblatt_PropertyChanged;
					}
				}
				vorblattListe = null;
				RaisePropertyChanged(() => VorblattListe);
				RaisePropertyChanged(() => WirkungsdimensionenFormulation);
			});

			weakEventAggregator.GetEvent<ToggleNonEUModulesVisibilityChangeRequestedEvent>().Subscribe(ev =>
			{
				// Toggles for other BasisModels are ignored.
				if (ev.BasisViewModel.Model != this.BasisModel)
				{
					return;
				}
				// Set before the reset so that the rebuild applies the new filter.
				NonEUModulesVisible = ev.ShowNonEuElements;

				if (vorblattListe != null)
				{
					foreach (var item in vorblattListe)
					{
						item.PropertyChanged -= ModulVorblatt_PropertyChanged;
					}
				}
				vorblattListe = null;
				RaisePropertyChanged(() => VorblattListe);
				RaisePropertyChanged(() => WirkungsdimensionenFormulation);
			});

			// Export, cancelled export and import all go through UpdateExportStates, so exported
			// states are read again.
			EventAggregator.GetEvent<ModuleExportedEvent>().Subscribe(UpdateExportStates);
			EventAggregator.GetEvent<ExportCancelledEvent>().Subscribe(UpdateExportStates);
			EventAggregator.GetEvent<ModuleImportedEvent>().Subscribe(UpdateExportStates);
		}

		/// <summary>
		/// Returns a new list on every call, so callers may change it freely.
		/// </summary>
		public static List<string> GetPossibleAnswers()
        {
            var answers = new List<string>();

            answers.Add("Keine");
            answers.Add("Zweidrittelmehrheit im Nationalrat gemäß Art. 14 Abs. 10 B VG.");
            answers.Add("Zweidrittelmehrheit im Nationalrat gemäß Art. 44 Abs. 1 B VG.");
            answers.Add("Zweidrittelmehrheit im Nationalrat gemäß Art. 44 Abs. 1 B VG und Zustimmung des Bundesrates mit Zweidrittelmehrheit gemäß Art. 44 Abs. 2 B VG.");
            answers.Add("Zustimmung des Bundesrates gemäß Art. 50 Abs. 2 Z 2 B VG.");
            answers.Add("Keine Mitwirkung des Bundesrates gemäß Art. 42 Abs. 5 B VG.");
            answers.Add("Zustimmung der Länder zur Kundmachung gemäß Art. 14b Abs. 4 letzter Satz B VG.");
            answers.Add("Zustimmung der Länder zur Kundmachung gemäß Art. 94 Abs. 2 B VG.");
            answers.Add("Zustimmung der Länder zur Kundmachung gemäß Art. 102 Abs. 1 letzter Halbsatz B VG.");
            answers.Add("Zustimmung der Länder zur Kundmachung gemäß Art. 102 Abs. 4 B VG.");
            answers.Add("Zustimmung der Länder zur Kundmachung gemäß Art. 130 Abs. 2 letzter Satz B VG.");
            answers.Add("Zustimmung der Länder zur Kundmachung gemäß Art. 131 Abs. 4 letzter Satz B VG.");
            answers.Add("Zustimmung der Länder zur Kundmachung gemäß Art. 135 Abs. 1 fünfter Satz B VG.");
            answers.Add("Erfüllungsvorbehalt gemäß Art. 50 Abs. 2 Z 4 B VG.");
            answers.Add("Sonderkundmachung gemäß Art. 49 Abs. 2 B VG.");
            answers.Add("Abgeschlossenes Informationsverfahren gemäß dem Notifikationsgesetz 1999 bzw. der durch dieses umgesetzten Richtlinie.");

            return answers;
        }



        /// <summary>
        /// Lets callers force bound views to read the summary text again.
        /// </summary>
        public void UpdateBindings()
        {
            this.RaisePropertyChanged(() => WirkungsdimensionenFormulation);
        }


        public string WirkungsdimensionenFormulation
        {
            get
            {
                // Reading VorblattListe here may rebuild the list, which can replace
                // vorblattfinanzen. That is why the list is read before vorblattfinanzen is used.
                if (VorblattListe.Any(m => m.IsVisible) || vorblattfinanzen.IsVisible)
                {
                    // Example: the finance entry is visible and the list has two visible entries,
                    // so the result is empty. With only one list entry, Count > 1 fails and the
                    // text becomes MinOne, even though All is true.
                    if (vorblattfinanzen.IsVisible && VorblattListe.All(m => m.IsVisible) && vorblattListe.Count > 1)
                    {
                        return "";
                    }
                    else
                    {
                        return Resources.WirkungsdimensionenForumlation_MinOne;
                    }
                }
                else
                {
                    // Reached when neither the finance entry nor any list entry is visible,
                    // including when the list is empty.
                    return Resources.WirkungsdimensionenFormulation_None;
                }
            }
        }
    }
}
