/*
 * ServerUtil resolves the UI culture and the folder the web app is served from. WebServerRunner
 * builds the events handler, message handler and AppBridgeMgr once and then starts the bridge.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using static Autodesk.InventorAddins.Common.FwGlobalUtils;
using iLogic;
using System.Windows.Forms;
using System.Windows;
using WebAppBridge;

namespace Autodesk.iLogic.Codeblocks.Server
{
    public static class ServerUtil
    {
        public static void UpdateCulture()
        {
            // Changes only the thread's UI culture, and only when the current culture's LCID
            // differs from Inventor's locale.
            if (CultureInfo.CurrentCulture.LCID != iLogicAddInConnector.Application.Locale)
            {
                Thread.CurrentThread.CurrentUICulture =
                    new CultureInfo(iLogicAddInConnector.Application.Locale);
            }
        }

        public static string GetInventorProgramDataPath()
        {
            // Uses the last folder name of Inventor's roaming folder under CommonApplicationData,
            // so a roaming folder named X gives ProgramData\Autodesk\X.
            var vaultName = new DirectoryInfo(AddinNETFramework.FrameworkUtils.InventorRoamingFolder(iLogicAddInConnector.Application)).Name;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", vaultName);
        }

        public static string GetWebAppDirectoryPath()
        {
            try
            {
                // The dev-build variable wins, then _ILOGIC_CODEBLOCKS, then the program-data
                // folder; a variable set to an empty string still wins, since only null falls
                // through.
                var result = Environment.GetEnvironmentVariable("_ILOGIC_CODEBLOCKS_DEV_BUILD");
                result ??= Environment.GetEnvironmentVariable("_ILOGIC_CODEBLOCKS");
                result ??= Path.Combine(GetInventorProgramDataPath(), "iLogic Codeblocks");

                return result;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.ToString());
                // AppBridgeMgr then serves from an empty path.
                return string.Empty;
            }
        }
    }

    public class WebServerRunner
    {
        internal AppBridgeMgr AppBridgeManager;

        public void StartServer()
        {
            if (AppBridgeManager == null)
            {
                // One handler instance is shared by the message handler and the bridge manager.
                var handler = new CodeblocksEventsHandler(iLogicAddInConnector.Application);
                AppBridgeManager = new AppBridgeMgr(handler, new MessageHandler(handler));
            }

            // Called on every StartServer; EnsureStarted does nothing more while the bridge is
            // running.
            AppBridgeManager.Start();
        }
    }
}
