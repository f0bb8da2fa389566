using AddinNETFramework.Events;
using System;
using System.Collections.Generic;

namespace AddinNETFramework.Events
{
    internal class EventMap
    {
        // Maps event types to their concrete publisher instances.
        // Implementation is private so consumers only depend on the API exposed
        // by EventPublisher<T>.
        private readonly Dictionary<Type, dynamic> eventPublishers;

        internal EventMap()
        {
            eventPublishers = new Dictionary<Type, dynamic>();
            RegisterAllPublishers();
        }

        public EventPublisher<EventType> GetEventPublisher<EventType>()
        {
            // Each event type maps to at most one publisher; registering the same event type again
            // replaces the earlier instance.
            if (!eventPublishers.TryGetValue(typeof(EventType), out dynamic publisher))
            {
                // An unregistered event type yields null rather than an exception, so callers must
                // check the result before subscribing.
                Console.Error.WriteLine("Invalid event key. Cannot get event publisher.");
                return null;
            }

            // The stored value is dynamic and gets converted to EventPublisher<EventType> at
            // runtime, so a mismatched registration would fail here, not at compile time.
            return publisher;
        }

        /// <summary>
        /// The constraint ties each publisher to its event type, so the dictionary can only receive
        /// a matching publisher for its key.
        /// </summary>
        private void RegisterPublisher<EventType, Publisher>()
            where Publisher : EventPublisher<EventType>, new()
        {
            eventPublishers[typeof(EventType)] = new Publisher();
        }

        private void RegisterAllPublishers()
        {
            // Add each mapping here: <EventType>() takes <Publisher> instance
            RegisterPublisher<ThemeChangeEvent, ThemeChangePublisher>();
            RegisterPublisher<AuthChangeEvent, AuthChangePublisher>();
        }
    }
}
