/*
 * Module view that receives its view model in the constructor, uses it as DataContext and passes
 * its own IsActive state on to that view model.
 */
using System.Windows.Controls;

using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.Interfaces.ViewModels;

using Microsoft.Practices.Prism;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views
{
	/// <summary>
	/// Interaction logic for VerwaltungskostenUnternehmenView.xaml
	/// </summary>
	public partial class VerwaltungskostenUnternehmenView : UserControl, IWfaModuleView, IActiveAware
	{
		
		#region Events

		public event System.EventHandler IsActiveChanged = delegate { };

		#endregion

		#region Fields

		private bool isActive;

		#endregion

		#region Properties

		public bool IsActive
		{
			get
			{
				return this.isActive;
			}

			set
			{
				this.isActive = value;
				((IActiveAware) ViewModel).IsActive = value;
			}
		}
		
		public bool HasViewModelAndModel
		{
			get
			{
				// False when there is no view model, or when it reports no model.
				return (this.ViewModel != null && this.ViewModel.HasModel) ? true : false;
			}
		}

		public IWfaModuleViewModel ViewModel { get; set; }
		
		#endregion

		#region Constructor

		public VerwaltungskostenUnternehmenView(IWfaModuleViewModel viewModel)
		{
			// DataContext is set before InitializeComponent, so bindings created while the XAML
			// loads already see the view model.
			this.DataContext = viewModel;
			this.ViewModel = viewModel;

			this.InitializeComponent();
		} 

		#endregion
	}
}
