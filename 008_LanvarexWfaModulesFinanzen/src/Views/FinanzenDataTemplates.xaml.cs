/*
 * Code-behind for a resource dictionary of finance data templates, exported through MEF under the
 * "ApplicationResources" contract, whose private methods serve as event handlers. Button handlers
 * read their model from the button's Tag and call add or remove methods on questionnaire models,
 * and each removal first asks for confirmation through the dialog service. The date picker
 * handlers share one flag that decides whether gaining focus opens the calendar. The AEG check box
 * handlers copy one box's state to its siblings, and the "Gruppieren" handlers fetch grouped
 * DataTables from the models and bind them to DataGrids looked up by name.
 */
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using System.Windows;
using System.Diagnostics;
using System.Windows.Navigation;
using System.Data;
using System.Collections.Generic;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.LogService;
using System.Reflection;
using System;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Finanzen.Properties;

namespace Lanvarex.Wfa.Modules.Finanzen.Views
{
    /// <summary>
    ///  Code-behind of the resource dictionary holding the finance data templates.
    /// </summary>
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class FinanzenDataTemplates : ResourceDictionary
    {
        /// <summary>
        /// Finds or caches the <see cref="LogService" />.
        /// </summary>
        protected LogService.LogService LogService
        {
            // Resolves the log service from the ServiceLocator on first read and keeps it in the
            // backing field, so later reads reuse the same instance.
            get
            {
                if (logService == null)
                {
                    logService = ServiceLocator.Current.GetInstance<LogService.LogService>();
                }
                return logService;
            }
        }

        /// <summary>
        /// Finds or caches the class name of this class
        /// </summary>
        protected string ClassTypeName
        {
            // GetType() returns the runtime type, so a derived class would report its own name;
            // the name is computed once and cached.
            get
            {
                if (string.IsNullOrEmpty(classTypeName))
                {
                    classTypeName = GetType().Name;
                }
                return classTypeName;
            }
        }

        // private member.
        private string classTypeName;
        /// <summary>
        /// Stays null until the LogService property is first read; classTypeName likewise stays
        /// empty until ClassTypeName is first read.
        /// </summary>
        private LogService.LogService logService;

        /// <summary>
        /// The constructor of class FinanzenDataTemplates
        /// </summary>
        [ImportingConstructor]
        public FinanzenDataTemplates()
        {
            // Loads the markup half of this dictionary; the templates there are what raise the
            // handlers defined below.
            InitializeComponent();
        }
        /// <summary>
        /// Event Handler to add new erfolg row in profil des vorhabens.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAddErfolg_Click(object sender, RoutedEventArgs e)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, string.Empty);
            Button button = sender as Button;
            // The Tag must hold the QuestionnairePage whose Model is a ProfilDesVorhabens; the new
            // row is created by the model, and the handler does not touch the visual tree.
            ProfilDesVorhabens profildesVorhabens = ((button.Tag as QuestionnairePage).Model as ProfilDesVorhabens);
            profildesVorhabens.AddErfolg();
        }

