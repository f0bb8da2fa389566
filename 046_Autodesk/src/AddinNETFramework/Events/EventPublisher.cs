using System;

namespace AddinNETFramework.Events
{
    public abstract class EventPublisher<T>
    {
        protected readonly string name;
        protected T lastDispatchedPayload;


        public event EventHandler<T> subscribers;

        /// <summary>
        /// Creates the event payload sent to subscribers. Each publisher decides
        /// what data is included.
        /// </summary>
        protected abstract T CreateEventPayload();

        protected EventPublisher(
            string name
            )
        {
            this.name = name;
        }

        /// <summary>
        /// Dispatch this event across all subscribed receivers. Can be overriden for custom publishing logic.
        /// </summary>
        protected virtual void DispatchEvent()
        {
            // The payload is built fresh on every dispatch, so it reflects state at the moment of
            // the event, not at subscription time.
            T payload = CreateEventPayload();
            // The payload is cached before subscribers run, so a subscriber that calls
            // GetLastDispatchedPayload sees the current event.
            lastDispatchedPayload = payload;

            // null-safe before invoking
            subscribers?.Invoke(this, payload);
        }

        /// <summary>
        /// Returns default(T), null for reference types, until the first dispatch has happened.
        /// </summary>
        public virtual T GetLastDispatchedPayload()
        {
            return this.lastDispatchedPayload;
        }
    }
}
