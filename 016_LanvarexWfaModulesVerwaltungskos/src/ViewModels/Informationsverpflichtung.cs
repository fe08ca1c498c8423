/*
 * Questionnaire page that lets the user name a new Gruppierung and add it below this page.
 * AddCommand runs AddGruppierung with the typed name. It asks the module view model found in the
 * main window to add a child element under this page. It then takes the newest sub-page of the
 * model as that element, gives it the name and clears the bound input text.
 */
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Converter;
using Lanvarex.Wfa.WfaModuleBase.Util;

using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;

using Models_IV = Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Informationsverpflichtung;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.ViewModels
{
    public class Informationsverpflichtung : QuestionnairePage
    {
        private string bezeichnung;
        public string Bezeichnung {
            get { return this.bezeichnung; }
            set {
                // Raises the change notice only when the value really differs.
                if(this.bezeichnung != value) {
                    this.bezeichnung = value;
                    this.RaisePropertyChanged(() => Bezeichnung);
                }
            }
        }
        public DelegateCommand<string> AddCommand { get; set; }

        public Informationsverpflichtung(IModelBase model) : base(model)
        {
            this.AddCommand = new DelegateCommand<string>(this.AddGruppierung);
        }

        protected void AddGruppierung(string bezeichnung)
        {
            UserControl mainView = UISupport.FindChild<UserControl>(Application.Current.MainWindow, "wfaModuleView");
            DynamicWfaModuleViewModel viewModel = (DynamicWfaModuleViewModel) mainView.DataContext;
            viewModel.AddElementCommand.Execute(new AddElementCommandParameter {
                        ParentElement = this
                    });
            Models_IV iv = (Models_IV) this.Model;
            // Assumes the add above appended the new page as the last SubPages entry before this
            // line runs.
            Models.Gruppierung newGruppierung = (Models.Gruppierung) iv.SubPages[iv.SubPages.Count - 1];
            newGruppierung.Bezeichnung = bezeichnung;
            this.Bezeichnung = "";
        }
    }
}
