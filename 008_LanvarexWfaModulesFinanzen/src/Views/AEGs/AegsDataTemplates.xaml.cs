/*
 * Code-behind for a WPF resource dictionary that MEF exports under the "ApplicationResources"
 * contract; its handlers run the data templates for AEG rows. Buttons add and remove rows, open a
 * Finanzierungshaushalt popup and open a row's context menu, while other handlers manage date
 * pickers, a popup text editor and the suggestion lists behind the autocomplete boxes. A row
 * clipboard is built from static state shared by every instance: ListViewGotFocus records the
 * active list, copy and cut store a row in aegItemCopy and record its ListViewItem, and paste
 * inserts or moves that row within the same year. Deleting asks for confirmation and then moves
 * focus to a neighbouring row.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wpf.Controls;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;


namespace Lanvarex.Wfa.Modules.Finanzen.Views.AEGs
{
    [Export("ApplicationResources", typeof (ResourceDictionary))]
    public partial class AegsDataTemplates : ResourceDictionary
    {
        /// <summary>
        /// Row waiting to be pasted, or null when there is nothing to paste. Copy stores a deep
        /// copy here and cut stores the live row itself, which is how ExecutePasteRow tells an
        /// insert from a move.
        /// </summary>
        public static AegItemBase aegItemCopy;

        /// <summary>
        /// Holds the row commands. Its properties are static, so the instance stored in Commands
        /// carries no state of its own.
        /// </summary>
        public class StaticCommands
        {
            public static DelegateCommand CopyRowCommand { get; set; }
            public static DelegateCommand CutRowCommand { get; set; }
            public static DelegateCommand DeleteRowCommand { get; set; }
            public static DelegateCommand PasteRowCommand { get; set; }
            public static DelegateCommand SelectRowCommand { get; set; }
        }

        public static StaticCommands Commands { get; set; }

        /// <summary>
        /// ListView that currently has keyboard focus, or null. It is set by ListViewGotFocus,
        /// cleared by ListViewLostFocus, and read by CanExecutePasteRow and SetFocusedListViewItem.
        /// </summary>
        public static ListView focusedListView;
        /// <summary>
        /// Row container recorded by copy, cut, paste and delete; ContextMenuClosed returns focus
        /// to the Image inside it.
        /// </summary>
        public static ListViewItem focusedListViewItem;

        private string classTypeName;
        /// <summary>
        /// Computed once and cached; GetType() returns the runtime type, so a subclass logs under
        /// its own name.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (string.IsNullOrEmpty(classTypeName))
                {
                    classTypeName = GetType().Name;
                }
                return classTypeName;
            }
        }
        private LogService.LogService logService;
        /// <summary>
        /// Resolved from the ServiceLocator on first use, so the container must be configured
        /// before any handler that logs runs.
        /// </summary>
        protected LogService.LogService LogService
        {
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
        /// Runs once, before the type is first used. Paste is the only command given a CanExecute
        /// check, so its CanExecuteChanged must be raised whenever the focused list or aegItemCopy
        /// changes.
        /// </summary>
        static AegsDataTemplates()
        {
            Commands = new StaticCommands();
            StaticCommands.CopyRowCommand = new DelegateCommand(ExecuteCopyRow);
            StaticCommands.CutRowCommand = new DelegateCommand(ExecuteCutRow);
            StaticCommands.DeleteRowCommand = new DelegateCommand(ExecuteDeleteRow);
            StaticCommands.PasteRowCommand = new DelegateCommand(ExecutePasteRow, CanExecutePasteRow);
            StaticCommands.SelectRowCommand = new DelegateCommand(ExecuteSelectRow);
        }

        /// <summary>
        /// MEF calls this constructor; InitializeComponent loads the XAML templates that wire up
        /// the handlers below.
        /// </summary>
        [ImportingConstructor]
        public AegsDataTemplates()
        {
            InitializeComponent();
        }

        private void ButtonAddAegItem_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag must be a QuestionnairePage whose Model is an AegJahrBase; the new
            // row is added by that year.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            var button = sender as Button;
            var aegJahr = (button.Tag as QuestionnairePage).Model as AegJahrBase;
            aegJahr.AddNewAegItem();
        }

        /// <summary>
        /// Unlike ButtonAddAegItem_Click, this handler and the next two expect the Tag to be the
        /// PersonalaufwandNeu Jahr itself, with no page wrapping it.
        /// </summary>
        private void ButtonAddPersonalaufwandFallzahl_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            var button = sender as Button;
            var jahr = button.Tag as Models.AEGs.PersonalaufwandNeu.Jahr;
            jahr.AddNewPersonalaufwandFallzahl();
        }

        private void ButtonAddPersonalaufwandMitarbeiter_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            var button = sender as Button;
            var jahr = button.Tag as Models.AEGs.PersonalaufwandNeu.Jahr;
            jahr.AddNewPersonalaufwandMitarbeiter();
        }

        private void ButtonAddPersonalaufwandVbae_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            var button = sender as Button;
            var jahr = button.Tag as Models.AEGs.PersonalaufwandNeu.Jahr;
            jahr.AddNewPersonalaufwandVbae();
        }

        /// <summary>
        /// Button close Popup
        /// </summary>
        private void ButtonCloseFH_Click(object sender, RoutedEventArgs e)
        {
            // Setting IsOpen to false raises the popup's Closed event, so any closing checks still
            // run.
            var button = sender as Button;
            var popup = button.Tag as Popup;
            popup.IsOpen = false;
        }

        /// <summary>
        /// StaysOpen = false makes a click outside the popup close it. Storing the button in the
        /// popup's Tag lets PopupFH_Closed return focus to this button afterwards.
        /// </summary>
        private void ButtonShowFH_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var popup = button.Tag as Popup;
            popup.PlacementTarget = button;
            popup.StaysOpen = false;

            popup.Tag = button;
            popup.IsOpen = true;
        }

        private void ButtonRemoveAegItem_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            // Both remove buttons go through the object overload, which reads the row from the
            // button's Tag and asks for confirmation before removing it.
            RemoveAegItem(sender);
        }

        private void ButtonRemovePersonalaufwand_Click(object sender, RoutedEventArgs e)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            RemoveAegItem(sender);
        }

        private void ButtonRemoveTaetigkeit1_Click(object sender, RoutedEventArgs e)
        {
            // The Tag is a Taetigkeit1 whose Parent must be a Leistung; the row is removed only
            // when the yes/no dialog returns true.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            var button = sender as Button;
            var leistung = (button.Tag as Taetigkeit1).Parent as Leistung;
            if (ServiceLocator.Current.GetInstance<IDialogService>()
                .ShowYesNoDialog(Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                leistung.RemoveTaetigkeit1(button.Tag as Taetigkeit1, true);
            }
        }

        private void ButtonRemoveTaetigkeit2_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as ButtonRemoveTaetigkeit1_Click, applied to a Taetigkeit2 row.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);
            var button = sender as Button;
            var leistung = (button.Tag as Taetigkeit2).Parent as Leistung;
            if (ServiceLocator.Current.GetInstance<IDialogService>()
                .ShowYesNoDialog(Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                leistung.RemoveTaetigkeit2(button.Tag as Taetigkeit2, true);
            }
        }

        void CheckBoxEnableFH_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking CheckBoxEnableFH2 does nothing. For any other checkbox the user is asked:
            // on confirmation the row's Finanzierungshaushalt is reset to the first default value,
            // which needs at least one default to exist; on refusal the row is flagged
            // SetFHManually.
            var checkBox = sender as CheckBox;
            if (checkBox.Name == "CheckBoxEnableFH2")
            {
            }
            else if (ServiceLocator.Current.GetInstance<IDialogService>()
                .ShowYesNoDialog(Resources.FinanzierungshaushaltAktualisierungBestaetigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                AegItemBase aegItem = (checkBox.Tag as AegItemBase);
                aegItem.SetFinanzierungshaushalt(aegItem.GetFinanzierungshaushaltDefaultValues()[0]);
            }
            else
            {
                AegItemBase aegItem = (checkBox.Tag as AegItemBase);
                aegItem.SetFHManually = true;
            }
        }

        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only when the newly selected entry is the special Verwendungsgruppe string;
            // picking any other entry leaves the selection as it is.
            if (e.AddedItems != null  &&  e.AddedItems.Count > 0)
            {
                if (e.AddedItems[0].ToString() == Wertebereichslisten.VerwendungsgruppeSpecialString)
                {
                    NeueVerwendungsgruppeDialog dialog = new NeueVerwendungsgruppeDialog();
                    dialog.Owner = Application.Current.MainWindow;
                    var ownerWidth = dialog.Owner.RenderSize;
                    var topLeftOwner = new System.Windows.Point(dialog.Owner.Left, dialog.Owner.Top);
                    dialog.ShowInTaskbar = false;
                    dialog.WindowStartupLocation = WindowStartupLocation.Manual;
                    // Centres the dialog horizontally over the main window and places it 200 units
                    // below the window's top. Example: a window at Left 100 with width 1200 and a
                    // dialog width of 400 gives Left = 100 + 600 - 200 = 500.
                    dialog.Left = topLeftOwner.X + (ownerWidth.Width / 2) - (dialog.Width / 2);
                    dialog.Top = topLeftOwner.Y + 200;

                    var frage = (e.Source as ComboBox).Tag as VerwendungsgruppeQuestion;
                    // The entry that was selected before is kept so the choice can be reverted
                    // when the dialog is cancelled or returns invalid input.
                    var previous = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
                    if (dialog.ShowDialog() == true)
                    {
                        string bezeichnung = dialog.Bezeichnung;
                        decimal gehalt = dialog.Gehalt;
                        int leistungsstunden = dialog.Leistungsstunden;


                        // An empty name, a salary of 0 or 0 service hours rejects the input: the
                        // old selection is restored and nothing is registered.
                        if (bezeichnung == null || bezeichnung == "" || gehalt == 0 || leistungsstunden ==0)
                        {
                            frage.Options.MoveCurrentTo(previous);
                            return;
                        }

                        // The new group is registered globally first and then added to this
                        // question's answer list. Example: answers [A, B, X] give Count 3 and
                        // index 2, the list becomes [A, B, new, X], and position Count - 2 = 2
                        // selects the new entry.
                        Wertebereichslisten.AddVerwendungsgruppe(bezeichnung, gehalt, leistungsstunden);

                        ComboBox comboBox = e.Source as ComboBox;
                        VerwendungsgruppeQuestion item = comboBox.Tag as VerwendungsgruppeQuestion;
                        int index = item.PossibleAnswers.Count - 1; // insert before the last entry
                        item.PossibleAnswers.Insert(index, bezeichnung);
                        item.Options.MoveCurrentToPosition(item.PossibleAnswers.Count - 2);
                    }
                    else
                    {
                        frage.Options.MoveCurrentTo(previous);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by every DatePicker handled by this instance. It is false while a calendar is
        /// open and true after it closes, and GotFocus opens the drop-down only when it is true.
        /// </summary>
        private bool doOpenCalendar = true;

        private void DatePicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            var picker = sender as DatePicker;
            doOpenCalendar = true;
        }

        private void DatePicker_CalendarOpened(object sender, RoutedEventArgs e)
        {
            var picker = sender as DatePicker;
            doOpenCalendar = false;
        }

        private void DatePicker_GotFocus(object sender, RoutedEventArgs e)
        {
            var picker = sender as DatePicker;
            if (doOpenCalendar)
            {
                // For the VerkaufsdatumDatePicker only, an empty date is replaced by today's date.
                // The empty marker is default(DateTime), the same value that Escape stores in
                // DatePicker_KeyDown, so a date cleared with Escape becomes today's date the next
                // time the picker gets focus.
                if (picker.Name == "VerkaufsdatumDatePicker") // auto new date
                {
                    if (picker.SelectedDate == default(DateTime))
                    {
                        picker.SelectedDate = DateTime.Now;
                    }
                }

                picker.IsDropDownOpen = true;
            }
        }

        void DatePicker_KeyDown(object sender, KeyEventArgs e)
        {
            var picker = sender as DatePicker;
            // Escape clears the date to new DateTime() instead of null; DatePicker_GotFocus treats
            // that value as empty.
            if (e.Key == Key.Escape)
            {
                picker.SelectedDate = new DateTime();
            }
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            // Opens the context menu of the first Image inside the button and gives that image
            // logical focus first. Right-click on the Image is blocked by the two Image handlers
            // below, so the menu opens through code like this.
            var button = sender as Button;
            if (button != null)
            {
                var image = button.FindFirstControlInChildren("Image") as Image;
                if (image != null)
                {
                    FocusManager.SetFocusedElement(FocusManager.GetFocusScope(image), image);
                    image.ContextMenu.IsOpen = true;
                }
            }
        }

        private void ContextMenuClosed(object sender, RoutedEventArgs e)
        {
            // After the menu closes, logical focus goes back to the Image inside the row that was
            // last recorded in focusedListViewItem.
            if (focusedListViewItem != null)
            {
                var image = focusedListViewItem.FindFirstControlInChildren(typeof (Image).Name) as Image;
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(image), image);
            }
        }

        private void Image_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops WPF from opening the menu on its own; setting IsOpen
            // in code does not raise this event.
            e.Handled = true;
        }

        private void Image_PreviewMouseButtonRightDown(object sender, MouseButtonEventArgs e)
        {
            (sender as Image).ContextMenu.IsOpen = false;
            e.Handled = true;
        }

        void KeyDownHandler(object sender, KeyEventArgs e)
        {
            // Modifiers are compared for equality, so Shift+Space and Ctrl+Plus match only with no
            // other modifier held. These shortcuts call the static methods directly and skip the
            // command's CanExecute check; ExecutePasteRow makes its own null, type and year
            // checks.
            if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                ExecuteSelectRow();
                e.Handled = true;
            }

            if (e.Key == Key.OemPlus && Keyboard.Modifiers == ModifierKeys.Control)
            {
                ExecutePasteRow();
                e.Handled = true;
            }
        }

        private void ListViewGotFocus(object sender, RoutedEventArgs e)
        {
            // Records the active list and re-evaluates paste, because whether paste is allowed
            // depends on this list's year and project flag.
            focusedListView = sender as ListView;
            StaticCommands.PasteRowCommand.RaiseCanExecuteChanged();
        }

        private void ListViewLostFocus(object sender, RoutedEventArgs e)
        {
            focusedListView = null;
        }

        private void PopupFH_Closed(object sender, EventArgs e)
        {
            // Closing the popup checks whether the row's EH value equals the sum of its FH values
            // and shows a notice if they differ; the popup still closes either way.
            AegItemBase aegItemBase = null;
            var popup = sender as Popup;
            var button = popup.Tag as Button;

            var popupCC = popup.FindName("FH") as ContentControl;
            // Type matching is exact: the content must be exactly Haushalt or DoppelHaushalt, and
            // a subclass of either leaves aegItemBase null, which skips the check.
            if (popupCC.Content.GetType() == typeof (Haushalt))
            {
                var haushalt = popupCC.Content as Haushalt;
                aegItemBase = haushalt.Parent as AegItemBase;
            }
            else if (popupCC.Content.GetType() == typeof (DoppelHaushalt))
            {
                var doppelHaushalt = popupCC.Content as DoppelHaushalt;
                aegItemBase = doppelHaushalt.Parent as AegItemBase;
            }
            if (aegItemBase != null && !aegItemBase.CheckEHIsEqualToFHSum())
            {
				ServiceLocator.Current.GetInstance<IDialogService>().ShowInformationDialog(Resources.FehlermeldungEHUngleichFH, "Ok", "Hinweis");
				
			}
            // Returns focus to the button that ButtonShowFH_Click stored in the popup's Tag.
            button.Focus();
        }

        private void PopupFH_Opened(object sender, EventArgs e)
        {
            var popup = sender as Popup;
            UIElement firstControlInPopup = popup.FindName("FH") as UIElement;
            // Focuses the "FH" content, then moves focus one step forward, to the next focusable
            // element in tab order.
            firstControlInPopup.Focus();
            firstControlInPopup.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        void PopupFH_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape and Return both close the popup, which runs the EH/FH check in
            // PopupFH_Closed. The key is marked handled so the controls inside the popup do not
            // also act on it.
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                var popup = sender as Popup;
                popup.IsOpen = false;
                e.Handled = true;
            }
        }

        private void PopupTextBoxGotFocus_Closed(object sender, EventArgs e)
        {
            var popup = sender as Popup;
            var textBox = popup.Tag as TextBox;
            var popupTextBox = popup.FindName("PopupTextBox") as TextBox;
            if (popupTextBox != null)
            {
                // Copies the edited text back to the original text box and calls UpdateSource,
                // which pushes the value to the bound source right away instead of waiting for the
                // binding's own update trigger. Escape also ends up here, so it does not discard
                // the edit.
                textBox.Text = popupTextBox.Text;
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                if (wasTabPressedToLeavePopup)
                {
                    // Only a Tab close moves focus on from the original text box, in the recorded
                    // direction, so Tab and Shift+Tab behave as if they were pressed in that box.
                    textBox.MoveFocus(new TraversalRequest(direction));
                }
            }
        }

        private void PopupTextBoxGotFocus_Opened(object sender, EventArgs e)
        {
            var popup = sender as Popup;
            var textBox = popup.Tag as TextBox;
            var popupTextBox = popup.FindName("PopupTextBox") as TextBox;
            // Resets the Tab flag left over from an earlier popup, then mirrors the text box's
            // MaxLength and Text so the popup editor enforces the same limit.
            wasTabPressedToLeavePopup = false;
            if (popupTextBox != null)
            {
                popupTextBox.MaxLength = textBox.MaxLength;
                popupTextBox.Text = textBox.Text;
                popupTextBox.Focus();
            }
        }

        /// <summary>
        /// Written by PopupTextBoxGotFocus_PreviewKeyDown and read by PopupTextBoxGotFocus_Closed.
        /// Both fields are per instance and shared by every popup editor this dictionary serves.
        /// </summary>
        private FocusNavigationDirection direction;
        private bool wasTabPressedToLeavePopup = false;

        private void PopupTextBoxGotFocus_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var popup = sender as Popup;
            if (e.Key == Key.Tab)
            {
                // Shift is tested as a bit, so Ctrl+Shift+Tab also moves focus backwards.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    direction = FocusNavigationDirection.Previous;
                }
                else
                {
                    direction = FocusNavigationDirection.Next;
                }
                popup.IsOpen = false;
                e.Handled = true;
                wasTabPressedToLeavePopup = true;
            }

            // Escape closes the popup without setting the Tab flag, so focus stays where it is
            // after the text is copied back.
            if (e.Key == Key.Escape)
            {
                popup.IsOpen = false;
                e.Handled = true;
            }
        }

        private void WerkLeistungAutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            // Pressing Delete while the suggestion drop-down is open and text is present removes
            // that text from the shared suggestion list. The box is cleared before it is
            // refocused, so a later LostFocus finds empty text and does not add the removed entry
            // back.
            if (autoCompleteBox.Text != "" && autoCompleteBox.IsDropDownOpen && e.Key == Key.Delete)
            {
                var textToRemove = autoCompleteBox.Text;
                autoCompleteBox.Text = "";
                autoCompleteBox.SelectedItem = null;
                AuswahllistenAEG.WerkleistungenBezeichnung.Remove(textToRemove);
                autoCompleteBox.Focus();
            }
        }

        private void WerkLeistungAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            // Any non-empty text left in the box when it loses focus is added to the suggestion
            // list. The same KeyUp/LostFocus pair is repeated below for the other suggestion
            // lists.
            if (autoCompleteBox.Text != "")
            {
                AuswahllistenAEG.WerkleistungenBezeichnung.Add(autoCompleteBox.Text);
            }
        }

        private void TransferaufwandAutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Same Delete-to-remove rule as the Werkleistung box, applied to the Transferaufwand
            // list.
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "" && autoCompleteBox.IsDropDownOpen && e.Key == Key.Delete)
            {
                var textToRemove = autoCompleteBox.Text;
                autoCompleteBox.Text = "";
                autoCompleteBox.SelectedItem = null;
                AuswahllistenAEG.TransferaufwandBezeichnung.Remove(textToRemove);
                autoCompleteBox.Focus();
            }
        }

        private void TransferaufwandAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "")
            {
                AuswahllistenAEG.TransferaufwandBezeichnung.Add(autoCompleteBox.Text);
            }
        }

        private void PersonalaufwandVBAAutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            // The VBA, Fallzahl and Mitarbeiter boxes all use PersonalaufwandMaßnahme, so removing
            // or adding an entry in one of them changes the suggestions shown in all three.
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "" && autoCompleteBox.IsDropDownOpen && e.Key == Key.Delete)
            {
                var textToRemove = autoCompleteBox.Text;
                autoCompleteBox.Text = "";
                autoCompleteBox.SelectedItem = null;
                AuswahllistenAEG.PersonalaufwandMaßnahme.Remove(textToRemove);
                autoCompleteBox.Focus();
            }
        }

        private void PersonalaufwandVBAAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "")
            {
                AuswahllistenAEG.PersonalaufwandMaßnahme.Add(autoCompleteBox.Text);
            }
        }

        private void PersonalaufwandFallzahlAutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "" && autoCompleteBox.IsDropDownOpen && e.Key == Key.Delete)
            {
                var textToRemove = autoCompleteBox.Text;
                autoCompleteBox.Text = "";
                autoCompleteBox.SelectedItem = null;
                AuswahllistenAEG.PersonalaufwandMaßnahme.Remove(textToRemove);
                autoCompleteBox.Focus();
            }
        }

        private void PersonalaufwandFallzahlAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "")
            {
                AuswahllistenAEG.PersonalaufwandMaßnahme.Add(autoCompleteBox.Text);
            }
        }

        private void PersonalaufwandMitarbeiterAutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "" && autoCompleteBox.IsDropDownOpen && e.Key == Key.Delete)
            {
                var textToRemove = autoCompleteBox.Text;
                autoCompleteBox.Text = "";
                autoCompleteBox.SelectedItem = null;
                AuswahllistenAEG.PersonalaufwandMaßnahme.Remove(textToRemove);
                autoCompleteBox.Focus();
            }
        }

        private void PersonalaufwandMitarbeiterAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "")
            {
                AuswahllistenAEG.PersonalaufwandMaßnahme.Add(autoCompleteBox.Text);
            }
        }

        private void PersonalaufwandTatigkeitsschrittAutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Same pattern, applied to the Tätigkeitsschritt list.
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "" && autoCompleteBox.IsDropDownOpen && e.Key == Key.Delete)
            {
                var textToRemove = autoCompleteBox.Text;
                autoCompleteBox.Text = "";
                autoCompleteBox.SelectedItem = null;
                AuswahllistenAEG.PersonalaufwandTätigkeitsschritt.Remove(textToRemove);
                autoCompleteBox.Focus();
            }
        }

        private void PersonalaufwandTatigkeitsschrittAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "")
            {
                AuswahllistenAEG.PersonalaufwandTätigkeitsschritt.Add(autoCompleteBox.Text);
            }
        }

        private void ErträgeVerwaltungTransfersAutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Same pattern, applied to the Erträge Verwaltung/Transfers list.
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "" && autoCompleteBox.IsDropDownOpen && e.Key == Key.Delete)
            {
                var textToRemove = autoCompleteBox.Text;
                autoCompleteBox.Text = "";
                autoCompleteBox.SelectedItem = null;
                AuswahllistenAEG.ErträgeVerwaltungTransfersBezeichnung.Remove(textToRemove);
                autoCompleteBox.Focus();
            }
        }

        private void ErträgeVerwaltungTransfersAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "")
            {
                AuswahllistenAEG.ErträgeVerwaltungTransfersBezeichnung.Add(autoCompleteBox.Text);
            }
        }

        private void BetriebSachaufwandAutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Same pattern, applied to the list for other operating and material costs.
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "" && autoCompleteBox.IsDropDownOpen && e.Key == Key.Delete)
            {
                var textToRemove = autoCompleteBox.Text;
                autoCompleteBox.Text = "";
                autoCompleteBox.SelectedItem = null;
                AuswahllistenAEG.SonstBetrSachaufwandBezeichnung.Remove(textToRemove);
                autoCompleteBox.Focus();
            }
        }

        private void BetriebSachaufwandAutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var autoCompleteBox = sender as FocusableAutoCompleteBox;
            if (autoCompleteBox.Text != "")
            {
                AuswahllistenAEG.SonstBetrSachaufwandBezeichnung.Add(autoCompleteBox.Text);
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            // Scrolls back to the start, so a long value shows its beginning once editing ends.
            textBox.ScrollToHome();
        }

        public static bool CanExecutePasteRow()
        {
            // When the focused list's DataContext is a year view model and a row is held, the
            // row's year and IsInProject flag must match that list. Example: a row copied from
            // year 2020 cannot be pasted into a focused 2021 list. With no focused list, or a
            // different DataContext, the result depends only on whether a row is held.
            if (focusedListView != null)
            {
                var aegJahr = focusedListView.DataContext as ViewModels.AEGs.AegJahrBase;
                if (aegJahr != null)
                {
                    if (aegItemCopy != null)
                    {
                        if (aegJahr.Number != aegItemCopy.Jahr)
                        {
                            return false;
                        }

                        if ((aegJahr.Model as AegJahrBase).IsInProject != aegItemCopy.IsInProject)
                        {
                            return false;
                        }
                    }
                }
            }

            return aegItemCopy != null;
        }

        public static void ExecuteCopyRow()
        {
            // Reads the row from the DataContext of the focused element. If that is not an
            // AegItemBase, the row held before is kept.
            var element = Keyboard.FocusedElement;
            var aegItem = (element as FrameworkElement).DataContext as AegItemBase;
            if (aegItem != null)
            {
                // The deep copy keeps the row's own year and Dauer, so it can only be pasted back
                // into the same year.
                aegItemCopy = aegItem.DeepCopy(aegItem.Jahr, aegItem.Dauer);
            }
            // Empties the system clipboard; the row itself is held only in aegItemCopy.
            Clipboard.Clear();
            SetFocusedListViewItem(element, aegItem);
        }

        public static void ExecuteCutRow()
        {
            var element = Keyboard.FocusedElement;
            var aegItem = (element as FrameworkElement).DataContext as AegItemBase;
            if (aegItem != null)
            {
                // Cut stores the live row with no copy, so the row stays in its list until a paste
                // moves it.
                aegItemCopy = aegItem;
            }
            Clipboard.Clear();
            SetFocusedListViewItem(element, aegItem);
        }

        public static void ExecuteDeleteRow()
        {
            var element = Keyboard.FocusedElement;
            var aegItem = (element as FrameworkElement).DataContext as AegItemBase;
            // Goes through the same confirmation and refocusing as the remove buttons.
            RemoveAegItem(aegItem);
        }

        public static void ExecutePasteRow()
        {
            if (aegItemCopy == null)
            {
                return;
            }
            var element = Keyboard.FocusedElement;
            AegItemBase aegItem = (element as FrameworkElement).DataContext as AegItemBase;
            if (aegItem == null)
            {
                return;
            }

            int focusedItemIndex = 0;
            // Pasting needs a focused row of exactly the same runtime type as the held row, in a
            // year whose Number equals the held row's Jahr; otherwise nothing changes and
            // focusedItemIndex stays 0.
            if (aegItem.GetType() == aegItemCopy.GetType())
            {
                var parentJahr = GetParentJahr(aegItem);
                if (parentJahr != null && parentJahr.Number == aegItemCopy.Jahr)
                {
                    if (aegItemCopy.Parent == null)// from new AegItem: copy to previous position
                    {
                        // Inserts at the focused row's index, which puts the pasted row before it.
                        // Example: Children [A, B, C] with B focused becomes [A, copy, B, C].
                        parentJahr.Children.Insert(parentJahr.Children.IndexOf(aegItem), aegItemCopy);
                        aegItemCopy.UpdateCalculations();
                        // The index is counted only among AegItems of the focused row's type and
                        // is later used as the container index in the focused ListView.
                        focusedItemIndex =
                            (from item in parentJahr.AegItems where item.GetType() == aegItem.GetType() select item).ToList
                                ().IndexOf(aegItemCopy);
                        // A fresh deep copy replaces the one just inserted, so each further paste
                        // adds a separate object.
                        aegItemCopy = aegItemCopy.DeepCopy(aegItem.Jahr, aegItem.Dauer); // can be pasted again and again
                    }
                    else if (parentJahr.Children.Contains(aegItemCopy)) // from already pasted item: move to previous position
                    {
                        // Moves a cut row to the focused row's position. Example: Children [A, B,
                        // C, D] with D cut and B focused becomes [A, D, B, C] after Move(3, 1).
                        parentJahr.Children.Move(parentJahr.Children.IndexOf(aegItemCopy),
                            parentJahr.Children.IndexOf(aegItem));
                        aegItemCopy.UpdateCalculations();
                        focusedItemIndex =
                            (from item in parentJahr.AegItems where item.GetType() == aegItem.GetType() select item).ToList
                                ().IndexOf(aegItemCopy);
                        aegItemCopy = null; // move can be done only once
                        // The held row is now null, so paste has to be re-evaluated and bound
                        // controls disable it.
                        StaticCommands.PasteRowCommand.RaiseCanExecuteChanged();
                    }
                    // Renumbers the year's rows after an insert or a move.
                    parentJahr.UpdateAegItemsNumbers();
                }
            }

            // This local shadows the static field and is set only when the ListView itself has
            // keyboard focus; the chosen row container then becomes the recorded and focused row.
            var focusedListView = Keyboard.FocusedElement as ListView;
            if (focusedListView != null)
            {
                var focusedListViewItem = focusedListView.ItemContainerGenerator.ContainerFromIndex(focusedItemIndex) as ListViewItem;
                if (focusedListViewItem != null)
                {
                    AegsDataTemplates.focusedListViewItem = focusedListViewItem;
                    focusedListViewItem.Focus();
                }
            }
        }

        public static void ExecuteSelectRow()
        {
            var element = Keyboard.FocusedElement;
            // Walks up from the focused element to the nearest Grid, takes the first Image inside
            // it, and gives logical focus to the ListViewItem that contains that image.
            var grid = (element as UIElement).FindVisualParent<Grid>();
            if (grid != null)
            {
                var image = grid.FindFirstControlInChildren(typeof (Image).Name) as Image;
                if (image != null)
                {
                    var listviewItemParent = image.FindVisualParent<ListViewItem>();
                    if (listviewItemParent != null)
                    {
                        FocusManager.SetFocusedElement(FocusManager.GetFocusScope(listviewItemParent), listviewItemParent);
                    }
                }
            }
        }

        private static AegJahrBase GetParentJahr(AegItemBase aegItem)
        {
            AegJahrBase parentJahr = null;
            // A row's Parent is either a year view model that wraps the model, or the model year
            // itself. Both cases return the model AegJahrBase, or null when the Parent is neither.
            var parentQuestionnaireElement = aegItem.Parent as ViewModels.AEGs.AegJahrBase;
            if (parentQuestionnaireElement == null)
            {
                parentJahr = aegItem.Parent as AegJahrBase;
            }
            else
            {
                parentJahr = (parentQuestionnaireElement).Model as AegJahrBase;
            }
            return parentJahr;
        }

        private static void RemoveAegItem(object sender)
        {
            // Any sender that is not a Button is ignored.
            var button = sender as Button;
            if (button != null)
            {
                RemoveAegItem(button.Tag as AegItemBase);
            }
        }

        private static void RemoveAegItem(AegItemBase aegItem)
        {
            if (aegItem == null)
            {
                return;
            }

            // The year is either the direct Parent or the Model of a QuestionnairePage parent; if
            // neither resolves, the method returns without asking.
            var aegJahr = aegItem.Parent as AegJahrBase;
            if (aegJahr == null)
            {
                aegJahr = ((aegItem.Parent as QuestionnairePage).Model as AegJahrBase);
            }

            if (aegJahr == null)
            {
                return;
            }

            if (ServiceLocator.Current.GetInstance<IDialogService>()
                .ShowYesNoDialog(Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                // The position is counted among rows of the same type, because that is the index
                // used for the matching ListView's containers; a row not found in its year stops
                // the removal.
                var aegItemIndex = (from item in aegJahr.AegItems where item.GetType() == aegItem.GetType() select item).ToList().IndexOf(aegItem);
                if (aegItemIndex == -1)
                {
                    return;
                }
                aegJahr.RemoveAegItem(aegItem);

                // Keeps focus at the same position, clamped to the new last row. Example: removing
                // index 2 of three rows leaves two, so Min(2, 1) = 1. Removing the only row gives
                // -1, and focus is left unchanged.
                aegItemIndex = Math.Min(aegItemIndex, (from item in aegJahr.AegItems where item.GetType() == aegItem.GetType() select item).ToList().Count - 1);
                if (aegItemIndex > -1)
                {
                    var focusedListView = Keyboard.FocusedElement as ListView;
                    if (focusedListView != null)
                    {
                        var focusedListViewItem = focusedListView.ItemContainerGenerator.ContainerFromIndex(aegItemIndex) as ListViewItem;
                        if (focusedListViewItem != null)
                        {
                            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(focusedListViewItem), focusedListViewItem);
                            AegsDataTemplates.focusedListViewItem = focusedListViewItem;
                        }
                    }
                }
            }
        }

        private static void SetFocusedListViewItem(IInputElement focusedElement, AegItemBase aegItem)
        {
            ListViewItem focusedListViewItem = null;
            // The type match is exact. If focus is inside a row rather than on its ListViewItem,
            // the container is looked up by the row's same-type index in the focused list.
            if (focusedElement.GetType() != typeof(ListViewItem))
            {
                if (focusedListView != null && aegItem != null)
                {
                    // search for the ListViewItem of the copied row
                    var parentJahr = GetParentJahr(aegItem);
                    if (parentJahr != null)
                    {
                        int focusedItemIndex = (from item in parentJahr.AegItems where item.GetType() == aegItem.GetType() select item).ToList().IndexOf(aegItem);
                        focusedListViewItem = focusedListView.ItemContainerGenerator.ContainerFromIndex(focusedItemIndex) as ListViewItem;
                    }
                }
            }
            else
            {
                focusedListViewItem = focusedElement as ListViewItem;
            }
            // Always overwrites the recorded row, with null when no container was found.
            AegsDataTemplates.focusedListViewItem = focusedListViewItem;
        }
    }
}
