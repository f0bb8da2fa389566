using System;
using System.Diagnostics.CodeAnalysis;

using Autodesk.WebServices;

namespace Autodesk.DriveTranslation.Authentication {
    /// <summary>
    /// Process-wide sign-in wrapper exposing server type and bearer tokens to the service clients.
    /// </summary>
    internal sealed class A360LoginManager : IDisposable, IAuthentication {
        #region Member Variables

        private readonly CWebServicesManager _webServicesMgr;

        // Singleton
        private static A360LoginManager _sInstance;

        #endregion

        #region Initialization

        [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "No C++ int equivalent for bool in C#")]
        private A360LoginManager() {
            // Subscribes to the shared observer wrapper; handlers are never removed, so the
            // instance stays referenced by it.
            _webServicesMgr = new CWebServicesManager();

            // register webservices observer to wrapper observer (through subscription)
            var wrapperInstance = CWebServicesOberverWrapper.GetInstance();
            wrapperInstance.LoginEvent += OnLoggedInNotification;
            wrapperInstance.LogoutEvent += OnLoggedOutNotification;
            wrapperInstance.TokenRefreshedEvent += OnTokenRefreshedNotification;
        }

        public void Dispose() {
            _webServicesMgr?.Dispose();
        }

        #endregion

        #region Static

        /// <summary>
        /// Lazy singleton without locking; two threads racing here can each construct an instance
        /// and subscribe twice.
        /// </summary>
        internal static A360LoginManager GetInstance() {
            return _sInstance = _sInstance ?? new A360LoginManager();
        }

        /// <summary>
        /// Returns true at once when the session is valid; otherwise starts a login and returns its
        /// result.
        /// </summary>
        public bool SignOn() {
            bool success = true;
            if(!_webServicesMgr.IsLoginValid()) {
                success = _webServicesMgr.LogIn(false);
                return success;
            }
            return success;
        }

        /// <summary>
        /// Checks to see if the user has been authenticated and has a valid session
        /// </summary>
        /// <returns>true if the user is authenticated, false otherwise</returns>
        public bool IsLoginValid() {
            return (_webServicesMgr.IsLoginValid());
        }

        #endregion 

        #region Observers

        public void OnLoggedInNotification(object sender, LoginEventArgs e) {

        }

        public void OnLoggedOutNotification(object sender, LogoutEventArgs e) {

        }

        public void OnTokenRefreshedNotification(object sender, EventArgs e) {

        }

        #endregion

        /// <summary>
        /// Reports production unless a valid login names another server; an unrecognised server
        /// maps to Unknown.
        /// </summary>
        public ServerType GetServerType() {
            CServer server = CServer.Production; // Default to production
            if (_webServicesMgr.IsLoginValid()) {
                server = _webServicesMgr.GetServer();
            }

            return server switch {
                CServer.Production => ServerType.Production,
                CServer.Stage => ServerType.Staging,
                CServer.Development => ServerType.Development,
                _ => ServerType.Unknown,
            };
        }

        /// <summary>
        /// Returns an empty string when no token can be obtained, since the call's result is
        /// ignored and the initial value is kept.
        /// </summary>
        public string GetBearerToken(bool refreshToken) {
            if (refreshToken) {
                RefreshOAuth2Token(synchronous: true);
            }

            string token = string.Empty;
            _ = _webServicesMgr.GetOAuth2AccessToken(ref token);

            return token;
        }

        /// <summary>
        /// Does nothing, so both the refresh flag and the client invalidation callback have no
        /// effect here.
        /// </summary>
        public void RefreshOAuth2Token(bool synchronous) {
        }

    }


    #region IAuthentication
    // Server type
    public enum ServerType {
        /// <summary>
        /// Explicit -1 keeps Production, Staging and Development at 0, 1 and 2.
        /// </summary>
        Unknown = -1,
        Production,
        Staging,
        Development
    };

    // The representation of an account login that supports both local and web logins.
    public interface IAuthentication {

        // Gets the ServerType as defined in IAuthentication.
        public ServerType GetServerType();

        // Gets the oAuth2 bearer token for use in web service authentication.
        // If refreshToken is true, a call to RefreshOAuth2Token will be made prior to returning.
        public string GetBearerToken(bool refreshToken);

        // Starts asynchronous or synchronous web services login dialog
        public void RefreshOAuth2Token(bool synchronous);
    }
    #endregion

}
