// Stand-in for WPF's Window (PresentationFramework), for the test run only: the base type of the
// DialogService's dialogs, which Mono resolves when it loads DialogService's fields.
namespace System.Windows
{
    public class Window
    {
    }
}
