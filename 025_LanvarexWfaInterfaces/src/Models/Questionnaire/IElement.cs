/*
 * Questionnaire node with a parent link, enabled state, string value, breadcrumb text and its own
 * XML writing.
 */
using System.Xml;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.Interfaces.Models.Questionnaire
{
    public interface IElement : IModelBase
    {
        bool IsEnabled { get; set; }
        IElement Parent { get; set; }
        string Value { get; }
        string GetBreadCrumb();
        void WriteXml(XmlWriter writer);
    }
}
