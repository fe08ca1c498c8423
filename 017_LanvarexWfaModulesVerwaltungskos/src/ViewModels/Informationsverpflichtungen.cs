/*
 * Page view model for the list of information obligations, letting the user add one by name.
 * AddIVPCommand runs AddIVP, which asks the module view model found in the main window to add a
 * child element under this page. It then names the newest sub-page with the passed text and resets
 * Bezeichnung, which is backed by ivpKurzbezeichnung.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Converter;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.ViewModels
{
	public class Informationsverpflichtungen : QuestionnairePage
	{
		public Informationsverpflichtungen(IModelBase model)
			: base(model)
		{
			this.AddIVPCommand = new DelegateCommand<string>(AddIVP);
		}
		
		#region Fields

		private string ivpKurzbezeichnung;

		#endregion

		#region Properties

		public string Bezeichnung
		{
			get
			{
				return this.ivpKurzbezeichnung;
			}

			set
			{
				if (this.ivpKurzbezeichnung != value)
				{
					this.ivpKurzbezeichnung = value;
					this.RaisePropertyChanged(() => this.Bezeichnung);
				}
			}
		}

		public DelegateCommand<string> AddIVPCommand { get; set; }
		#endregion

		#region Methods

		protected void AddIVP(string bezeichnung)
		{
			var wfaModuleSiblingWrapper = UISupport.FindChild<UserControl>(Application.Current.MainWindow, "wfaModuleView");
			var viewModel = (DynamicWfaModuleViewModel)wfaModuleSiblingWrapper.DataContext;
			viewModel.AddElementCommand.Execute(new AddElementCommandParameter { ParentElement = this });

			var parentModel = (Models.Informationsverpflichtungen)this.Model;
			// Reads the last sub-page as the obligation just added. An empty SubPages list gives
			// index -1 and throws, and the cast fails if the last sub-page is of another type.
			var page = (Models.Informationsverpflichtung)parentModel.SubPages[parentModel.SubPages.Count - 1];
			
			page.Bezeichnung = bezeichnung;

			// Setting an empty string raises a change notice only if the text was not already
			// empty.
			Bezeichnung = "";
		}

		#endregion
	}	
}
