// Stand-in for WPF's PresentationCore, which Mono does not have; only the test run loads it (the
// program builds and runs against the real one): Color and SolidColorBrush, which WfaModuleBase's
// ConstantValues creates when the models first read its valorisation constants.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return new Color { A = 255, R = r, G = g, B = b };
        }
    }

    public class SolidColorBrush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
