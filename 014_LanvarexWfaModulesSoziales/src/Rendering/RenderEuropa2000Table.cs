/*
 * Builds the body elements for a table section: a ParaHochformat paragraph, a heading on
 * per-capita net incomes of the Europe 2020 social target group, a spacing paragraph and the table
 * from RenderTable, in that order. Value reads single entries from the simulation held in
 * msimulation and turns them into integer text.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx;
using System.IO.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.DataStructures;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Vml;
using PageMargin = DocumentFormat.OpenXml.Wordprocessing.PageMargin;
using Run = DocumentFormat.OpenXml.Wordprocessing.Run;
using RunProperties = DocumentFormat.OpenXml.Wordprocessing.RunProperties;

namespace Lanvarex.Wfa.Modules.Soziales.Rendering
{
    static partial class RenderEuropa2000Table
    {
        /// <summary>
        /// Shared by all static methods of the partial class; Value reads from it, so it must hold
        /// the simulation before Value is called.
        /// </summary>
        private static ParentElement msimulation;

        public static System.Collections.Generic.List<OpenXmlElement> RenderTabelleNeu(ParentElement simulation)
        {
            var elements = new System.Collections.Generic.List<OpenXmlElement>();
            elements.Add(DocxBodyElements.ParaHochformat());
            Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = true;
            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Pro-Kopf-Nettoeinkommen der Europa-2020-Sozialzielgruppe"));
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            elements.Add(RenderTable(simulation));
            return elements;
        }

        // Wert zu einem jeweiligen Element holen
        private static string Value(string ID)
        {
            string value = RenderSozialesModel.Value(msimulation, ID);

            // An empty entry yields "0" and is not passed to ObjToInteger.
            if (value == "")
                return "0";
            else
                return DocxBodyElements.ObjToInteger(value, false);
        }
    }
}
