/*
 * Page view model for one information obligation that lets the user add a grouping beneath it by
 * name. AddCommand runs AddGruppierung. That method looks up the module view model behind the main
 * window's "wfaModuleView" control and has it add a child element under this page. It then names
 * the newest sub-page with the passed text and empties the bound Bezeichnung text.
 */
using System.Linq.Expressions;

using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.WfaModuleBase.Converter;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.ViewModels
{
	public class Informationsverpflichtung : QuestionnairePage
	{
		public Informationsverpflichtung(IModelBase model)
			: base(model)
		{
			this.AddCommand = new DelegateCommand<string>(AddGruppierung);
		}

		
		#region Fields

		private string bezeichnung;

		#endregion

		#region Properties

		public string Bezeichnung
		{
			get
			{
				return this.bezeichnung;
			}

			set
			{
				if (this.bezeichnung != value)
				{
					this.bezeichnung = value;
					this.RaisePropertyChanged(() => this.Bezeichnung);
				}
			}
		}

		public DelegateCommand<string> AddCommand { get; set; }
		#endregion

		#region Methods

		protected void AddGruppierung(string bezeichnung)
		{
			var wfaModuleSiblingWrapper = UISupport.FindChild<UserControl>(Application.Current.MainWindow, "wfaModuleView");
			var viewModel = (DynamicWfaModuleViewModel)wfaModuleSiblingWrapper.DataContext;
			viewModel.AddElementCommand.Execute(new AddElementCommandParameter { ParentElement = this });

			var parentModel = (Models.Informationsverpflichtung)this.Model;
			// The new grouping is taken to be the last sub-page, so AddElementCommand must have
			// appended it before returning. The cast throws if the last sub-page is not a
			// grouping.
			var page = (Models.Gruppierung) parentModel.SubPages[parentModel.SubPages.Count - 1];
			
			page.Bezeichnung = bezeichnung;
			Bezeichnung = "";
		}

		#endregion
	}
}
