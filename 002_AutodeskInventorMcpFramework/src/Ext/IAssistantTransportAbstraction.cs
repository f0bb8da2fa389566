namespace Autodesk.Inventor.McpFramework.Ext
{
    using Inventor = global::Inventor;

    public interface IAssistantTransportAbstraction
    {
        /// <summary>
        /// Synchronous round trip: the reply comes back through the out parameter and the status as
        /// the integer return.
        /// </summary>
        int WriteMessage(string JsonMessage, out string jsonReplyMessage);
    }

    public interface IExtensionAbstraction
    {
        /// <summary>
        /// Returning false makes the framework discard the instance without calling Uninitialize.
        /// </summary>
        public bool Initialize(Inventor.Application inventorApplication);

        void Uninitialize();
    }

    /// <summary>
    /// Filters tool invocations on both transports.
    /// </summary>
    public interface IMcpToolConfigurationService
    {
        /// <summary>
        /// Raised when enabled/disabled state changes so active MCP transports can
        /// republish <c>tools/list</c>.
        /// </summary>
        event Action ConfigurationChanged;

        /// <summary>
        /// Returns <c>false</c> when a disabled <c>tools/call</c>
        /// should be answered with a synthetic error envelope.
        /// </summary>
        bool IsToolEnabled(string serverId, string toolName);

        /// <summary>
        /// Returns <c>true</c> and sets <paramref name="blockedResponseJson"/> when a
        /// <c>tools/call</c> targets a disabled tool.
        /// </summary>
        bool TryBlockToolsCallRequest(string serverId, string jsonPayload, out string blockedResponseJson);

        /// <summary>
        /// Rewrites a <c>tools/list</c> response body so the tool catalog reflects
        /// the current enabled/disabled state, returning the same body
        /// unchanged when the service has nothing to override.
        /// </summary>
        string FilterToolsListResponse(string serverId, string jsonPayload);
    }

    /// <summary>
    /// Callbacks run on the notifying thread, and any exception they throw is swallowed by
    /// ExtensionManager.
    /// </summary>
    public interface ITransportListener
    {
        /// <summary>
        /// Called when a message is received on the transport.
        /// </summary>
        /// <param name="messageId">Unique identifier for the message</param>
        /// <param name="jsonMessage">JSON content of the message</param>
        void OnMessageReceived(string messageId, string jsonMessage);

        /// <summary>
        /// Called when a response message is sent on the transport.
        /// </summary>
        /// <param name="messageId">Unique identifier for the message</param>
        /// <param name="jsonMessage">JSON content of the original message</param>
        /// <param name="jsonReplyMessage">JSON content of the response message</param>
        void OnMessageReply(string messageId, string jsonMessage, string jsonReplyMessage);
    }
}
