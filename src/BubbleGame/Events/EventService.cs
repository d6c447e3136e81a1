using System;
using System.Collections.Generic;

namespace BubbleGame.Events
{
    /// <summary>
    /// Keeps the listeners per event type, keyed by the id their owner passes.
    /// </summary>
    public class EventService : IEventService
    {
        private readonly Dictionary<Type, Dictionary<int, Delegate>> _listeners = new Dictionary<Type, Dictionary<int, Delegate>>();

        public void AddListener<T>(Action<T> listener, int listenerId) where T : GameEventBase
        {
            if (!_listeners.TryGetValue(typeof(T), out Dictionary<int, Delegate> listenersById))
            {
                listenersById = new Dictionary<int, Delegate>();
                _listeners[typeof(T)] = listenersById;
            }

            listenersById[listenerId] = listener;
        }

        public bool TryInvokeEvent<T>(T gameEvent) where T : GameEventBase
        {
            if (!_listeners.TryGetValue(typeof(T), out Dictionary<int, Delegate> listenersById))
            {
                return false;
            }

            // A copy, so a listener may add listeners while the event is sent.
            foreach (Action<T> listener in new List<Delegate>(listenersById.Values))
            {
                listener(gameEvent);
            }
            return true;
        }
    }
}
