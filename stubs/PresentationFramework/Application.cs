// Stand-in for WPF's Application (PresentationFramework), for the test run only: Current, which
// DataService and UIServices ask for; no application runs in a test, so it is null.
using System.Windows.Threading;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        public static Application Current
        {
            get { return null; }
        }
    }
}
