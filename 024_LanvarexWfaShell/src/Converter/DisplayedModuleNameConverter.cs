/*
 * Turns a bound module name and its save state into a window title, and splits such a title back
 * into those two values. Convert reads the text of values[0], hands the part before the first " -
 * " to CheckIsValidPath, and only when that check passes drops everything up to the last directory
 * separator. It then adds the unsaved marker from values[1]. ConvertBack does not restore a
 * removed directory; it only removes a trailing " *".
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Shell.Converter
{
    /// <summary>
    /// Builds the title shown for a module: if the part before " - " is a path with a directory,
    /// the directory is cut off, and " *" is added unless the second value is SaveState.Saved.
    /// </summary>
    public class DisplayedModuleNameConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Returns true only when the text has a non-empty directory part and its file and
        /// directory parts hold no character that Path lists as invalid. For example,
        /// "C:\proj\a.wfa" splits into "C:\proj" and "a.wfa" and passes, while "a.wfa" has an empty
        /// directory and fails; any exception from the Path calls also gives false.
        /// </summary>
        private bool CheckIsValidPath(string expression)
        {
            try
            {
                string file = Path.GetFileName(expression);
                string directory = Path.GetDirectoryName(expression);
                // An empty directory means a bare file name, so there is nothing to cut off.
                if (directory == "")
                    return false;


                foreach (char invalidPathChar in Path.GetInvalidFileNameChars())
                {
                    if (file.Contains(new string(invalidPathChar, 1)))
                        return false;
                }

                foreach (char invalidDirectoryNameChar in Path.GetInvalidPathChars())
                {
                    if (directory.Contains(new string(invalidDirectoryNameChar, 1)))
                        return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length > 0)
            {
                string moduleName = values[0].ToString();
                string displayedModuleName = values[0].ToString();
                // The check is > 0 rather than >= 0, so a title that starts with " - " is shown
                // whole and its prefix is never checked.
                if (moduleName.IndexOf(" - ") > 0)
                {
                    moduleName = moduleName.Substring(0, moduleName.IndexOf(" - "));

                    if (CheckIsValidPath(moduleName))
                    {
                        // The cut position comes from the prefix but is applied to the full
                        // string, so the " - ..." suffix survives: "C:\proj\a.wfa - Main" has its
                        // last separator at index 7, giving "a.wfa - Main".
                        int start = moduleName.LastIndexOf(Path.DirectorySeparatorChar);
                        displayedModuleName = displayedModuleName.Substring(start + 1);
                    }
                }

                // The type must match exactly; if values[1] is missing or not a SaveState, the
                // name is returned with no marker.
                if (values.Length > 1 && values[1].GetType() == typeof (SaveState))
                {
                    var saveState = (SaveState) values[1];
                    if (saveState == SaveState.Saved)
                        return displayedModuleName;
                    return displayedModuleName + " *";
                }
                return displayedModuleName;
            }
            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Non-string input gives an empty array, not an exception.
            if (value.GetType() != typeof (String))
            {
                return new object[] {};
            }
            if (value.ToString().EndsWith(" *"))
            {
                // A trailing " *" is taken off and the state is reported as Unsaved.
                return new object[] {value.ToString().Substring(0, value.ToString().Length - 2), SaveState.Unsaved};
            }
            // Without a trailing " *", the text is returned as it is, with "" in place of a save
            // state.
            return new object[] {value.ToString(), ""};
        }

        #endregion
    }
}
