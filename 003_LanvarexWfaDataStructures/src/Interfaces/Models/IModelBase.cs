/*
 * Contract shared by models: a category, a read-only ID, a display name and a settable
 * ReadyToRaiseModelPropertyChangedEvent flag.
 */
namespace Lanvarex.Wfa.DataStructures.Interfaces.Models {
    public interface IModelBase {
        ModelCategory Category { get; }
        string ID { get; }
        bool ReadyToRaiseModelPropertyChangedEvent { get; set; }
        string UserFriendlyName { get; set; }
    }
}
