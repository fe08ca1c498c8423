/*
 * Picks a vertical gradient brush for a WfaSiblingId, fading from the sibling's colour at the top
 * toward a fixed near-white grey. Its 25 colours match SelectedWfaSiblingIdToColorConverter in the
 * same order, so the two converters stay consistent only while both tables are edited together.
 * All gradients share one background colour and one pair of points built at the start of each
 * call. A null or unlisted id gets a flat white SolidColorBrush, not a gradient.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Shell.Converter
{
    [ValueConversion(typeof(WfaSiblingId), typeof(Brush))]
    public class WfaSiblingIdToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is the colour every gradient ends at; changing it changes the lower part of all
            // 25 sibling brushes at once.
            var backGroundColor = Color.FromRgb(249, 249, 249);
            var start = new Point(0, 0);
            // The points are relative to the element's bounds, so (0,0) to (0,1.2) runs straight
            // down and ends past the bottom edge. At the bottom the blend is only 1/1.2, about
            // 83%, of the way to the grey, so the pure grey is never drawn inside the element.
            var end = new Point(0, 1.2);

            if (value != null)
            {
                // A non-null value must be a boxed WfaSiblingId; any other type makes this cast
                // throw InvalidCastException.
                var siblingId = (WfaSiblingId)value;
                switch (siblingId)
                {
                    // Each case passes the sibling colour as the start colour, so that colour sits
                    // at the top edge, with the same background and points.
                    case WfaSiblingId.SiblingId1:
                        return new LinearGradientBrush(Colors.LightBlue, backGroundColor,start,end);
                    case WfaSiblingId.SiblingId2:
                        return new LinearGradientBrush(Colors.LightGreen, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId3:
                        return new LinearGradientBrush(Colors.LightPink, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId4:
                        return new LinearGradientBrush(Colors.LightCyan, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId5:
                        return new LinearGradientBrush(Colors.LightSteelBlue, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId6:
                        return new LinearGradientBrush(Colors.LightYellow, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId7:
                        return new LinearGradientBrush(Colors.LightCoral, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId8:
                        return new LinearGradientBrush(Colors.LightGoldenrodYellow, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId9:
                        return new LinearGradientBrush(Colors.LightGray, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId10:
                        return new LinearGradientBrush(Colors.LightSalmon, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId11:
                        return new LinearGradientBrush(Colors.LightSeaGreen, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId12:
                        return new LinearGradientBrush(Colors.LightSkyBlue, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId13:
                        return new LinearGradientBrush(Colors.Lime, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId14:
                        return new LinearGradientBrush(Colors.LightSlateGray, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId15:
                        return new LinearGradientBrush(Colors.MediumAquamarine, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId16:
                        return new LinearGradientBrush(Colors.MediumPurple, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId17:
                        return new LinearGradientBrush(Colors.MediumTurquoise, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId18:
                        return new LinearGradientBrush(Colors.MediumVioletRed, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId19:
                        return new LinearGradientBrush(Colors.MintCream, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId20:
                        return new LinearGradientBrush(Colors.MistyRose, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId21:
                        return new LinearGradientBrush(Colors.Olive, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId22:
                        return new LinearGradientBrush(Colors.Orange, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId23:
                        return new LinearGradientBrush(Colors.PaleGreen, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId24:
                        return new LinearGradientBrush(Colors.PaleVioletRed, backGroundColor, start, end);
                    case WfaSiblingId.SiblingId25:
                        return new LinearGradientBrush(Colors.Silver, backGroundColor, start, end);
                    // This covers enum values that are not among the 25 named ids. It returns
                    // plain white with no gradient, so such items look flat next to known
                    // siblings.
                    default:
                        return new SolidColorBrush(Colors.White);
                }
            }
            // A null binding value also gets flat white, the same as an unknown id.
            return new SolidColorBrush(Colors.White);
        }

        /// <summary>
        /// The mapping is one-way; a binding that writes back through this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
