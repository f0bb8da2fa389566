using System.Reflection;

namespace Autodesk.Inventor.McpFramework.Ext;

using Inventor = global::Inventor;

/// <summary>
/// One optional extension: an assembly file name and the initializer type to create from it.
/// </summary>
internal class ExtensionDefinition
{
    public string AssemblyName { get; set; }
    public string InitializerTypeName { get; set; }
    private IExtensionAbstraction _Initializer { get; set; } = null;

    public IExtensionAbstraction Initializer { get => _Initializer; }

    /// <summary>
    /// Returns true only when the assembly was found, the type was created and its Initialize
    /// returned true. Any exception is swallowed, so a missing or broken extension is simply
    /// absent.
    /// </summary>
    public bool Initialize(Inventor.Application inventorApplication, params string[] searchPaths)
    {
        try
        {
            // Find the first valid assembly path among the search paths
            string assemblyPath = _FindFirstExistingAssembly(searchPaths);
            if (string.IsNullOrEmpty(assemblyPath))
                return false;

            // Load by file, into the load-from context.
            Assembly loadedAssembly = Assembly.LoadFrom(assemblyPath);
            if (loadedAssembly != null)
            {
                // Create the extension initializer instance
                IExtensionAbstraction initializer = loadedAssembly.CreateInstance(InitializerTypeName) as IExtensionAbstraction;
                if (initializer != null)
                {
                    // An initializer whose Initialize returns false is dropped, so Uninitialize is
                    // never called on it.
                    _Initializer = initializer.Initialize(inventorApplication) ? initializer : null;
                }
            }
        }
        catch (Exception ex)
        {
            // Silent failure — the MCP server remains available.
        }

        // Success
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

    /// <summary>
    /// Search paths are tried in order; the first one holding the file wins. ".dll" is appended
    /// unless the name already ends with it, ignoring case.
    /// </summary>
    private string _FindFirstExistingAssembly(string[] searchPaths)
    {
        foreach (string searchPath in searchPaths)
        {
            try
            {
                string filePath = System.IO.Path.Combine(searchPath, AssemblyName);
                if (!filePath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                    filePath += ".dll";

                if (System.IO.File.Exists(filePath))
                    return filePath;
            }
            catch (Exception ex)
            {
                // Silent failure...
            }
        }
        return null;
    }
}
/// <summary>
/// Static class for managing the initialization and uninitialization of the MCP server extensions associated with this framework.
/// </summary>
public static class ExtensionManager
{
    #region Attributs
    private static bool s_initialized = false;
    // Known extension assemblies, in initialization order.
    private static List<ExtensionDefinition> _ExtensionDefinition = [
    // Tool automation extension.
                     new ExtensionDefinition() { AssemblyName = "InvMcpToolAutomation", InitializerTypeName = "Autodesk.Inventor.McpTool.Automation.ExtensionInitializer" },
    // IO extension.
                     new ExtensionDefinition() { AssemblyName= "InvMcpIO", InitializerTypeName = "Autodesk.Inventor.Mcp.IO.ExtensionInitializer" },
];
    #endregion Attributs

    #region Properties
    /// <summary>
    /// Gets or sets the implementation of the IAssistantTransportAbstraction interface.
    /// </summary>
    public static IAssistantTransportAbstraction AssistantTransport { get; set; } = null;
    private static List<ITransportListener> _transportListeners = null;
    #endregion Properties

    #region Public methods
    /// <summary>
    /// Initializes the extension manager and its dependencies.
    /// </summary>
    public static void Initialize(Inventor.Application inventorApplication)
    {
        // Runs once; a second call before Uninitialize does nothing. The flag is set even when no
        // extension loads, so a failed load is not retried.
        if (s_initialized || inventorApplication is null)
            return;

        // Framework directory
        string executingFrameworkLocation = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        // Assistant extension directory next to the host executable.
        string executingExtensionLocation = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Environment.ProcessPath), "AutodeskAssistant");
        foreach (var extDef in _ExtensionDefinition)
        {
            // Try to initialize the current MCP server extension
            extDef.Initialize(inventorApplication, [executingFrameworkLocation, executingExtensionLocation]);
        }
        s_initialized = true;
    }

