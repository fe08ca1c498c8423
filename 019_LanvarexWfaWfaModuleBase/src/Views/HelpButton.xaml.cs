/*
 * Help button control configured through two dependency properties. Assigning a command makes the
 * inner Help button visible with a fixed width and margin. A margin string sets a uniform outer
 * margin. Static change callbacks route each change to the matching instance method.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lanvarex.Wfa.WfaModuleBase.Views
{
    /// <summary>
    /// Interaktionslogik für HelpButton.xaml
    /// </summary>
    public partial class HelpButton : UserControl
    {

        /// <summary>
        /// Registered under the name SetHelpCommand, the same name as the CLR wrapper that XAML
        /// sets or binds.
        /// </summary>
        public static DependencyProperty TestProperty = DependencyProperty.Register(
            "SetHelpCommand", typeof(ICommand), typeof(HelpButton), new PropertyMetadata(OnCommandChanged));

        public static DependencyProperty TestPropertyMargin = DependencyProperty.Register(
            "SetMargin", typeof(string), typeof(HelpButton), new PropertyMetadata(OnMarginChanged));

        private static void OnCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj != null)
            {
                if (obj is HelpButton)
                {
                    (obj as HelpButton).UpdateCommand(e);
                }
            }
        }

        private static void OnMarginChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj != null)
            {
                if (obj is HelpButton)
                {
                    (obj as HelpButton).UpdateMargin(e);
                }
            }
        }

        /// <summary>
        /// A null command changes nothing, so clearing it leaves the button visible with its old
        /// command. A non-null command also resets Margin to 5, overwriting any earlier SetMargin
        /// value.
        /// </summary>
        private void UpdateCommand(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                this.Help.Command = (ICommand)e.NewValue;
                this.Help.Width = 35;
                this.Help.Visibility = Visibility.Visible;
                this.Margin = new Thickness(5);
            }
        }

        private void UpdateMargin(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // Parses the string as a whole number and applies it to all four sides, e.g. "8"
                // gives Thickness(8); text such as "2.5" makes int.Parse throw a FormatException.
                this.Margin = new Thickness(int.Parse(e.NewValue.ToString()));
            }
        }

        public ICommand SetHelpCommand
        {
            get { return (ICommand)GetValue(TestProperty); }
            set { SetValue(TestProperty, value); }
        }

        public string SetMargin
        {
            get { return (string)GetValue(TestPropertyMargin); }
            set { SetValue(TestPropertyMargin, (string)value); }
        }

        public HelpButton()
        {
            InitializeComponent();
        }
    }
}
