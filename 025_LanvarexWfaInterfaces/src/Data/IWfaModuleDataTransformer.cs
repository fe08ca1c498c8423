/*
 * Marker interface without members, created by module controllers.
 */
namespace Lanvarex.Wfa.Interfaces.Data
{
    public interface IWfaModuleDataTransformer
    {
    }
}
