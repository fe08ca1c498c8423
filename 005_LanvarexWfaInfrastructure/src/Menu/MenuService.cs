/*
 * Builds the application's main menu as a tree of MenuItemViewModel objects. The constructor
 * creates each leaf, adds the leaves to their group items (file, edit, output document,
 * consistency check, help), then puts the five groups into Menu. No commands are wired here. The
 * leaves are exposed as properties so that other code can attach behavior to the same instances
 * that appear in the tree.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using Lanvarex.Wpf.Prism.Menu;
using Lanvarex.Wpf.Prism.Menu.ViewModels;

namespace Lanvarex.Wfa.Infrastructure.Menu
{
    /// <summary>
    /// The shared creation policy makes the MEF container hand out a single instance, so every
    /// importer of IMenuService from one container works on the same tree.
    /// </summary>
    [Export(typeof(IMenuService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MenuService : IMenuService
    {
        /// <summary>
        /// Holds the top-level groups; ObservableCollection reports later additions or removals to
        /// bound views.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> Menu { get; set; }

        /// <summary>
        /// Unlike most items this one has a public setter; assigning a new item later does not
        /// update Menu, which keeps the instance added in the constructor.
        /// </summary>
        public MenuItemViewModel FileMenu { get; set; }

        public MenuItemViewModel FileNewMenu { get; private set; }

        public MenuItemViewModel FileOpenMenu { get; private set; }

        public MenuItemViewModel FileSaveMenu { get; private set; }

        public MenuItemViewModel FileSaveAsMenu { get; private set; }

        public MenuItemViewModel FileSaveAllMenu { get; private set; }

        public MenuItemViewModel FileCloseMenu { get; private set; }

        public MenuItemViewModel FileCloseAllMenu { get; private set; }

        public MenuItemViewModel FileExitMenu { get; private set; }

        public MenuItemViewModel EditMenu { get; private set; }

        public MenuItemViewModel EditManageWfaModulesMenu { get; private set; }

        public MenuItemViewModel OutputDocumentMenu { get; private set; }

        public MenuItemViewModel OutputDocumentGenerateMenu { get; private set; }

        public MenuItemViewModel OutputDocumentLightGenerateMenu { get; private set; }

        public MenuItemViewModel OutputDocumentLightDraftGenerateMenu { get; private set; }

        public MenuItemViewModel OutputDocumentGenerateTotalDraftMenu { get; private set; }

        public MenuItemViewModel KonsistenzMenu { get; private set; }

        public MenuItemViewModel KonsistenzAktiveSeite { get; private set; }

        public MenuItemViewModel KonsistenzAktivesVorhaben { get; private set; }

        public MenuItemViewModel HelpMenu { get; private set; }

        public MenuItemViewModel HelpInfoMenu { get; private set; }

        public MenuItemViewModel HelpLinkMenu { get; private set; }

        /// <summary>
        /// Each leaf is created before it is added to its parent's Children, and each group before
        /// Menu is filled; the order of the Add calls, not the order of creation, sets the display
        /// order.
        /// </summary>
        public MenuService()
        {
            // In WPF menu text the underscore precedes the access-key letter, so "Ö_ffnen..." uses
            // f.
            this.FileNewMenu = new MenuItemViewModel { Header = "_Neu" };
            this.FileOpenMenu = new MenuItemViewModel { Header = "Ö_ffnen..." };
            this.FileSaveMenu = new MenuItemViewModel { Header = "_Speichern" };
            this.FileSaveAsMenu = new MenuItemViewModel { Header = "Speichern _unter..." };
            this.FileSaveAllMenu = new MenuItemViewModel { Header = "_Alle speichern" };
            this.FileCloseMenu = new MenuItemViewModel { Header = "S_chließen" };
            this.FileCloseAllMenu = new MenuItemViewModel { Header = "Alle schl_ießen" };
            this.FileExitMenu = new MenuItemViewModel { Header = "_Beenden" };
            this.FileMenu = new MenuItemViewModel { Header = "_Datei" };
            this.FileMenu.Children.Add(this.FileNewMenu);
            this.FileMenu.Children.Add(this.FileOpenMenu);
            // Items built with the true argument get no header; here they sit between the
            // new/open, save, close and exit groups.
            this.FileMenu.Children.Add(new MenuItemViewModel(true));
            this.FileMenu.Children.Add(this.FileSaveMenu);
            this.FileMenu.Children.Add(this.FileSaveAsMenu);
            this.FileMenu.Children.Add(this.FileSaveAllMenu);
            this.FileMenu.Children.Add(new MenuItemViewModel(true));
            this.FileMenu.Children.Add(this.FileCloseMenu);
            this.FileMenu.Children.Add(this.FileCloseAllMenu);
            this.FileMenu.Children.Add(new MenuItemViewModel(true));
            this.FileMenu.Children.Add(this.FileExitMenu);

            this.EditManageWfaModulesMenu = new MenuItemViewModel { Header = "WFA-_Module verwalten..." };
            this.EditMenu = new MenuItemViewModel { Header = "_Bearbeiten" };
            this.EditMenu.Children.Add(this.EditManageWfaModulesMenu);

            this.OutputDocumentGenerateMenu = new MenuItemViewModel { Header = "Ergebnisdokument _erstellen" };
            this.OutputDocumentLightGenerateMenu = new MenuItemViewModel { Header = "WFA-_light-Ergebnisdokument erstellen" };
            this.OutputDocumentLightDraftGenerateMenu = new MenuItemViewModel { Header = "WFA-light-_Entwurf erstellen" };
            this.OutputDocumentGenerateTotalDraftMenu = new MenuItemViewModel { Header = "_Gesamtentwurf erstellen" };
            this.OutputDocumentMenu = new MenuItemViewModel { Header = "_Ergebnisdokument" };
            // Display order differs from creation order: the total-draft entry follows the
            // full-document entry directly, and the two light entries come after the
            // boolean-constructed item.
            this.OutputDocumentMenu.Children.Add(this.OutputDocumentGenerateMenu);
            this.OutputDocumentMenu.Children.Add(this.OutputDocumentGenerateTotalDraftMenu);
            this.OutputDocumentMenu.Children.Add(new MenuItemViewModel(true));
            this.OutputDocumentMenu.Children.Add(this.OutputDocumentLightGenerateMenu);
            this.OutputDocumentMenu.Children.Add(this.OutputDocumentLightDraftGenerateMenu);

            this.KonsistenzAktiveSeite = new MenuItemViewModel { Header = "Aktive _Seite prüfen" };
            this.KonsistenzAktivesVorhaben = new MenuItemViewModel { Header = "Aktives _Vorhaben prüfen" };
            this.KonsistenzMenu = new MenuItemViewModel { Header = "_Konsistenzprüfung" };
            this.KonsistenzMenu.Children.Add(this.KonsistenzAktiveSeite);
            this.KonsistenzMenu.Children.Add(this.KonsistenzAktivesVorhaben);

            this.HelpInfoMenu = new MenuItemViewModel { Header = "_Info" };
            this.HelpLinkMenu = new MenuItemViewModel { Header = "WFA im _Internet" };
            this.HelpMenu = new MenuItemViewModel { Header = "_Hilfe" };
            // The link entry is added before the info entry, so it is shown first even though info
            // is created first.
            this.HelpMenu.Children.Add(this.HelpLinkMenu);
            this.HelpMenu.Children.Add(this.HelpInfoMenu);

            // The initializer fixes the top-level order: file, edit, output document, consistency
            // check, help.
            this.Menu = new ObservableCollection<MenuItemViewModel>
            {
                this.FileMenu,
                this.EditMenu,
                this.OutputDocumentMenu,
                this.KonsistenzMenu,
                this.HelpMenu
            };
        }
    }
}
