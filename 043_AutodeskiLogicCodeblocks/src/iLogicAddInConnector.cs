/*
 * Serves as the static entry point that the host add-in calls. SetObjects stores the Inventor
 * application and host callbacks in static properties that the rest of this code reads, so it must
 * come before EnsureInitialization, whose server start reads Application. EnsureInitialization
 * creates the Inventor event handler, error displayer and web server runner once each;
 * EnsureDisconnect detaches the handlers and the web host object.
 */
namespace Autodesk.iLogic.Codeblocks
{
    using Autodesk.iLogic.Codeblocks.Client;
    using Autodesk.iLogic.Codeblocks.RuleEditor;
    using Autodesk.iLogic.Codeblocks.Server;
    using global::Inventor;
    using System;

    public class iLogicAddInConnector
    {
        private static Autodesk.iLogic.Codeblocks.Server.WebServerRunner _webServerRunner = null;
        private static InventorEventHandler _inventorEventHandler = null;
        private static CompileAndRunErrorDisplayer _compileAndRunHandler = null;

        internal static global::Inventor.Application Application {get;set;}

        internal static Action<Exception> ShowErrorMessage {get;set;}
        internal static string ClientIdString {get;set;}
        internal static Action<global::Inventor.Document, global::iLogic.ILmiRule> RunRule {get;set;}
        internal static Func<global::Inventor.Document, global::iLogic.ILmiRule, global::iLogic.SimplifiedCompileStatus> CompileRule {get;set;}
        internal static Action RefreshRuleBrowser {get;set;}
        /// <summary>
        /// May be null, as the nullable type allows.
        /// </summary>
        internal static Func<global::Inventor.ComponentOccurrence>? GetActiveComponentOccurrence { get; set; }

        public static void SetObjects( global::Inventor.Application app , string clientIdString , Action<Exception> showErrorMessage , Action<Document , global::iLogic.ILmiRule> runRule , Func<Document, global::iLogic.ILmiRule, global::iLogic.SimplifiedCompileStatus> compileRule , Action refreshRuleBrowser , Func<global::Inventor.ComponentOccurrence> getActiveComponentOccurrence )
        {
            Application = app;
            ClientIdString = clientIdString;
            ShowErrorMessage = showErrorMessage;
            RunRule = runRule;
            CompileRule = compileRule;
            RefreshRuleBrowser = refreshRuleBrowser;
            GetActiveComponentOccurrence = getActiveComponentOccurrence;
        }


        public static string GetAppUrl()
        {
            // Throws a NullReferenceException before EnsureInitialization has run, and returns
            // null if the bridge could not be created.
            return _webServerRunner.AppBridgeManager.GetAppUrl();
        }

        public static void EnsureInitialization()
        {
            // Each object is created only when missing, so repeated calls do not subscribe to
            // events twice.
            if (_inventorEventHandler == null)
            {
                _inventorEventHandler = new InventorEventHandler();
            }
            if (_compileAndRunHandler == null)
            {
                _compileAndRunHandler = new CompileAndRunErrorDisplayer();
            }
            if (_webServerRunner == null)
            {
                _webServerRunner = new Autodesk.iLogic.Codeblocks.Server.WebServerRunner();
                // The web server is started as soon as the runner is created.
                _webServerRunner.StartServer();
            }
        }


        public static void EnsureDisconnect()
        {
            if (_inventorEventHandler != null)
            {
                _inventorEventHandler.Detach();
                _inventorEventHandler = null;
            }
            if (_compileAndRunHandler != null)
            {
                _compileAndRunHandler.Detach();
                _compileAndRunHandler = null;
            }
            // Checked first because Instance creates the web view when there is none.
            if (CodeblocksWebView.HasInstance)
            {
                CodeblocksWebView.Instance.GetHostObject().Detach();
            }
        }
    }
}
