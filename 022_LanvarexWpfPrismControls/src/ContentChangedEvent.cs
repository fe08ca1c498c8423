/*
 * Prism event with an object payload; viewers restore saved scroll positions on it.
 */
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wpf.Prism.Controls
{
    public class ContentChangedEvent : CompositePresentationEvent<object>
    {
    }
}
