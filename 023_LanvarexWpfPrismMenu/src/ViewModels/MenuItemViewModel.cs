namespace Lanvarex.Wpf.Prism.Menu.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Windows.Controls;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;

    /// <summary>
    /// This class is a viewmodel for a menu item.
    /// </summary>
    public class MenuItemViewModel : NotificationObject
    {
        /// <summary>
        /// Submenu items.
        /// </summary>
        protected ObservableCollection<MenuItemViewModel> children;

        /// <summary>
        /// The command executed when the menu item is clicked.
        /// </summary>
        protected DelegateCommand command;

        /// <summary>
        /// The menu item's header.
        /// </summary>
        protected string header;

        /// <summary>
        /// The menu item's icon.
        /// </summary>
        protected Image icon;

        /// <summary>
        /// A hint to which keyboard shortcut the menu item posesses.
        /// </summary>
        protected string inputGestureText;

        /// <summary>
        /// Whether the menu should be enabled. Defaults to true.
        /// </summary>
        protected bool isEnabled = true;

        /// <summary>
        /// Whether the menu item is a separator.
        /// </summary>
        protected bool isSeparator;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemViewModel"/> class.
        /// </summary>
        public MenuItemViewModel()
        {
            // Every instance starts with an empty, non-null collection, so callers can add
            // submenus without a null check unless they later assign null themselves.
            this.Children = new ObservableCollection<MenuItemViewModel>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemViewModel"/> class.
        /// </summary>
        /// <param name="isSeparator">
        /// Whether the menu item should be separator.
        /// </param>
        public MenuItemViewModel(bool isSeparator) : this()
        {
            // Sets the field rather than the property, so no PropertyChanged is raised; none is
            // needed while the object is still being constructed.
            this.isSeparator = isSeparator;
        }

        /// <summary>
        /// Gets or sets the sub menu items.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> Children
        {
            get { return this.children; }
            // Unlike the other setters, this raises no PropertyChanged, so a view bound to
            // Children does not see a new collection assigned after binding; changes made through
            // the existing collection's add and remove still reach the view.
            set { this.children = value; }
        }

        /// <summary>
        /// Gets or sets the command to be executed when the menu item is clicked.
        /// </summary>
        public DelegateCommand Command
        {
            get { return this.command; }
            set
            {
                this.command = value;
                // The expression form names the property without a string literal, so renaming
                // Command keeps the notification in step with the binding.
                this.RaisePropertyChanged(() => this.Command);
            }
        }

        /// <summary>
        /// Gets or sets the menu item's header.
        /// </summary>
        public string Header
        {
            get { return this.header; }
            set
            {
                this.header = value;
                this.RaisePropertyChanged(() => this.Header);
            }
        }

        /// <summary>
        /// Gets or sets the menu item's icon.
        /// </summary>
        public Image Icon
        {
            get { return this.icon; }
            set
            {
                this.icon = value;
                // The same Image element can have only one visual parent, so one instance should
                // not be shared between two menu items that are shown at the same time.
                this.RaisePropertyChanged(() => this.Icon);
            }
        }

        /// <summary>
        /// Gets or sets the menu item's input gesture text. This text is a hint 
        /// denoting the keyboard shortcut attatched to the menu item.
        /// </summary>
        public string InputGestureText
        {
            get { return this.inputGestureText; }
            set
            {
                this.inputGestureText = value;
                this.RaisePropertyChanged(() => this.InputGestureText);
            }
        }

        /// <summary>
        /// Gets or sets whether the menu should be enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set
            {
                // The value is stored and notified even when it has not changed, so every
                // assignment reaches bound views.
                this.isEnabled = value;
                this.RaisePropertyChanged(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Gets or sets whether the menu item is a separator.
        /// </summary>
        public bool IsSeparator
        {
            get { return this.isSeparator; }
            set
            {
                this.isSeparator = value;
                this.RaisePropertyChanged(() => this.IsSeparator);
            }
        }
    }
}
