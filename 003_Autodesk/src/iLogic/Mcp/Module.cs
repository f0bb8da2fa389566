using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.McpFramework;
using System;
using System.Windows;

namespace Autodesk.iLogic.Mcp
{
    public class Module : IMcpAddinInitializer
    {
        // server identifier used when registering with the framework, name must be unique among other registered servers.
        public const string SERVER_NAME = "inv-ilogic-mcp-in-process-server";

        // Load the shared title resources
        private static ResourceDictionary _TxnNames;
        internal static ResourceDictionary TxnNames
        {
            // Loaded once on first use and cached; every later access returns the same dictionary.
            get { return _LoadResourcesIfNull(ref _TxnNames, $"/Autodesk.iLogic.Mcp;component/Resources/TxnNames.xaml"); }
        }

        // Load the shared general resources
        private static ResourceDictionary _General;
        internal static ResourceDictionary General
        {
            get { return _LoadResourcesIfNull(ref _General, $"/Autodesk.iLogic.Mcp;component/Resources/General.xaml"); }
        }

        // Load the resource dictionary if it's not loaded already and return it
        private static ResourceDictionary _LoadResourcesIfNull(ref ResourceDictionary input, string resourcePath)
        {
            if (input == null)
            {
                var uri = new Uri(resourcePath, UriKind.RelativeOrAbsolute);
                // The 'as' cast gives null when the XAML root is not a ResourceDictionary, and the
                // null is not cached, so each access tries loading again.
                input = Application.LoadComponent(uri) as ResourceDictionary;
            }

            return input;
        }

        // called on Start of package addin
        public bool Initialize(object inventorApplication)
        {
            // hand the inventor application object over to the framework
            InvMcpFramework.Initialize((global::Inventor.Application)inventorApplication);

            // now register the actual mcp server with the framework
            InvMcpFramework.RegisterMcpServer(SERVER_NAME, General["ILogicMcpTitleText"] as string, new ILogicMcpServer(new[]{typeof(Tools.ILogicTools)}));
            // The title is read from General.xaml, so an absent key gives a null title rather than
            // an exception.
            return true;
        }

        // called on Stop of package addin
        public void Uninitialize()
        {
            // The server is unregistered before the framework is shut down, because unregistering
            // needs the framework still running.
            InvMcpFramework.UnregisterMcpServer(SERVER_NAME);
            InvMcpFramework.Uninitialize();
        }
    }
}