    /// <summary>
    /// Uninitializes the extension manager and its dependencies.
    /// </summary>
    public static void Uninitialize()
    {
        if (!s_initialized)
            return;

        // Uninitialize the extensions in reverse order.
        foreach (var extDef in _ExtensionDefinition.AsEnumerable().Reverse())
        {
            // Uninitialize the current MCP server extension
            extDef.Uninitialize();
        }
        s_initialized = false;
    }

    /// <summary>
    /// Registers a transport listener to monitor the transport flow through the communication framework.
    /// </summary>
    public static void RegisterTransportListener(ITransportListener listener)
    {
        // The list is created lazily and is not synchronized; registration and notification are
        // expected on one thread. A listener already in the list is not added again.
        if (_transportListeners is null)
            _transportListeners = new List<ITransportListener>();

        if (!_transportListeners.Contains(listener))
            _transportListeners.Add(listener);
    }

    /// <summary>
    /// Unregisters a transport listener from monitoring the transport flow through the communication framework.
    /// </summary>
    public static void UnregisterTransportListener(ITransportListener listener)
    {
        if (_transportListeners != null)
            _transportListeners.Remove(listener);
    }

    /// <summary>
    /// Checks if there are any registered transport listeners.
    /// </summary>
    public static bool HasTransportListener()
    {
        return _transportListeners != null && _transportListeners.Count > 0;
    }

    /// <summary>
    /// Notifies all registered transport listeners of a received message.
    /// </summary>
    public static void NotifyMessageReceived(string messageId, string jsonMessage)
    {
        if (_transportListeners != null)
        {
            // A listener that throws is skipped and the rest are still notified. Adding or
            // removing listeners from inside a callback makes this loop throw.
            foreach (var listener in _transportListeners)
            {
                try
                {
                    listener.OnMessageReceived(messageId, jsonMessage);
                }
                catch (Exception ex)
                {
                    // Silent catch of the callback error, the transport service still works ok.
                }
            }
        }
    }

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
                    // Silent catch of the callback error, the transport service still works ok.
                }
            }
        }
    }
    private static IMcpToolConfigurationService _toolConfigurationService = NoOpMcpToolConfigurationService.Instance;

    /// <summary>
    /// Current MCP tool-configuration service. Returns a no-op implementation
    /// that always allows every tool until <see cref="RegisterToolConfigurationService"/>
    /// is called.
    /// </summary>
    public static IMcpToolConfigurationService ToolConfigurationService => _toolConfigurationService;

    /// <summary>
    /// Registers an <see cref="IMcpToolConfigurationService"/> implementation.
    /// </summary>
    public static void RegisterToolConfigurationService(IMcpToolConfigurationService service)
    {
        // A null service is ignored, so the current one stays. A new service replaces the previous
        // one without unregistering it.
        if (service != null)
            _toolConfigurationService = service;
    }

    /// <summary>
    /// Unregisters the current tool-configuration service, if it matches
    /// the given one. Safe to call from cleanup paths that may run after
    /// another service has already replaced it.
    /// </summary>
    public static void UnregisterToolConfigurationService(IMcpToolConfigurationService service)
    {
        // Only the service currently registered can remove itself; a stale caller leaves a newer
        // replacement in place.
        if (ReferenceEquals(_toolConfigurationService, service))
            _toolConfigurationService = NoOpMcpToolConfigurationService.Instance;
    }

    #endregion Public methods
}

/// <summary>
/// Default that allows every tool, blocks nothing and returns tools/list unchanged. Its
/// ConfigurationChanged event is never raised.
/// </summary>
internal sealed class NoOpMcpToolConfigurationService : IMcpToolConfigurationService
{
    /// <summary>
    /// Singleton instance used as the default <see cref="ExtensionManager.ToolConfigurationService"/>.
    /// </summary>
    internal static NoOpMcpToolConfigurationService Instance { get; } = new NoOpMcpToolConfigurationService();

    private NoOpMcpToolConfigurationService()
    {
    }

    /// <inheritdoc />
    public event Action ConfigurationChanged;

    /// <inheritdoc />
    public bool IsToolEnabled(string serverId, string toolName)
    {
        return true;
    }

    /// <inheritdoc />
    public bool TryBlockToolsCallRequest(string serverId, string jsonPayload, out string blockedResponseJson)
    {
        blockedResponseJson = null;
        return false;
    }

    /// <inheritdoc />
    public string FilterToolsListResponse(string serverId, string jsonPayload)
    {
        return jsonPayload;
    }
}
