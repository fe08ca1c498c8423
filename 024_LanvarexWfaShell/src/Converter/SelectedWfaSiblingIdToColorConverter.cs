/*
 * Picks a solid background brush for a WfaSiblingId, giving each of 25 sibling ids its own light
 * or medium colour and white to anything else. The colour order is the same as in
 * WfaSiblingIdToColorConverter, so a sibling's solid and gradient brushes share a hue. Reordering
 * either table breaks that match. Every call builds a new brush; none is cached or frozen.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Shell.Converter
{
    /// <summary>
    /// The attribute only describes the mapping to tools and designers; it does not check the bound
    /// type.
    /// </summary>
    [ValueConversion(typeof(WfaSiblingId), typeof(Brush))]
    public class SelectedWfaSiblingIdToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A non-null value must be a boxed WfaSiblingId; any other type makes this cast
                // throw InvalidCastException.
                var siblingId = (WfaSiblingId)value;
                // The ids are compared one by one, so the first match returns; SiblingId1 gives
                // LightBlue and SiblingId25 gives Silver.
                if(siblingId == WfaSiblingId.SiblingId1)
                    return new SolidColorBrush(Colors.LightBlue);
                if(siblingId == WfaSiblingId.SiblingId2)
                    return new SolidColorBrush(Colors.LightGreen);
                if(siblingId == WfaSiblingId.SiblingId3)
                    return new SolidColorBrush(Colors.LightPink);
                if(siblingId == WfaSiblingId.SiblingId4)
                    return new SolidColorBrush(Colors.LightCyan);
                if(siblingId == WfaSiblingId.SiblingId5)
                    return new SolidColorBrush(Colors.LightSteelBlue);
                if(siblingId == WfaSiblingId.SiblingId6)
                    return new SolidColorBrush(Colors.LightYellow);
                if(siblingId == WfaSiblingId.SiblingId7)
                    return new SolidColorBrush(Colors.LightCoral);
                if(siblingId == WfaSiblingId.SiblingId8)
                    return new SolidColorBrush(Colors.LightGoldenrodYellow);
                if(siblingId == WfaSiblingId.SiblingId9)
                    return new SolidColorBrush(Colors.LightGray);
                if(siblingId == WfaSiblingId.SiblingId10)
                    return new SolidColorBrush(Colors.LightSalmon);
                if(siblingId == WfaSiblingId.SiblingId11)
                    return new SolidColorBrush(Colors.LightSeaGreen);
                if(siblingId == WfaSiblingId.SiblingId12)
                    return new SolidColorBrush(Colors.LightSkyBlue);
                if(siblingId == WfaSiblingId.SiblingId13)
                    return new SolidColorBrush(Colors.Lime);
                if(siblingId == WfaSiblingId.SiblingId14)
                    return new SolidColorBrush(Colors.LightSlateGray);
                if(siblingId == WfaSiblingId.SiblingId15)
                    return new SolidColorBrush(Colors.MediumAquamarine);
                if(siblingId == WfaSiblingId.SiblingId16)
                    return new SolidColorBrush(Colors.MediumPurple);
                if(siblingId == WfaSiblingId.SiblingId17)
                    return new SolidColorBrush(Colors.MediumTurquoise);
                if(siblingId == WfaSiblingId.SiblingId18)
                    return new SolidColorBrush(Colors.MediumVioletRed);
                if(siblingId == WfaSiblingId.SiblingId19)
                    return new SolidColorBrush(Colors.MintCream);
                if(siblingId == WfaSiblingId.SiblingId20)
                    return new SolidColorBrush(Colors.MistyRose);
                if(siblingId == WfaSiblingId.SiblingId21)
                    return new SolidColorBrush(Colors.Olive);
                if(siblingId == WfaSiblingId.SiblingId22)
                    return new SolidColorBrush(Colors.Orange);
                if(siblingId == WfaSiblingId.SiblingId23)
                    return new SolidColorBrush(Colors.PaleGreen);
                if(siblingId == WfaSiblingId.SiblingId24)
                    return new SolidColorBrush(Colors.PaleVioletRed);
                if(siblingId == WfaSiblingId.SiblingId25)
                    return new SolidColorBrush(Colors.Silver);


                // An enum value outside the 25 listed, for example an undefined number cast to
                // WfaSiblingId, falls through to white.
                return new SolidColorBrush(Colors.White);
            }

            // A null binding value gets the same white brush as an unknown id.
            return new SolidColorBrush(Colors.White);
        }

        /// <summary>
        /// Only id-to-brush conversion is supported; a TwoWay or OneWayToSource binding through
        /// this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
