/*
 * Specializes the generic BooleanConverter base for Visibility, handing it Visible and Collapsed
 * as its two target values.
 */
using System;
using System.Windows;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Summary description for BoolToVisibilityConverter.
    /// </summary>
    public sealed class BoolToVisibilityConverter : BooleanConverter<Visibility>
    {
        public BoolToVisibilityConverter()
            : base(Visibility.Visible, Visibility.Collapsed)
        { }
    }
}
