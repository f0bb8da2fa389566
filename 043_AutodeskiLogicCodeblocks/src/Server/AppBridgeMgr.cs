/*
 * Creates and starts the local AppBridge web server for the Codeblocks web app on first use,
 * registers the message handler as its web service and exposes the app's URLs and message sending.
 * Each public entry point calls EnsureStarted first, so a failed start is tried again on the next
 * call. Failures are reported through the events handler's ShowConnectionFailed.
 */
using AddinNETFramework;
using WebAppBridge;
using WebAppBridge.Data;
using WebAppBridge.Messaging;
using WebAppBridge.Utilities;
using static Autodesk.InventorAddins.Common.FwGlobalUtils;

namespace Autodesk.iLogic.Codeblocks.Server
{
    internal class AppBridgeMgr
    {
        /// <summary>
        /// Keys both the web service registration and the URL lookups.
        /// </summary>
        private static readonly string APP_ID = "iLogicCodeBlocks";

        /// <summary>
        /// Read once for the type; it is an empty string if the lookup threw.
        /// </summary>
        private static readonly string WEB_APP_DIRECTORY_PATH = ServerUtil.GetWebAppDirectoryPath();
        private readonly CodeblocksEventsHandler eventsHandler;
        private AppBridge appBridge;
        private readonly IMessageHandler messageReceiver;
        private IMessageDispatcher messageDispatcher;

        /// <summary>
        /// When a bridge is passed in, EnsureStarted does not create one.
        /// </summary>
        internal AppBridgeMgr(CodeblocksEventsHandler eventsHandler, IMessageHandler messageReceiver, AppBridge appBridge = null)
        {
            this.messageReceiver = messageReceiver;
            this.eventsHandler = eventsHandler;

            if (appBridge != null)
            {
                this.appBridge = appBridge;
            }
        }

        internal bool Start()
        {
            return EnsureStarted();
        }

        internal virtual string GetAppUrl()
        {
            // Null when the bridge could not be created.
            EnsureStarted();
            if (appBridge == null)
            {
                return null;
            }
            return appBridge.GetAppUrl(APP_ID);
        }

        internal virtual string GetAppUrl(string endpoint)
        {
            EnsureStarted();
            if (appBridge == null)
            {
                return null;
            }
            return appBridge.GetAppUrl(APP_ID, endpoint);
        }

        internal void SendMessage(IMessage message)
        {
            EnsureStarted();
            // Without a dispatcher the message is dropped without notice.
            if (messageDispatcher == null)
            {
                return;
            }
            messageDispatcher.Send(message);
        }

        private bool EnsureStarted()
        {
            if (appBridge == null)
            {
                InventorApplication = iLogicAddInConnector.Application;
                try
                {
                    var portFinder = new PortFinder(null);
                    // The bridge listens on the next port the finder reports as available from
                    // 7502.
                    var userPort = portFinder.GetNextAvailablePort(7502);
                    appBridge = new AppBridge(WEB_APP_DIRECTORY_PATH, string.Empty, userPort);
                }
                catch
                {
                    eventsHandler.ShowConnectionFailed();
                    return false; // explanation below
                }
            }

            // Registration repeats on every start attempt, so the dispatcher is replaced each
            // time.
            if (!appBridge.IsRunning())
            {
                // Register callbacks to be executed during web area initialization
                messageDispatcher = appBridge.RegisterWebService(APP_ID, messageReceiver);

                try
                {
                    appBridge.Start();
                }
                catch
                {
                    eventsHandler.ShowConnectionFailed();
                    return false; // this handles erroneous networking setups that result in the web server failing to start
                }
            }

            return true;
        }
    }
}
