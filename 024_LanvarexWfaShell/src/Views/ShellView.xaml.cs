/*
 * Main window code-behind that forwards user actions. Of the dropped files, only the first goes to
 * the ShellViewModel. The zoom slider value goes into the application properties. Closing is
 * cancelled when the view model's CheckCanExit returns false.
 */
using System.ComponentModel;
using System.Windows;
using Lanvarex.Wfa.Shell.ViewModels;

namespace Lanvarex.Wfa.Shell.Views
{
    public partial class ShellView : Window
    {
        public ShellView()
        {
            InitializeComponent();
        }

        private void ShellView_Drop(object sender, DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];

            if (files != null && files.Length > 0)
            {
                ((ShellViewModel)this.DataContext).ExecuteDrop(files[0]);
            }
        }

        private void ZoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Application.Current.Properties["ZoomFactor"] = e.NewValue;
        }

        private void ShellView_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = !((ShellViewModel)this.DataContext).CheckCanExit();
        }
    }
}
