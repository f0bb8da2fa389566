/*
 * Builds the embedded browser for the home page and connects it to the host application. The
 * factory stores one implementation type and passes it to every WebBrowser wrapper it creates.
 * Each wrapper sets up the browser control and registers a JavaScriptHost under a fixed script
 * name. It then forwards script commands, queries and credential requests to handlers the host
 * registers later. Values pushed by id either set the query string that Load appends or start
 * login-state scripts; the login path first awaits an analytics id from a web request. JSON_Parser
 * converts between JSON text and data-contract objects for that request and for
 * DesktopConnectorServiceProvider.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Inventor.WebBrowser;
using System.Windows;
using System.Windows.Threading;
using System.Runtime.Serialization.Json;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Autodesk.Inventor.AppHome
{
     /// <summary>
     /// Creates browser wrappers that all share the implementation type given at construction.
     /// </summary>
     public class AppHomeManagedWebBrowserFactory : IManagedWebBrowserFactory
     {
         EWebBrowserImplementationType m_implementation;
         public AppHomeManagedWebBrowserFactory(EWebBrowserImplementationType implementation)
         {
             m_implementation = implementation;
         }

         public IManagedWebBrowser CreateManagedWebBrowser()
         {
             // Each call returns a new, uninitialized wrapper. Initialize registers the script
             // host, so it belongs before Load.
             return new WebBrowser(m_implementation);
         }

         /// <summary>
         /// Wraps the browser control and acts as its own script, request and event handler,
         /// passing calls on to whichever handlers the host has registered. Calls that arrive
         /// before registration are dropped or answered with null or false.
         /// </summary>
         private class WebBrowser : ManagedWebBrowser, IWebBrowserJavaScriptCallEvents, IWebBrowserEvents, IWebBrowserRequestEvents
         {
             private IWebBrowserJavaScriptCallEvents m_callHandler;
             private IWebBrowserRequestEvents m_requestHandler;
             /// <summary>
             /// Set through PushString and read by Load, so it only affects pages loaded after it
             /// is pushed.
             /// </summary>
             private string m_loadQueryString;

             public WebBrowser(EWebBrowserImplementationType implementation)
             {
                 Browser = new InvWebBrowserUserControl();
                 Browser.WebBrowserImplementation = implementation;
                 Browser.EnableContextMenu = false;
                 Browser.IsNewWindowUsingOSDefaultBrowser = true;
             }

             public override void Initialize()
             {
                 if (null != Browser)
                 {
                     // Initialization runs synchronously before the host object is created and
                     // registered; when Browser is null nothing happens and Host stays null.
                     Browser.InitializeSync();
                     // This wrapper is both the call-events target and the managed browser the
                     // host calls back into; host commands are marshaled onto the control's
                     // dispatcher.
                     Host = new JavaScriptHost(this, this, Browser.Dispatcher);
                     string hostName = "inventorHost";
                     // Page script must use this exact name to reach the host object.
                     Browser.RegisterDynamicHostObject(hostName, Host);
                 }
             }

             public override void Load(string url)
             {
                 if (Util.IsTurboBuild)
                 {
                     string rawUrl = url;
                     if (url.StartsWith("file:///"))
                     {
                         rawUrl = url.Substring("file:///".Length);
                     }
                     // Converts the URL to a backslash path before Path splits it; a URL without
                     // the file prefix is converted the same way.
                     rawUrl = rawUrl.Replace('/', '\\');
                     string page = Path.GetFileName(rawUrl);
                     string folder = Path.GetDirectoryName(rawUrl);

                     if (!String.IsNullOrWhiteSpace(m_loadQueryString))
                     {
                         page += "?" + m_loadQueryString;
                     }
                     Browser?.LoadCustomSchemeFile(page, ECustomScheme.Local, folder);
                 }
                 else
                 {
                     // The URL must not already carry a query, because the stored string is joined
                     // with '?'.
                     if (!String.IsNullOrWhiteSpace(m_loadQueryString))
                     {
                         url += "?" + m_loadQueryString;
                     }
                     Browser?.Load(url);
                 }
             }

             /// <summary>
             /// Turns a login-state push into a call of the page's onLoggedIn or onLoggedOut
             /// function. Because this is async void, the web request finishes after PushString has
             /// returned, and exceptions thrown after the await never reach the caller.
             /// </summary>
             public async void ExecuteLogin(string method, string args)
             {
                if (method == "onLoggedIn")
                {
                    //Process the args to form the format as required by the func
                    var splitStrings = args.Split(':');
                    if (splitStrings != null)
                    {
                        // Args are colon-separated: environment, token, then an optional domain
                        // and scope. Only the "cloudscopes" scope is passed on to the page.
                        if (splitStrings.Length >= 2) //always expecting at least two parameters
                        {
                            string combineParam;
                            // Production arguments need a network lookup. For example,
                            // 'Production:tok:dom:cloudscopes' yields
                            // '<analyticsId>:dom:cloudscopes', and 'Production:tok' yields
                            // '<analyticsId>:'. An empty id from a failed lookup still produces a
                            // call, with an empty first field.
                            if (splitStrings[0] == "Production")
					        {
                            string OAuthToken = splitStrings[1];
                                string domain = splitStrings.Length > 2 ? splitStrings[2] : "";

                                string analyticsId = await AppHomeAuthorization.GetAnalyticsId(OAuthToken);
                                combineParam = analyticsId + ":" + domain;

                            if (splitStrings.Length > 3)
                            {
                                string scope = splitStrings[3];
                                if (scope != null)
                                {
                                    if(scope == "cloudscopes")
                                    {
                                        combineParam += ":" + scope;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other environment sends fixed values with the cloud scope
                            // already appended and ignores the token.
                            string analyticsId = "InventorDevelop00AnalyticsId=";
                            string dataDirectory = "vendor.example";
                            combineParam = analyticsId + ":" + dataDirectory + ":cloudscopes";
                        }
                        // With fewer than two colon-separated fields this line is never reached,
                        // so the page gets no login call at all.
                        Browser?.ExecuteJavaScriptAsync("onLoggedIn", combineParam);
                    }
                }
            }
            else
            {
                // PushString only routes onLoggedOut here, and its value is ignored.
                Browser?.ExecuteJavaScriptAsync("onLoggedOut", "");
                }
            }

            public override void PushString(string id, string value)
             {
                // Ids other than these three are ignored.
                if (id == "LoadQueryString")
                {
                    m_loadQueryString = value;
                    return;
                }
                if (id == "onLoggedIn" || id == "onLoggedOut")
                {
                    ExecuteLogin(id, value);
                    return;
                }
            }

            public override void RegisterCallHandler(IWebBrowserJavaScriptCallEvents handler)
             {
                 m_callHandler = handler;
             }

             public override void RegisterRequestEventsHandler(IWebBrowserRequestEvents handler)
             {
                 m_requestHandler = handler;
                 // The control reports to this wrapper rather than to the handler directly, so
                 // replacing the handler later needs no new registration with the control.
                 Browser?.RegisterRequestEventsHandler(this);
             }

             public void OnCommandCall(string name, string jsonParameters)
             {
                 m_callHandler?.OnCommandCall(name, jsonParameters);
             }

             public object OnQueryCall(string name, string jsonParameters)
             {
                 // Returns null when no call handler is registered yet.
                 return m_callHandler?.OnQueryCall(name, jsonParameters);
             }

             /// <summary>
             /// Callbacks are accepted and discarded.
             /// </summary>
             public void OnNotifyCallback(string callbackName, string callbackId)
             {
             }

             public bool GetAuthCredentials(IWebBrowser browser, string originUrl, bool isProxy, string host, int port,
                 string realm, string scheme, IAuthCallback callback)
             {
                 // Without a request handler, credentials are declined by returning false.
                 return m_requestHandler != null && m_requestHandler.GetAuthCredentials(browser, originUrl,
                     isProxy, host, port, realm, scheme, callback);
             }

             public bool OnBeforePopup(string targetUrl, string targetFrameName, bool userGesture,
                  WindowOpenDisposition targetDisposition)
             {
                 // Returns false without sending any command when the URL is blank or no call
                 // handler exists.
                 if (String.IsNullOrWhiteSpace(targetUrl))
                     return false;

                 if (m_callHandler == null)
                     return false;

                 switch (targetDisposition)
                 {
                     case WindowOpenDisposition.NewForegroundTab:
                     case WindowOpenDisposition.NewBackgroundTab:
                     case WindowOpenDisposition.NewPopup:
                     case WindowOpenDisposition.NewWindow:
                     case WindowOpenDisposition.SaveToDisk:
                         {
                             // Quoted so the argument is a JSON string literal; for example,
                             // page.html becomes "page.html".
                             string strRequestData = "\"" + targetUrl + "\"";
                             OnCommandCall("LaunchUrlInDefaultBrowser", strRequestData);
                         }
                         // True reports the popup as handled once the URL has been sent to the
                         // host's LaunchUrlInDefaultBrowser command.
                         return true;

                     // Navigations in the current or an existing tab, and any unlisted
                     // disposition, return false.
                     case WindowOpenDisposition.CurrentTab:
                     case WindowOpenDisposition.SwitchToTab:
                     default:
                         return false;
                 }
             }

             /// <summary>
             /// Stays null until Initialize runs with a browser control present.
             /// </summary>
             public JavaScriptHost Host { get; private set; }
             public Object JsonParser { get; private set; }
         }
     }

     public static class JSON_Parser
     {
         /// <summary>
         /// Reads the text as UTF-8 and maps JSON members onto T by DataContractJsonSerializer
         /// rules; malformed JSON throws.
         /// </summary>
         public static T Parse<T>(string jsonString)
         {
             using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
             {
                 var serializer = new DataContractJsonSerializer(typeof(T));
                 return (T)serializer.ReadObject(ms);
             }
         }

         public static string Stringify(object jsonObject)
         {
             using (var ms = new MemoryStream())
             {
                     // Uses the runtime type, so a null argument throws before any serialization,
                     // and a derived object is written with its own members.
                     var serializer = new DataContractJsonSerializer(jsonObject.GetType());
                     serializer.WriteObject(ms, jsonObject);
                     return Encoding.UTF8.GetString(ms.ToArray());
                 }
         }
     }

     public static class AppHomeAuthorization
    {
        public class UserAuthenticationObject
        {
            public string analyticsId { get; set; }
        }

        /// <summary>
        /// Returns the analytics id for the token, or an empty string when the token is empty, the
        /// status is not 200 OK, the body is empty, or any exception is thrown.
        /// </summary>
        public static async Task<string> GetAnalyticsId(string strOAuth2Token)
        {
            string strAnalyticsId = string.Empty;
            if (strOAuth2Token == string.Empty)
                return strAnalyticsId;

            // A non-empty APPHOME_ANALYTICS_URL environment variable replaces the built-in
            // endpoint.
            string strAuthUrl = Environment.GetEnvironmentVariable("APPHOME_ANALYTICS_URL") is { Length: > 0 } url ? url : "https://developer.api.autodesk.com/identity/v1/users/@me/analytics";
            var request = new HttpRequestMessage()
            {
                RequestUri = new Uri(strAuthUrl),
                Method = HttpMethod.Get
            };
            try
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", strOAuth2Token);

                // The response and its content are disposed once the id has been read.
                using (HttpResponseMessage response = await new HttpClient().SendAsync(request))
                {
                    using (HttpContent content = response.Content)
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            string strContent = await content.ReadAsStringAsync();
                            if (!string.IsNullOrEmpty(strContent))
                            {
                                // The analyticsId property is matched to the JSON member of the
                                // same name.
                                UserAuthenticationObject oAuthUserAuthenticationObject = JSON_Parser.Parse<UserAuthenticationObject>(strContent);
                                strAnalyticsId = oAuthUserAuthenticationObject.analyticsId;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return strAnalyticsId;
        }
    }
}
