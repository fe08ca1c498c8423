using System;
using System.Windows.Data;
using System.Windows.Media;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Shell.Converter
{
    [ValueConversion(typeof(WfaSiblingId), typeof(Brush))]
    public class SelectedWfaSiblingIdToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The cast throws if a bound value is not a WfaSiblingId; only null takes the
                // white fallback below.
                var siblingId = (WfaSiblingId)value;
                // Each of the 25 sibling ids gets a fixed solid colour so instances can be told
                // apart; the same id-to-colour table is kept in WfaSiblingIdToColorConverter, and
                // a colour changed here should change there too.
                if(siblingId == WfaSiblingId.Siblingid1)
                    return new SolidColorBrush(Colors.LightBlue);
                if(siblingId == WfaSiblingId.Siblingid2)
                    return new SolidColorBrush(Colors.LightGreen);
                if(siblingId == WfaSiblingId.Siblingid3)
                    return new SolidColorBrush(Colors.LightPink);
                if(siblingId == WfaSiblingId.Siblingid4)
                    return new SolidColorBrush(Colors.LightCyan);
                if(siblingId == WfaSiblingId.Siblingid5)
                    return new SolidColorBrush(Colors.LightSteelBlue);
                if(siblingId == WfaSiblingId.Siblingid6)
                    return new SolidColorBrush(Colors.LightYellow);
                if(siblingId == WfaSiblingId.Siblingid7)
                    return new SolidColorBrush(Colors.LightCoral);
                if(siblingId == WfaSiblingId.Siblingid8)
                    return new SolidColorBrush(Colors.LightGoldenrodYellow);
                if(siblingId == WfaSiblingId.Siblingid9)
                    return new SolidColorBrush(Colors.LightGray);
                if(siblingId == WfaSiblingId.Siblingid10)
                    return new SolidColorBrush(Colors.LightSalmon);
                if(siblingId == WfaSiblingId.Siblingid11)
                    return new SolidColorBrush(Colors.LightSeaGreen);
                if(siblingId == WfaSiblingId.Siblingid12)
                    return new SolidColorBrush(Colors.LightSkyBlue);
                if(siblingId == WfaSiblingId.Siblingid13)
                    return new SolidColorBrush(Colors.Lime);
                if(siblingId == WfaSiblingId.Siblingid14)
                    return new SolidColorBrush(Colors.LightSlateGray);
                if(siblingId == WfaSiblingId.Siblingid15)
                    return new SolidColorBrush(Colors.MediumAquamarine);
                if(siblingId == WfaSiblingId.Siblingid16)
                    return new SolidColorBrush(Colors.MediumPurple);
                if(siblingId == WfaSiblingId.Siblingid17)
                    return new SolidColorBrush(Colors.MediumTurquoise);
                if(siblingId == WfaSiblingId.Siblingid18)
                    return new SolidColorBrush(Colors.MediumVioletRed);
                if(siblingId == WfaSiblingId.Siblingid19)
                    return new SolidColorBrush(Colors.MintCream);
                if(siblingId == WfaSiblingId.Siblingid20)
                    return new SolidColorBrush(Colors.MistyRose);
                if(siblingId == WfaSiblingId.Siblingid21)
                    return new SolidColorBrush(Colors.Olive);
                if(siblingId == WfaSiblingId.Siblingid22)
                    return new SolidColorBrush(Colors.Orange);
                if(siblingId == WfaSiblingId.Siblingid23)
                    return new SolidColorBrush(Colors.PaleGreen);
                if(siblingId == WfaSiblingId.Siblingid24)
                    return new SolidColorBrush(Colors.PaleVioletRed);
                if(siblingId == WfaSiblingId.Siblingid25)
                    return new SolidColorBrush(Colors.Silver);


                // An id outside Siblingid1 to Siblingid25 falls through to white, the same as no
                // value at all.
                return new SolidColorBrush(Colors.White);
            }

            // Null, as when no sibling is selected, gives a white background.
            return new SolidColorBrush(Colors.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
