namespace Lanvarex.Wpf.Prism.Menu
{
    using System.Collections.ObjectModel;

    using Lanvarex.Wpf.Prism.Menu.ViewModels;

    /// <summary>
    /// This interface represents a menu service that can be injected to your view models.
    /// </summary>
    public interface IMenuService
    {
        /// <summary>
        /// Gets or sets a list of menus. For each MenuItemViewModel in the 
        /// menus parameter, a menu will be generated.
        /// </summary>
        ObservableCollection<MenuItemViewModel> Menu { get; set; }
        
        /// <summary>
        /// Gets or sets the standard file menu.
        /// </summary>
        MenuItemViewModel FileMenu { get; set; }
    }
}
