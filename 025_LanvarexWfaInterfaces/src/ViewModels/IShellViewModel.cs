/*
 * Marker interface for the shell's view model; it has no members.
 */
namespace Lanvarex.Wfa.Interfaces.ViewModels
{
    public interface IShellViewModel
    {
    }
}
