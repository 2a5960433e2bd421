/*
 * Raise invokes an EventHandler only if it is non-null, because an event with no subscribers is
 * null.
 */
namespace Calsarix.Library
{
    using System;

    public static class EventHandlerExtensions
    {
        public static void Raise(this EventHandler eventHandler, object sender, EventArgs eventArgs)
        {
            if (eventHandler != null)
                eventHandler(sender, eventArgs);
        }
    }
}
