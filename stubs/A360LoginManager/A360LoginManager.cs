// Stand-in for the host's sign-in service (A360 login manager): a sign-in service is not rebuilt; no one is ever signed in, so there is no token.
namespace AddinNETFramework
{
    using System.Collections.Generic;

    public sealed class A360LoginManager
    {
        private static A360LoginManager s_instance;
        private readonly Dictionary<string, ILoginEventsListener> m_listeners = new Dictionary<string, ILoginEventsListener>();

        private A360LoginManager()
        {
        }

        public interface ILoginEventsListener
        {
            void OnAuthStatusChanged(AuthStatusChangeReason reason);
        }

        public enum AuthStatusChangeReason
        {
        }

        public static A360LoginManager GetInstance() => s_instance ??= new A360LoginManager();

        public bool IsLoginValid() => false;

        public string GetOAuth2AccessToken() => string.Empty;

        public void Register(string name, ILoginEventsListener listener) => m_listeners[name] = listener;
    }
}
