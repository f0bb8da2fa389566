/*
 * Publishes an authChange event each time the login manager reports a sign-in or sign-out; the
 * event says whether the login is valid.
 */
using System;

namespace AddinNETFramework.Events
{
    public class AuthChangeEvent
    {
        public bool isLoggedIn { get; set; }
    }

    /// <summary>Tells its subscribers when the user signs in or out of the login manager.</summary>
    public class AuthChangePublisher : EventPublisher<AuthChangeEvent>, A360LoginManager.ILoginEventsListener
    {
        public AuthChangePublisher()
            : base("authChange")
        {
            // Registers under the publisher's event name so that the login manager calls
            // OnAuthStatusChanged.
            A360LoginManager.GetInstance().Register(name, this);
        }

        void A360LoginManager.ILoginEventsListener.OnAuthStatusChanged(A360LoginManager.AuthStatusChangeReason reason)
        {
            DispatchEvent();
        }

        /// <summary>
        /// The payload is read when the event is dispatched, so it holds the login state at that
        /// moment.
        /// </summary>
        protected override AuthChangeEvent CreateEventPayload()
        {
            return new AuthChangeEvent
            {
                isLoggedIn = A360LoginManager.GetInstance().IsLoginValid()
            };
        }
    }
}
