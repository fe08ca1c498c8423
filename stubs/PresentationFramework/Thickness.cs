// Stand-in for WPF's System.Windows.Thickness (PresentationFramework), loaded only by the test run under
// Mono: the four edges, set through the constructor, and the comparison the models' option items make
// when their margin changes.
namespace System.Windows
{
    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
            : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public static bool operator ==(Thickness t1, Thickness t2)
        {
            return t1.Left == t2.Left && t1.Top == t2.Top && t1.Right == t2.Right && t1.Bottom == t2.Bottom;
        }

        public static bool operator !=(Thickness t1, Thickness t2)
        {
            return !(t1 == t2);
        }

        public override bool Equals(object obj)
        {
            return obj is Thickness && this == (Thickness)obj;
        }

        public override int GetHashCode()
        {
            return Left.GetHashCode() ^ Top.GetHashCode() ^ Right.GetHashCode() ^ Bottom.GetHashCode();
        }
    }
}
