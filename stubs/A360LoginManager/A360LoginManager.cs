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

        public enum Server
        {
            Production,
            Staging,
            Development,
        }

        public static A360LoginManager GetInstance() => s_instance ??= new A360LoginManager();

        public bool IsLoginValid() => false;

        public string GetOAuth2AccessToken() => string.Empty;

        public void Register(string name, ILoginEventsListener listener) => m_listeners[name] = listener;

        public void Unregister(string name) => m_listeners.Remove(name);

        // The production sign-in server; no staging or development server is ever answered.
        public int GetServer() => (int)Server.Production;

        public string GetUserName() => string.Empty;

        public string GetUserId() => string.Empty;

        public string GetUserEmail() => string.Empty;

        // An interactive sign-on is a sign-in service's dialog: it never succeeds here.
        public bool SignOn(object application) => false;

        // Nobody is signed in, so there is nothing to sign the URL with.
        public string SignUrlForBrowser(string url, bool encode) => url;
    }
}
