/*
 * Connects the hosted web page to the add-in: a call handler registered with the browser sends
 * named commands, queries and callback registrations from JavaScript to public methods on the host
 * object. The host object caches the signed-in user's name, id and email from the login manager.
 * It fills that cache lazily while the login is valid and clears it whenever the login manager
 * reports an auth status change, after which it invokes the page's stored login callback.
 * Entitlement comes from a licensing object built on two adaptors: one queries a plugin license
 * and one reads the application's subscription status. Development and staging short-circuit to
 * entitled. Upload commands from the page update or close sessions looked up by id, and nothing
 * from the page arrives until RegisterWebBrowserCallback has run.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Autodesk.Inventor.WebBrowser;
using AddinNETFramework;
using System.Text.Json;
using System.Collections.Generic;

namespace SharedViews
{
   // Provides the endpoints called from the hosted web page through the browser's
   // command, query and notify callback handler.
   [ComVisible(true)]
   public class SharedViewsHostObject : A360LoginManager.ILoginEventsListener
   {
      /// <summary>
      /// Built in the constructor from the two adaptors; GetLicensingStatus asks the entitlement
      /// adaptor first and falls back to the subscription adaptor only when that one is not
      /// authorized.
      /// </summary>
      public SharedViewsLicensing Licensing { get; private set; }

      /// <summary>
      /// Cache of the current user's identity; IsLoginValid records whether the other fields have
      /// been filled since the last clear, so GotLoginData queries the login manager only once per
      /// login.
      /// </summary>
      public class AuthData
      {
         public string User;
         public string Email;
         public string Id; 
         public bool IsLoginValid;
      }

      /// <summary>
      /// Null when GetInstance returns none; the constructor, _GetOAuth2Token, GetServerType and
      /// Clear check for null before using it.
      /// </summary>
      private readonly A360LoginManager _loginMgr;
      private readonly AuthData _authData;
      private SharedViewsWebView _webView;

      // Handle to Javascript callbacks
      private string _loginStatusChangeCallbackId = string.Empty;
      /// <summary>
      /// Ids handed over by the page through OnNotifyCallback; until the page registers them they
      /// stay empty, and no callback is invoked while they are empty.
      /// </summary>
      private string _refreshPanelCallbackId = string.Empty;
      /// <summary>
      /// Static, so the executable-path test in IsInDevelopment runs once per process; null means
      /// it has not been computed yet.
      /// </summary>
      private static bool? _isInDevelopment;
      /// <summary>
      /// Created lazily in RegisterWebBrowserCallback and then reused, so repeated registration
      /// passes the same handler instance.
      /// </summary>
      private _JavascriptCallEvents _Events;

      /// <summary>
      /// Reports authorized only when the plugin license manager, queried silently for the
      /// commercial user role, says the license is authorized; in every other case it reports not
      /// authorized.
      /// </summary>
      private class EntitlementCheckAdaptor : ISubscriptionStatusCheck
      {
         public Inventor.StatusEnum SubscriptionStatus
         {
            get
            {
               // A fresh name-value map is built on each read, so every SubscriptionStatus access
               // queries the license manager again.
               Inventor.NameValueMap valueMap = SharedViewsAddInServer.Instance.InventorApplication.TransientObjects.CreateNameValueMap();
               valueMap.Add("silentMode", true);
               valueMap.Add("licenseRole", Inventor.LicenseRoleEnum.kCommercialUserRole);
               if (!SharedViewsAddInServer.Instance.InventorApplication.GetPluginLicenseManager2("svc0000086", valueMap).IsAuthorized)
               {
                  return Inventor.StatusEnum.kNotAuthorizedStatus;
               }
               return Inventor.StatusEnum.kAuthorizedStatus;
            }
         }
      }

      /// <summary>
      /// Passes the application's own subscription status through unchanged, so it may be neither
      /// authorized nor not authorized; SharedViewsLicensing maps any such other value to
      /// ClicApiError.
      /// </summary>
      private class SubscriptionCheckAdaptor : ISubscriptionStatusCheck
      {
         public Inventor.StatusEnum SubscriptionStatus
         {
            get
            {
               return SharedViewsAddInServer.Instance.InventorApplication.SubscriptionStatus;
            }
         }
      }

      /// <summary>
      /// Registers this object as a login listener under a fixed key so auth changes reach
      /// OnAuthStatusChanged, and Clear unregisters the same key; the browser call handler is
      /// registered separately by RegisterWebBrowserCallback.
      /// </summary>
      public SharedViewsHostObject(SharedViewsWebView webView)
      {
         _webView = webView;

         _authData = new AuthData();
         _loginMgr = A360LoginManager.GetInstance();
         if (_loginMgr != null)
         {
            _loginMgr.Register("inventor-shared-views", this);
         }

         Licensing = new SharedViewsLicensing(new EntitlementCheckAdaptor(), new SubscriptionCheckAdaptor());
      }

      void A360LoginManager.ILoginEventsListener.OnAuthStatusChanged(A360LoginManager.AuthStatusChangeReason reason)
      {
         // Clear cached login data to force a refresh
         ClearLoginData();
         // Refills the cache at once when the login is still valid, so GetUserName and GetUserId
         // return the new values before the page is called back; when the login is no longer valid
         // the fields stay empty.
         GotLoginData();

         // Notify browser of login status changes
         if (!string.IsNullOrEmpty(_loginStatusChangeCallbackId) && _webView != null && _webView.WebBrowser != null)
         {
            _webView.WebBrowser.InvokeJavascriptCallback(_loginStatusChangeCallbackId, "");
         }
      }

      /// <summary>
      /// The page callback receives true only when a valid login exists and the page has registered
      /// a refresh callback on a live browser; otherwise the view is refreshed through
      /// SharedViewsWebView.Instance rather than _webView.
      /// </summary>
      public void RefreshPanel()
      {
         // Notify browser of login status changes
         if (GotLoginData() != false &&
            !string.IsNullOrEmpty(_refreshPanelCallbackId) &&
            _webView != null &&
            _webView.WebBrowser != null)
         {
            _webView.WebBrowser.InvokeJavascriptCallback(_refreshPanelCallbackId, true);
         }
         else
         {
            SharedViewsWebView.Instance.Refresh();
         }
      }

      /// <summary>
      /// Returns the cached value without calling GotLoginData, so it is null before the first fill
      /// and an empty string after a clear.
      /// </summary>
      public string GetUserName()
      {
         return _authData?.User;
      }

      public string GetUserId()
      {
         return _authData?.Id;
      }

      /// <summary>
      /// Reads the login manager directly rather than the cache, so the result reflects the current
      /// login even when _authData has not been refreshed.
      /// </summary>
      public bool GetIsLoggedIn()
      {
         bool bValue = false;
         if (_loginMgr.IsLoginValid())
         {
            bValue = true;
         }

         return bValue;
      }

      /// <summary>
      /// Reloads the share view URL in this host's web view; reached from the page's
      /// ErrorPageRefresh command.
      /// </summary>
      public void ErrorPageRefresh()
      {
         _webView.LoadShareViewUrl();
      }

      /// <summary>
      /// Returns an empty string, not null, when there is no valid login; GetOAuth2Token returns
      /// null in that case instead.
      /// </summary>
      private string _GetOAuth2Token()
      {
         if (_loginMgr != null && _loginMgr.IsLoginValid())
         {
            return _loginMgr.GetOAuth2AccessToken();
         }

         return string.Empty;
      }

      /// <summary>
      /// Besides returning the token, marks the panel UI on the web view singleton as ready to
      /// execute, but only when a valid login exists.
      /// </summary>
      public string GetOAuth2Token()
      {
         if (GotLoginData())
         {
             SharedViewsWebView.Instance.PanelUIReadyToExecute = true;
             return _GetOAuth2Token();
         }
         return null;
      }

      /// <summary>
      /// Falls back to production when there is no login manager; the page's GetServerType query
      /// receives this int as is.
      /// </summary>
      public int GetServerType()
      {
         return _loginMgr != null ? _loginMgr.GetServer() : (int) A360LoginManager.Server.Production;
      }

      /// <summary>
      /// Maps the server value to a lowercase name; any unknown value maps to "production", as does
      /// the case with no login manager.
      /// </summary>
      public string GetServerTypeString()
      {
         var serverType = GetServerType();
         switch (serverType)
         {
            case (int)A360LoginManager.Server.Production:
               return "production";
            case (int)A360LoginManager.Server.Staging:
               return "staging";
            case (int)A360LoginManager.Server.Development:
               return "development";
            default:
               return "production";
         }
      }

      /// <summary>
      /// Always returns "us"; the server type and the user do not affect it.
      /// </summary>
      public string GetRegion()
      {
         return "us";
      }

      /// <summary>
      /// Resetting IsLoginValid to false is what makes the next GotLoginData call read the user
      /// from the login manager again.
      /// </summary>
      private void ClearLoginData()
      {
         _authData.User = "";
         _authData.Id = "";
         _authData.IsLoginValid = false;
         _authData.Email = "";
      }

      /// <summary>
      /// Returns whether the login manager reports a valid login, and fills the cache on the first
      /// valid call after a clear. For example, after OnAuthStatusChanged clears the cache, the
      /// first call copies name, id and email, and a second call just returns true.
      /// </summary>
      private bool GotLoginData()
      {
         bool bValue = false;
         if (_loginMgr.IsLoginValid())
         {
            if (!_authData.IsLoginValid)
            {
               _authData.User = _loginMgr.GetUserName();
               _authData.Id = _loginMgr.GetUserId();
               _authData.IsLoginValid = true;
               _authData.Email = _loginMgr.GetUserEmail();
            }

            bValue = true;
         }

         return bValue;
      }

      /// <summary>
      /// Development and staging return EntitledSubscriptionUser as an int without checking the
      /// license; this value is what the page receives for its GetIsEntitled query.
      /// </summary>
      public int GetEntitledStatus()
      {
         if (IsInDevelopment())
         {
            return (int)LicensingStatus.EntitledSubscriptionUser;
         }

         if (IsStaging())
         {
            return (int)LicensingStatus.EntitledSubscriptionUser;
         }

         return (int)Licensing.GetLicensingStatus();
      }

      /// <summary>
      /// Unlike GetEntitledStatus, this runs the license check first and only then looks at staging
      /// and development, so the license manager is queried on those servers too.
      /// </summary>
      public bool GetIsEntitled()
      {  
         // Test if user is signed into SharedViewsLicensing and is entitled or is in development
         if (Licensing.GetLicensingStatus() == LicensingStatus.EntitledSubscriptionUser ||
             IsStaging() || IsInDevelopment())
         {
            return true;
         }

         return false;
      }

      public bool IsInDevelopment()
      {
         if( _isInDevelopment == null)
         {
            _isInDevelopment = false;
            // Lowercases the executable path and compares its first six characters with "r:\lib";
            // only an exact match of that prefix sets the flag.
            if(Application.ExecutablePath.ToLower().Substring(0, 6).CompareTo("r:\\lib") == 0)
            {
               _isInDevelopment = true;
            }
         }

         return _isInDevelopment.Value;
      }

      public bool IsStaging()
      {
         return ( _loginMgr.GetServer() == (int) A360LoginManager.Server.Staging );
      }

      /// <summary>
      /// When a valid login already exists, returns a token without prompting. Otherwise it runs
      /// SignOn and fetches the token only if that succeeds and the login is then valid. If either
      /// step fails it returns an empty string.
      /// </summary>
      public string SignIn()
      {
         string token = string.Empty;
         if (GotLoginData() == true)
         {
            token = _GetOAuth2Token();
         }
         else if (SignOn() == true &&
                  GotLoginData() == true)
         {
            token = _GetOAuth2Token();
         }

         return token;
      }

      public bool SignOn()
      {
         return _loginMgr.SignOn(SharedViewsAddInServer.Instance.InventorApplication);
      }

      public void StartCollaborationCommand()
      {
         // Runs the same handler as the application menu item, so the page starts collaboration
         // the same way the menu does.
         SharedViewsAddInServer.Instance.AppMenuItem.FakeMenuItemOnExecute();
      }

      /// <summary>
      /// When sign is true the URL is first signed by the login manager. Only absolute http or
      /// https URLs are opened through the shell, and any other URL is ignored without notice.
      /// Exceptions from signing or launching are shown as an error message instead of being
      /// propagated.
      /// </summary>
      public void LaunchBrowser(string url, bool sign)
      {
         try
         {
            if (sign == true)
            {
               url = _loginMgr.SignUrlForBrowser(url, false);
            }

            if (System.Uri.TryCreate(url, System.UriKind.Absolute, out System.Uri uri) &&
                (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps))
            {
               Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
            }
         }
         catch (System.Exception e)
         {
            SharedViewsAddInServer.Instance.ShowErrorMessage(e);
         }
      }

      /// <summary>
      /// Sends page calls to the owner by name, compared case-insensitively under the current
      /// culture; unknown command names do nothing and unknown query names return an empty string.
      /// </summary>
      private class _JavascriptCallEvents : IWebBrowserJavaScriptCallEvents
      {
         private SharedViewsHostObject _Owner;

         public _JavascriptCallEvents(SharedViewsHostObject owner)
         {
            _Owner = owner;
         }

         #region IWebBrowserJavaScriptCallEvents Implementation
         public void OnCommandCall(string name, string jsonParameters)
         {
            if (string.Equals(name, "RefreshPanel", System.StringComparison.CurrentCultureIgnoreCase))
            {
               _Owner.RefreshPanel();
            }
            else if (string.Equals(name, "ErrorPageRefresh", System.StringComparison.CurrentCultureIgnoreCase))
            {
               _Owner.ErrorPageRefresh();
            }
            else if (string.Equals(name, "StartCollaborationCommand", System.StringComparison.CurrentCultureIgnoreCase))
            {
               _Owner.StartCollaborationCommand();
            }
            else if (string.Equals(name, "LaunchBrowser", System.StringComparison.CurrentCultureIgnoreCase))
            {
               // The parameters must be a JSON object with a string url and a boolean sign; a
               // missing property or a wrong value type throws.
               var p = JsonSerializer.Deserialize<JsonElement>(jsonParameters);

               string url = p.GetProperty("url").GetString();
               bool sign = p.GetProperty("sign").GetBoolean();

               _Owner.LaunchBrowser(url, sign);
            }
            else if (string.Equals(name, "UpdateUploadProgress", System.StringComparison.CurrentCultureIgnoreCase))
            {
               var p = JsonSerializer.Deserialize<JsonElement>(jsonParameters);
               string uploadId = p.GetProperty("uploadId").GetString();
               long uploadedBytes = p.GetProperty("uploadedBytes").GetInt64();
               long totalBytes = p.GetProperty("totalBytes").GetInt64();

               _Owner.UpdateUploadProgress(uploadId, uploadedBytes, totalBytes);
            }
            else if (string.Equals(name, "UploadCompleted", System.StringComparison.CurrentCultureIgnoreCase))
            {
               // All five properties must be present with matching types, or GetProperty or the
               // typed getter throws.
               var p = JsonSerializer.Deserialize<JsonElement>(jsonParameters);
               string uploadId = p.GetProperty("uploadId").GetString();
               string status = p.GetProperty("status").GetString();
               int errorCode = p.GetProperty("errorCode").GetInt32();
               string errorMessage = p.GetProperty("errorMessage").GetString();
               string viewerLink = p.GetProperty("viewerLink").GetString();

               _Owner.UploadCompleted(uploadId, status, errorCode, errorMessage, viewerLink);
            }
            else if (string.Equals(name, "NotifyUploadCompleted", System.StringComparison.CurrentCultureIgnoreCase))
            {
               // Requires the same five properties as UploadCompleted plus shortViewerLink,
               // viewableId and additionalMetadataJson.
               var p = JsonSerializer.Deserialize<JsonElement>(jsonParameters);
               string uploadId = p.GetProperty("uploadId").GetString();
               string status = p.GetProperty("status").GetString();
               int errorCode = p.GetProperty("errorCode").GetInt32();
               string errorMessage = p.GetProperty("errorMessage").GetString();
               string viewerLink = p.GetProperty("viewerLink").GetString();
               string shortViewerLink = p.GetProperty("shortViewerLink").GetString();
               string viewableId = p.GetProperty("viewableId").GetString();
               string additionalMetadataJson = p.GetProperty("additionalMetadataJson").GetString();

               _Owner.NotifyUploadCompleted(uploadId, status, errorCode, errorMessage, viewerLink, shortViewerLink ,viewableId, additionalMetadataJson);
            }
            else if (string.Equals(name, "LaunchHelp", System.StringComparison.CurrentCultureIgnoreCase))
            {
               _Owner.LaunchHelp();
            }
            else if (string.Equals(name, "Clear", System.StringComparison.CurrentCultureIgnoreCase))
            {
               _Owner.Clear();
            }
         }

         public object OnQueryCall(string name, string jsonParameters)
         {
            if (string.Equals(name, "GetUserName", System.StringComparison.CurrentCultureIgnoreCase))
            {
               return _Owner.GetUserName();
            }
            else if (string.Equals(name, "GetUserId", System.StringComparison.CurrentCultureIgnoreCase))
            {
               return _Owner.GetUserId();
            }
            else if (string.Equals(name, "GetIsLoggedIn", System.StringComparison.CurrentCultureIgnoreCase))
            {
               return _Owner.GetIsLoggedIn();
            }
            else if (string.Equals(name, "GetOAuth2Token", System.StringComparison.CurrentCultureIgnoreCase))
            {
               return _Owner.GetOAuth2Token();
            }
            else if (string.Equals(name, "GetServerType", System.StringComparison.CurrentCultureIgnoreCase))
            {
               return _Owner.GetServerType();
            }
            else if (string.Equals(name, "GetIsEntitled", System.StringComparison.CurrentCultureIgnoreCase))
            {
               // The GetIsEntitled query returns the numeric licensing status from
               // GetEntitledStatus, not the bool from GetIsEntitled.
               return _Owner.GetEntitledStatus();
            }
            else if (string.Equals(name, "IsStaging", System.StringComparison.CurrentCultureIgnoreCase))
            {
               return _Owner.IsStaging();
            }
            else if (string.Equals(name, "SignIn", System.StringComparison.CurrentCultureIgnoreCase))
            {
               return _Owner.SignIn();
            }
            else if (string.Equals(name, "SignOn", System.StringComparison.CurrentCultureIgnoreCase))
            {
               return _Owner.SignOn();
            }
            else
            {
               return string.Empty;
            }
         }

         /// <summary>
         /// Stores the callback id under the given name and replaces any earlier one; unrecognized
         /// names are ignored.
         /// </summary>
         public void OnNotifyCallback(string callbackName, string callbackId)
         {
            if (string.Equals(callbackName, "loginStatusChangeCallback", System.StringComparison.CurrentCultureIgnoreCase))
            {
               _Owner._loginStatusChangeCallbackId = callbackId;
            }
            else if (string.Equals(callbackName, "refreshPanelCallback", System.StringComparison.CurrentCultureIgnoreCase))
            {
               _Owner._refreshPanelCallbackId = callbackId;
            }
         }
         #endregion
      }

      /// <summary>
      /// Only the uploaded size is recorded, and any exception is swallowed, such as the one raised
      /// when Find returns null for an unknown id.
      /// </summary>
      public void UpdateUploadProgress(string uploadId, long uploadedBytes, long totalBytes)
      {  
         try
         {
            SVxUploadingSessionManager.Instance.Find(uploadId).UploadedSize = uploadedBytes;
         }
         catch
         {
         }
      }

      /// <summary>
      /// For SUCCESS an existing URL is kept and only an empty one is filled; for ERROR a failure
      /// waypoint is logged; any other status only records the error code. Once a session is found
      /// it is disposed in every case, and unknown ids are ignored.
      /// </summary>
      public void UploadCompleted(string uploadId, string status, int errorCode, string errorMessage, string viewerLink)
      {
         SVxUploadingSession uploadingSession = SVxUploadingSessionManager.Instance.Find(uploadId);
         if (uploadingSession != null)
         {
            uploadingSession.ErrorCode = errorCode;
            if (string.Equals(status, "SUCCESS", System.StringComparison.CurrentCultureIgnoreCase))
            {
               //Only update the URL if there isn't already an URL
               if (string.IsNullOrEmpty(uploadingSession.UploadURL))
               {
                  uploadingSession.UploadURL = viewerLink;                           
               }
            }
            else if (string.Equals(status, "ERROR", System.StringComparison.CurrentCultureIgnoreCase))
            {
                  Dictionary<string, string> ciprop = new Dictionary<string, string>();
                  // Example: errorCode 5 with errorMessage "failed" gives the attribute value "5 -
                  // failed".
                  ciprop.Add(CIPUtil.CIPAttributeName.AUploadFailureMessage.ToString(), $"{Convert.ToInt32(errorCode)} - {errorMessage}");
                  CIPUtil.CreateWaypoint(CIPUtil.CIPWaypointName.WSVShareUploadFailed, CIPUtil.CIPStateName.SSVSharedViews, ciprop);
            }

            uploadingSession.Dispose();
         }
      }

      /// <summary>
      /// Unlike UploadCompleted, a SUCCESS here overwrites the session URL unconditionally and also
      /// stores the short link.
      /// </summary>
      public void NotifyUploadCompleted(string uploadId, string status, int errorCode, string errorMessage, string viewerLink, string shortViewerLink, string viewableId, string additionalMetadataJson)
      {
         SVxUploadingSession uploadingSession = SVxUploadingSessionManager.Instance.Find(uploadId);
         if (uploadingSession != null)
         {
            uploadingSession.ErrorCode = errorCode;
            if (string.Equals(status, "SUCCESS", System.StringComparison.CurrentCultureIgnoreCase))
            {
               uploadingSession.UploadURL = viewerLink;
               uploadingSession.UploadShortURL = shortViewerLink;
            }
            else if (string.Equals(status, "ERROR", System.StringComparison.CurrentCultureIgnoreCase))
            {
                  Dictionary<string, string> ciprop = new Dictionary<string, string>();
                  ciprop.Add(CIPUtil.CIPAttributeName.AUploadFailureMessage.ToString(), $"{Convert.ToInt32(errorCode)} - {errorMessage}");
                  CIPUtil.CreateWaypoint(CIPUtil.CIPWaypointName.WSVShareUploadFailed, CIPUtil.CIPStateName.SSVSharedViews, ciprop);
            }

            uploadingSession.Dispose();
         }
      }

      public void LaunchHelp()
      {
         SharedViewsAddInServer.Instance.LaunchHelp(1);
      }

      /// <summary>
      /// Stops login events from reaching this object by unregistering the key used in the
      /// constructor; the browser call handler stays registered.
      /// </summary>
      public void Clear()
      {
         if (_loginMgr != null)
         {
            _loginMgr.Unregister("inventor-shared-views");
         }
      }

      /// <summary>
      /// Must run before the page can reach any command, query or callback. If the web view or its
      /// browser is not available yet, nothing is registered, and a later call can retry with the
      /// same handler.
      /// </summary>
      public void RegisterWebBrowserCallback()
      {
         if (_Events == null)
         {
            _Events = new _JavascriptCallEvents(this);
         }

         if (_webView != null && _webView.WebBrowser != null)
         {
            _webView.WebBrowser.RegisterCallHandler(_Events);
         }
      }
   }
}
