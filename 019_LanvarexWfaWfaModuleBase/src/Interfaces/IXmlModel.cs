/*
 * Identifiers an XML module model exposes: its type id, export id and name.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Interfaces
{
    public interface IXmlModel
    {
        string TypeId { get; }
        string ExportId { get; }
        string Name { get; }
    }
}
