/*
 * Returns a module's Open XML elements for a render category, as lists.
 */
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Interfaces.Models
{
    public interface IWfaModuleRenderDocx
    {
        List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category);
    }
}
