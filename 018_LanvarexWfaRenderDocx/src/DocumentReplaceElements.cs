/*
 * Two field-only data holders: a type id with an array of element lists, and one paragraph paired
 * with a paragraph list.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Lanvarex.Wfa.RenderDocx
{
    class DocumentBodyParts
    {
        public String typeid;
        public List<OpenXmlElement>[] Parts;
    }


    class ParagraphReplace
    {
        public Paragraph parrem;
        public List<Paragraph> paradd;
    }
}