        /// <summary>
        /// Event Handler to add new row in abschluss.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAddFinanzielleAuswirkung_Click(object sender, RoutedEventArgs e)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, string.Empty);
            Button button = sender as Button;
            // Same pattern as adding an Erfolg: the page in the Tag supplies the Abschluss model
            // that creates the new row.
            Abschluss abschluss = ((button.Tag as QuestionnairePage).Model as Abschluss);
            abschluss.AddFinanzielleAuswirkung();
        }
        /// <summary>
        /// Event Handler to remove one erfolg row in profil des vorhabens
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRemoveErfolg_Click(object sender, RoutedEventArgs e)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, string.Empty);
            Button button = sender as Button;
            // The Tag holds the row item itself; its Parent is either the ProfilDesVorhabens
            // directly or a QuestionnairePage wrapping it, and the second case is resolved just
            // below.
            ParentElement parentElement = (button.Tag as ParentElement).Parent as ParentElement;
            ProfilDesVorhabens profildesVorhabens = parentElement as ProfilDesVorhabens;
            if (profildesVorhabens == null)
            {
                profildesVorhabens = ((parentElement as QuestionnairePage).Model as ProfilDesVorhabens);
            }
            // Removal happens only when the yes/no dialog returns true; any other answer leaves
            // the list unchanged.
            if (ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                // The same Tag object whose parent was used above is the row passed for removal.
                profildesVorhabens.RemoveErfolg(button.Tag as Erfolg);
            }
        }
        /// <summary>
        /// Event Handler to remove one row in abschluss
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRemoveFinanzielleAuswirkung_Click(object sender, RoutedEventArgs e)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, string.Empty);
            Button button = sender as Button;
            // Same parent resolution as for Erfolg rows: the FinanzielleAuswirkung's Parent is
            // either the Abschluss itself or a page whose Model is the Abschluss.
            ParentElement parentElement = (button.Tag as ParentElement).Parent as ParentElement;
            Abschluss abschluss = parentElement as Abschluss;
            if (abschluss == null)
            {
                abschluss = ((parentElement as QuestionnairePage).Model as Abschluss);
            }
            if (ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Properties.Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                // Runs only after confirmation, with the row taken from the Tag.
                abschluss.RemoveFinanzielleAuswirkung(button.Tag as FinanzielleAuswirkung);
            }
        }

        /// <summary>
        /// One flag shared by every date picker wired to this dictionary instance: it is false
        /// while a calendar is open and true otherwise, so a GotFocus raised while a calendar is
        /// showing does not try to open it again.
        /// </summary>
        bool doOpenCalendar = true;

        private void DatePicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            DatePicker datePicker = sender as DatePicker;
            // Re-arms opening on focus once the calendar has closed.
            doOpenCalendar = true;
        }

        private void DatePicker_CalendarOpened(object sender, RoutedEventArgs e)
        {
            DatePicker datePicker = sender as DatePicker;
            // Blocks GotFocus from reopening the dropdown while the calendar is visible.
            doOpenCalendar = false;
        }

        private void DatePicker_GotFocus(object sender, RoutedEventArgs e)
        {
            DatePicker datePicker = sender as DatePicker;

            if (this.doOpenCalendar)
            {
                // default(DateTime) acts as the empty marker set by Escape; on focus it is
                // replaced with the current date so the calendar opens on today, while a null
                // SelectedDate is left as it is.
                if (datePicker.SelectedDate.HasValue && datePicker.SelectedDate.Value == default(DateTime))
                {
                    datePicker.SelectedDate = DateTime.Now;
                }

                // Opening the dropdown raises CalendarOpened, which clears the flag until the
                // calendar closes again.
                datePicker.IsDropDownOpen = true;
            }
        }

        private void DatePicker_KeyDown(object sender, KeyEventArgs e)
        {
            DatePicker datePicker = sender as DatePicker;
            if (e.Key == Key.Escape)
            {
                // Escape stores default(DateTime) rather than null, which the GotFocus handler
                // later swaps for the current date.
                datePicker.SelectedDate = default(DateTime);
            }
        }

        private void DatePicker_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void EUBudget_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Acts only when the wheel event came from inside a TextBox; wheel events from other
            // elements are left alone.
            var textbox = UISupport.FindVisualParent<TextBox>(e.OriginalSource as UIElement);
            if (textbox != null)
            {
                // Searches down from the main window by the full type name of
                // ContentAwareScrollViewer and scrolls the first match, so the page scrolls even
                // though the TextBox has the mouse.
                var container = UISupport.FindInVisualTreeDown(Application.Current.MainWindow, typeof(Lanvarex.Wpf.Prism.Controls.ContentAwareScrollViewer).ToString()).First() as ScrollViewer;
                // Delta is divided by three with integer division; for example, Delta 120 moves
                // the offset up by 40 and Delta -120 moves it down by 40.
                container.ScrollToVerticalOffset(container.VerticalOffset - (e.Delta / 3));
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Hands the absolute URI to the shell, which opens it with the program registered
                // for it; any exception from starting the process is caught and dropped.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            }
            catch (Exception)
            { }
            // Marks the navigation as handled so the hyperlink's host does not also try to
            // navigate to the URI.
            e.Handled = true;
        }

        /// <summary>
        /// Toggle all AEGs in the select cost unit page. If the Button click the DropDownPopUp and all checkboxes will be opend.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AllAEGsButton_Click(object sender, RoutedEventArgs e)
        {
            // Walks up to the nearest Grid, shows its first Border child, checks the first check
            // box inside it and copies that state to the others, then sets the height of the
            // Border enclosing the Grid; each missing element is logged and ends the method
            // without further changes.
            Grid parentGrid = UISupport.FindVisualParent<Grid>(sender as Button);
            if (parentGrid != null)
            {
                Border border = parentGrid.Children.OfType<Border>().FirstOrDefault();
                if (border != null)
                {
                    border.Visibility = Visibility.Visible;
                    CheckBox checkBox = UISupport.FindFirstControlInChildren(border, "CheckBox") as CheckBox;
                    if (checkBox != null)
                    {
                        checkBox.IsChecked = true;
                        // The explicit call copies the checked state to the sibling boxes whether
                        // or not a Checked handler also fires.
                        ToggleAllAEGs(checkBox);
                        border = UISupport.FindVisualParent<Border>(parentGrid);
                        if (border != null)
                        {
                            // Fixed height applied to the enclosing popup border once it has been
                            // opened this way.
                            border.Height = 191;
                        }
                        else
                        {
                            LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Border PopUp ist null.", null);
                        }
                    }
                    else
                    {
                        LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Checkbox ist null.", null);
                    }
                }
                else
                {
                    LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Border ist null.", null);
                }
            }
            else
            {
                LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Grid ist null.", null);
            }
        }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // When a single AEG box is unchecked, the first check box under the nearest
            // StackPanel, which acts as the select-all box, is cleared as well.
            StackPanel parentStackPanel = UISupport.FindVisualParent<StackPanel>(sender as CheckBox);
            CheckBox checkBoxForName = UISupport.FindFirstControlInChildren(parentStackPanel, "CheckBox") as CheckBox;
            // The Unchecked handler is detached while clearing the select-all box, because
            // otherwise ToggleAllAEGs would uncheck every other box; it is attached again right
            // after.
            checkBoxForName.Unchecked -= ToggleAllAEGs_Unchecked;
            checkBoxForName.IsChecked = false;
            checkBoxForName.Unchecked += ToggleAllAEGs_Unchecked;
        }
        /// <summary>
        /// Toggle all AEGs in the PopUp when checkbox is checked,
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleAllAEGs_Checked(object sender, RoutedEventArgs e)
        {
            ToggleAllAEGs(sender as CheckBox);
        }
        /// <summary>
        /// Toggle all AEGs in the PopUp when checkbox is undchecked,
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleAllAEGs_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleAllAEGs(sender as CheckBox);
        }
        /// <summary>
        /// Sets all check box checked to true or false (welchevr for is substitutet)
        /// </summary>
        /// <param name="checkBox"></param>
        private void ToggleAllAEGs(CheckBox checkBox)
        {
            // Copies the given box's IsChecked, including a null indeterminate state, to every
            // other CheckBox found below its nearest StackPanel.
            StackPanel parentStackPanel = UISupport.FindVisualParent<StackPanel>(checkBox);
            IEnumerable<DependencyObject> checkBoxes = UISupport.FindInVisualTreeDown(parentStackPanel, "CheckBox");
            foreach (var item in checkBoxes)
            {
                // Skips the source box so its own state is not written back to it.
                if (item == checkBox)
                    continue;
                (item as CheckBox).IsChecked = checkBox.IsChecked;
            }
        }

        /// <summary>
        /// The Tag holds the AegMatrix2 whose Parent supplies the AEG groups; each group's
        /// GetGroupedResults list is matched by TableName to a DataGrid that FindName looks up in
        /// the enclosing StackPanel's name scope.
        /// </summary>
        private void ButtonGruppieren_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            StackPanel parentStackPanel = UISupport.FindVisualParent<StackPanel>(button);
            AegMatrix2 aegMatrix = button.Tag as AegMatrix2;
            // Projekt is assignable to LaufendeAuswirkungen, so a Projekt parent is used as is;
            // any other parent is tried as LaufendeAuswirkungen directly.
            LaufendeAuswirkungen laufendeAuswirkungen = aegMatrix.Parent as Projekt;
            if (laufendeAuswirkungen == null)
            {
                laufendeAuswirkungen = aegMatrix.Parent as LaufendeAuswirkungen;
            }
            AegBase aeg = laufendeAuswirkungen.Personalaufwand;
            // SingleOrDefault returns null when no table has the name and throws when two tables
            // share it; a null result clears the grid so no stale data from an earlier grouping
            // stays visible.
            List<DataTable> result = aeg.GetGroupedResults();
            DataTable dataTable;
            DataGrid dataGrid;

            dataTable = result.SingleOrDefault(t => t.TableName == "PersonalaufwandFallzahl");
            dataGrid = parentStackPanel.FindName("PersonalaufwandFallzahlGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                // DefaultView gives the grid a DataView over the table, so the grid shows the
                // table's rows and columns.
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == "PersonalaufwandVbae");
            dataGrid = parentStackPanel.FindName("PersonalaufwandVbaeGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == "PersonalaufwandMitarbeiter");
            dataGrid = parentStackPanel.FindName("PersonalaufwandMitarbeiterGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == "Gesamtsumme Personalaufwand");
            dataGrid = parentStackPanel.FindName("PersonalaufwandGesamtsummeGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == "VBÄ gesamt");
            dataGrid = parentStackPanel.FindName("PersonalaufwandVbaeGesamtGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == "Arbeitsplatzbezogener betrieblicher Sachaufwand");
            dataGrid = parentStackPanel.FindName("ABSGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == "PersonalaufwandFallzahlABS");
            dataGrid = parentStackPanel.FindName("ABSFallzahlGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == "PersonalaufwandMitarbeiterABS");
            dataGrid = parentStackPanel.FindName("ABSMitarbeiterGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == "PersonalaufwandVbaeABS");
            dataGrid = parentStackPanel.FindName("ABSVbaeGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            // The personnel tables above come from one result list; the remaining groups each get
            // their own list, with the detail table named by a resource string and the total table
            // named by the same string plus "Summe".
            aeg = laufendeAuswirkungen.BetrieblicherSachaufwand;
            result = aeg.GetGroupedResults();

            dataTable = result.SingleOrDefault(t => t.TableName == Properties.Resources.BetrieblicherSachaufwand);
            dataGrid = parentStackPanel.FindName("BetrieblicherSachaufwandGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            // For example, if the resource string were "X", the total table would need the name
            // "XSumme" to be found.
            dataTable = result.SingleOrDefault(t => t.TableName == Properties.Resources.BetrieblicherSachaufwand + "Summe");
            dataGrid = parentStackPanel.FindName("BetrieblicherSachaufwandGesamtsummeGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            aeg = laufendeAuswirkungen.Werkleistungen;
            result = aeg.GetGroupedResults();

            dataTable = result.SingleOrDefault(t => t.TableName == Properties.Resources.Werkleistungen);
            dataGrid = parentStackPanel.FindName("WerkleistungenGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == Properties.Resources.Werkleistungen + "Summe");
            dataGrid = parentStackPanel.FindName("WerkleistungenGesamtsummeGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            aeg = laufendeAuswirkungen.Transferaufwand;
            result = aeg.GetGroupedResults();

            dataTable = result.SingleOrDefault(t => t.TableName == Properties.Resources.Transferaufwendungen);
            dataGrid = parentStackPanel.FindName("TransferaufwandGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == Properties.Resources.Transferaufwendungen + "Summe");
            dataGrid = parentStackPanel.FindName("TransferaufwandGesamtsummeGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            aeg = laufendeAuswirkungen.EoVT;
            result = aeg.GetGroupedResults();

            dataTable = result.SingleOrDefault(t => t.TableName == Properties.Resources.EoVT);
            dataGrid = parentStackPanel.FindName("EoVTGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

            dataTable = result.SingleOrDefault(t => t.TableName == Properties.Resources.EoVT + "Summe");
            dataGrid = parentStackPanel.FindName("EoVTGesamtsummeGruppierenDataGrid") as DataGrid;
            if (dataTable != null)
            {
                dataGrid.ItemsSource = dataTable.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }

        }

        private void ButtonInvestitionenGruppieren_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            StackPanel parentStackPanel = UISupport.FindVisualParent<StackPanel>(button);
            // Here the Tag holds the Gesamtberechnung view model; its Model provides a single
            // grouped table rather than a list.
            ViewModels.Gesamtberechnung gesamtberechnung = button.Tag as ViewModels.Gesamtberechnung;
            var aeg = gesamtberechnung.Model as Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Gesamtberechnung;
            var result = aeg.GetGroupedResult();
            DataGrid dataGrid;

            dataGrid = parentStackPanel.FindName("GesamtberechnungGruppierenDataGrid") as DataGrid;
            // A null result clears the grid in the same way as in the handler above.
            if (result != null)
            {
                dataGrid.ItemsSource = result.DefaultView;
            }
            else
            {
                dataGrid.ItemsSource = null;
            }
        }

        private void KeyDownHandler(object sender, KeyEventArgs e)
        {
            Border border = sender as Border;

            // Requires Ctrl and Alt held with G and a fixed user domain name; the modifier test
            // only checks that both flags are present, so Shift held as well still passes.
            if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0 && (Keyboard.Modifiers & ModifierKeys.Control) > 0 && e.Key == Key.G && Environment.UserDomainName == "BRZG")
            {
                // The Border's DataContext may be either an AegMatrix2 or a Gesamtberechnung view
                // model; the two casts are checked independently, so whichever matches gets
                // grouping switched on.
                var aegMatrix = border.DataContext as AegMatrix2;

                if (aegMatrix != null)
                {
                    aegMatrix.IsGruppierungActive = true;
                }

                var gesamtberechnung = border.DataContext as ViewModels.Gesamtberechnung;

                // For the view model, the flag is set on its underlying Gesamtberechnung model
                // rather than on the view model.
                if (gesamtberechnung != null)
                {
                    (gesamtberechnung.Model as Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Gesamtberechnung).IsGruppierungActive = true;
                }
            }
        }
    }
}
