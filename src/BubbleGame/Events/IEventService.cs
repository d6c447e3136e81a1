using System;

namespace BubbleGame.Events
{
    /// <summary>
    /// Sends events to the listeners of their type; each listener id holds one listener per type.
    /// </summary>
    public interface IEventService
    {
        void AddListener<T>(Action<T> listener, int listenerId) where T : GameEventBase;

        /// <summary>
        /// Returns true when a listener got the event.
        /// </summary>
        bool TryInvokeEvent<T>(T gameEvent) where T : GameEventBase;
    }
}
