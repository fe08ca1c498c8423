/*
 * Collection that can add a new element and delete a given one.
 */
namespace Lanvarex.Wfa.Interfaces.Models
{
    public interface IExtendableCollection
    {
        object AddElement();
        int DeleteElement(object element);
    }
}
