using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx;
using System.IO.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Year;
using DocumentFormat.OpenXml.Drawing;
using Lanvarex.Wfa.Controls.Ampel;
using DocumentFormat.OpenXml.Vml;
using Orientation = DocumentFormat.OpenXml.Wordprocessing.Orientation;
using PageMargin = DocumentFormat.OpenXml.Wordprocessing.PageMargin;
using Run = DocumentFormat.OpenXml.Wordprocessing.Run;
using RunProperties = DocumentFormat.OpenXml.Wordprocessing.RunProperties;
using SdtRunPr = Lanvarex.Wfa.Modules.Soziales.Models.SdtRunPr;
using SdtRunProperties = Lanvarex.Wfa.Modules.Soziales.Models.SdtRunProperties;

namespace Lanvarex.Wfa.Modules.Soziales.Rendering
{
    static partial class RenderEuropa2000Table
    {
        /// <summary>
        /// Shared by all static members of this partial class.
        /// </summary>
        private static ParentElement msimulation;

        // Wert zu einem jeweiligen Element holen
        private static string Value(string ID)
        {
            // Looks up the raw answer for ID in the questionnaire data held in msimulation, so
            // msimulation must be set before any Value call.
            string value = RenderSozialesModel.Value(msimulation, ID);

            // An empty answer becomes "0", so the table always shows a whole number. Any other
            // text goes through ObjToInteger unchanged.
            if (value == "")
                return "0";
            else
                return DocxBodyElements.ObjToInteger(value, false);
        }
    }
}
