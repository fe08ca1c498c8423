// Stand-in for WPF's UIElement and Visibility (PresentationCore), for the test run only: the type
// IWfaModuleViewExtensions.IsVisible checks a module view against before DataService saves it, and
// the Visibility it then reads.
namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }

    public class UIElement
    {
        public Visibility Visibility { get; }
    }
}
