using System;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Loader;

namespace Autodesk.Inventor.Assistant.COM.Ext
{
    /// <summary>
    /// One add-on module: its file name in the plug-in folder and the type to instantiate from it.
    /// </summary>
    internal class ExtensionDefinition
    {
        public string AssemblyName { get; set; } = null!;
        public string InitializerTypeName { get; set; } = null!;

        IExtensionAbstraction? _Initializer { get; set; }

        public bool Initialize(string dirPath, global::Inventor.Application inventorApplication)
        {
            try
            {
                // Assembly must be loaded in this context ElleLix.dll to share same interfaces
                string path = Path.Combine(dirPath, AssemblyName + ".dll");
                // Loading into the same context as this assembly lets the add-on's
                // IExtensionAbstraction be the same type, so the cast below can succeed.
                var loadingContext = AssemblyLoadContext.GetLoadContext(Assembly.GetExecutingAssembly());
                Assembly? assembly = loadingContext!.LoadFromAssemblyPath(path);
                if (assembly != null)
                {
                    // A missing type, or one not implementing the interface, leaves the add-on
                    // unloaded.
                    if (assembly.CreateInstance(InitializerTypeName) is IExtensionAbstraction initializer)
                    {
                        // Kept only when the add-on reports success, so Uninitialize is never
                        // called on a failed one.
                        _Initializer = initializer.Initialize(inventorApplication) ? initializer : null;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Load or initialisation exceptions are swallowed; the result is just false.
            return _Initializer != null;
        }

        public void Uninitialize()
        {
            if (_Initializer != null)
            {
                _Initializer.Uninitialize();
                _Initializer = null;
            }
        }
    }

    // Entry point for invoking extensions
    public static class ExtensionManager
    {
        /// <summary>
        /// Order matters: add-ons start in this order and stop in reverse.
        /// </summary>
        static List<ExtensionDefinition> _ExtensionDefinition = new()
        {
            new() { AssemblyName = "InvMcpToolAutomation", InitializerTypeName = "Autodesk.Inventor.McpTool.Automation.ExtensionInitializer" },
            new() { AssemblyName = "InvMcpIO", InitializerTypeName = "Autodesk.Inventor.Mcp.IO.ExtensionInitializer" },
            new() { AssemblyName = "InvMcpHttp", InitializerTypeName = "Autodesk.Inventor.McpHttp.ModuleInterface" },
        };

        public static IAssistantTransportAbstraction? AssistantTransport { get; set; } = null;
        private static List<ITransportListener>? _transportListeners = null;

        public static void Initialize(global::Inventor.Application inventorApplication)
        {
            string dirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!;
            foreach (ExtensionDefinition def in _ExtensionDefinition)
            {
                // A failing add-on does not stop the others; the returned result is ignored.
                def.Initialize(dirPath, inventorApplication);
            }
        }

        public static void Uninitialize()
        {
            // Reverse order so add-ons started later are stopped before those they may depend on.
            foreach (ExtensionDefinition def in _ExtensionDefinition.AsEnumerable().Reverse())
            {
                def.Uninitialize();
            }
        }

        /// <summary>
        /// Registers a transport listener to receive notifications of messages sent through the assistant transport.
        /// </summary>
        /// <param name="listener">The listener to register</param>
        public static void RegisterTransportListener(ITransportListener listener)
        {
            // The list is created lazily and is not locked, so registration is expected from one
            // thread.
            if (_transportListeners == null)
            {
                _transportListeners = new List<ITransportListener>();
            }

            // Duplicates are ignored, so a listener is notified once per message.
            if (!_transportListeners.Contains(listener))
            {
                _transportListeners.Add(listener);
            }
        }

        /// <summary>
        /// Unregisters a transport listener.
        /// </summary>
        /// <param name="listener">The listener to unregister</param>
        public static void UnregisterTransportListener(ITransportListener listener)
        {
            if (_transportListeners != null)
            {
                _transportListeners.Remove(listener);
            }
        }

        /// <summary>
        /// Returns true if at least one transport listener is registered.
        /// Used to avoid unnecessary serialization when no extension needs transport notifications.
        /// </summary>
        public static bool HasTransportListener()
        {
            return _transportListeners != null && _transportListeners.Count > 0;
        }

        /// <summary>
        /// Notifies all registered transport listeners when a message is received.
        /// </summary>
        /// <param name="messageId">The message ID</param>
        /// <param name="jsonMessage">The JSON message</param>
        public static void NotifyMessageReceived(string messageId, string jsonMessage)
        {
            if (_transportListeners != null)
            {
                // Listeners must not register or unregister from inside a callback, since changing
                // the list during this loop throws.
                foreach (var listener in _transportListeners)
                {
                    try
                    {
                        listener.OnMessageReceived(messageId, jsonMessage);
                    }
                    catch (Exception ex)
                    {
                        // We don't want one listener's exception to affect others
                        System.Diagnostics.Debug.WriteLine($"Error in transport listener OnMessageReceived: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Notifies all registered transport listeners when a message is replied.
        /// </summary>
        /// <param name="messageId">The message ID</param>
        /// <param name="jsonMessage">The original JSON message</param>
        /// <param name="jsonReplyMessage">The JSON reply message</param>
        public static void NotifyMessageReply(string messageId, string jsonMessage, string jsonReplyMessage)
        {
            if (_transportListeners != null)
            {
                foreach (var listener in _transportListeners)
                {
                    try
                    {
                        listener.OnMessageReply(messageId, jsonMessage, jsonReplyMessage);
                    }
                    catch (Exception ex)
                    {
                        // We don't want one listener's exception to affect others
                        System.Diagnostics.Debug.WriteLine($"Error in transport listener OnMessageReply: {ex.Message}");
                    }
                }
            }
        }
    }
}
