/*
 * Questionnaire page under which Informationsverpflichtung pages are added. AddIVPCommand passes
 * the typed name to AddIVP. AddIVP has the module view model behind the main window's
 * "wfaModuleView" control add a child under this page. It then names the last sub-page of the
 * model and empties Bezeichnung so the input is reset.
 */
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.WfaModuleBase.Converter;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;

using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.ViewModels
{
    public class Informationsverpflichtungen : QuestionnairePage
    {
        private string bezeichnung;
        public string Bezeichnung {
            get { return this.bezeichnung; }
            set {
                if(this.bezeichnung != value) {
                    this.bezeichnung = value;
                    this.RaisePropertyChanged(() => Bezeichnung);
                }
            }
        }
        public DelegateCommand<string> AddIVPCommand { get; set; }

        public Informationsverpflichtungen(IModelBase model) : base(model)
        {
            this.AddIVPCommand = new DelegateCommand<string>(this.AddIVP);
        }

        protected void AddIVP(string bezeichnung)
        {
            // The main view's DataContext must be a DynamicWfaModuleViewModel, or the cast throws.
            UserControl mainView = UISupport.FindChild<UserControl>(Application.Current.MainWindow, "wfaModuleView");
            DynamicWfaModuleViewModel viewModel = (DynamicWfaModuleViewModel) mainView.DataContext;
            viewModel.AddElementCommand.Execute(new AddElementCommandParameter {
                        ParentElement = this
                    });
            Models.Informationsverpflichtungen ivp = (Models.Informationsverpflichtungen) this.Model;
            // The newest element is taken as the last SubPages entry, so the add must have
            // appended it there.
            Models.Informationsverpflichtung newIV = (Models.Informationsverpflichtung) ivp.SubPages[ivp.SubPages.Count - 1];
            newIV.Bezeichnung = bezeichnung;
            this.Bezeichnung = "";
        }
    }
}
