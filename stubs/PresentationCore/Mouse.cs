// Stand-in for WPF's Mouse, Cursor and Cursors (PresentationCore), for the test run only: the
// override cursor that UIServices.SetBusyState sets to the wait cursor, held as set.
namespace System.Windows.Input
{
    public static class Mouse
    {
        public static Cursor OverrideCursor { get; set; }
    }

    public sealed class Cursor
    {
    }

    public static class Cursors
    {
        public static Cursor Wait { get; } = new Cursor();
    }
}
