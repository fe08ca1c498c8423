/*
 * Shows a combo box of groups taken from Wertebereichslisten. When the user picks the special
 * entry from the opened drop-down, a dialog asks for a new group. A confirmed, complete entry is
 * registered, the list is rebound and the new item is selected. The isSettingSelectedIndex flag is
 * set when the drop-down opens and cleared after handling. This means the dialog only opens for
 * selections made through the drop-down.
 */
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.Questionnaire {

    /// <summary>
    /// Interaction logic for VerwendungsgruppeQuestionView.xaml
    /// </summary>
    public partial class VerwendungsgruppeQuestionView : UserControl {

        private bool isSettingSelectedIndex;

        public VerwendungsgruppeQuestionView() {
            InitializeComponent();
            ComboBox.ItemsSource = Wertebereichslisten.Verwendungsgruppe;
        }

        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {

            if ((e.AddedItems != null) && (e.AddedItems.Count > 0) && isSettingSelectedIndex) {
                if (e.AddedItems[0].ToString() == Wertebereichslisten.VerwendungsgruppeSpecialString) {

                    NeueVerwendungsgruppeDialog dialog = new NeueVerwendungsgruppeDialog();
                    dialog.Owner = Application.Current.MainWindow;
                    System.Windows.Size mainWindowSize = dialog.Owner.RenderSize;
                    Point mainWindowPosition = new Point(dialog.Owner.Left, dialog.Owner.Top);
                    dialog.ShowInTaskbar = false;
                    dialog.WindowStartupLocation = WindowStartupLocation.Manual;
                    // The dialog is centred horizontally on the main window, 200 units below its
                    // top. For example, Left 100, width 1200 and dialog width 400 give 100 + 600 -
                    // 200 = 500.
                    dialog.Left = mainWindowPosition.X + mainWindowSize.Width / 2 - dialog.Width / 2;
                    dialog.Top = mainWindowPosition.Y + 200;

                    if (dialog.ShowDialog() == true) {
                        string bezeichnung = dialog.Bezeichnung;
                        decimal gehalt = dialog.Gehalt;
                        int leistungsstunden = dialog.Leistungsstunden;

                        // An empty designation or a zero salary or zero hours adds nothing.
                        if ((bezeichnung == null) || (bezeichnung == "") || (gehalt == 0) || (leistungsstunden == 0)) {
                            return;
                        }

                        Wertebereichslisten.AddVerwendungsgruppe(bezeichnung, gehalt, leistungsstunden);

                        // Invoking an empty delegate at Background priority lets queued dispatcher
                        // work of higher priority finish before the rebind.
                        if (Application.Current != null)
                            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.ThreadStart(delegate { }));
                        // Clearing ItemsSource first forces the items to be rebuilt even when the
                        // same collection instance is assigned again.
                        ComboBox.ItemsSource = null;
                        ComboBox.ItemsSource = Wertebereichslisten.Verwendungsgruppe;
                        // Selects the second-to-last item; with six items after the add, that is
                        // index 4.
                        ComboBox.SelectedIndex = ComboBox.Items.Count - 2;
                    }
                }
            }

            isSettingSelectedIndex = false;
        }

        void ComboBox_DropDownOpened(object sender, System.EventArgs e) {
            // Marks the following selection as one made by the user through the drop-down.
            isSettingSelectedIndex = true;
        }
    }
}
