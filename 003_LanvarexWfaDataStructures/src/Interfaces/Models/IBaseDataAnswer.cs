/*
 * Read-only view of one base-data answer that exposes only its text.
 */
namespace Lanvarex.Wfa.DataStructures.Interfaces.Models {
    public interface IBaseDataAnswer {
        string Text { get; }
    }
}
