namespace Autodesk.Inventor.Assistant.COM.Ext
{
    /// <summary>
    /// Interface to host the Autodesk Assistant transport.
    /// </summary>
    public interface IAssistantTransportAbstraction
    {
        /// <summary>
        /// The int is a result code, paired with the reply text returned through the out parameter.
        /// </summary>
        int WriteMessage(string JsonMessage, out string jsonReplyMessage);
    }

    /// <summary>
    /// Interface for Autodesk Assistant extensions.
    /// </summary>
    public interface IExtensionAbstraction
    {
        /// <summary>
        /// Loads and initializes an Autodesk Assistant extension.
        /// </summary>
        /// <param name="inventorApplication">The Inventor application.</param>
        /// <returns>True if the extension is loaded and initialized properly.</returns>
        bool Initialize(global::Inventor.Application inventorApplication);

        /// <summary>
        /// Unloads an Autodesk Assistant extension.
        /// </summary>
        void Uninitialize();
    }

    /// <summary>
    /// Interface for listening to transport events (message send and reply).
    /// </summary>
    public interface ITransportListener
    {
        /// <summary>
        /// Called when a message is received through the assistant transport.
        /// </summary>
        /// <param name="messageId">The message ID.</param>
        /// <param name="jsonMessage">The JSON message content.</param>
        void OnMessageReceived(string messageId, string jsonMessage);

        /// <summary>
        /// Called when a message reply is sent back through the assistant transport.
        /// </summary>
        /// <param name="messageId">The message ID.</param>
        /// <param name="jsonMessage">The original JSON message content.</param>
        /// <param name="jsonReplyMessage">The JSON reply message content.</param>
        void OnMessageReply(string messageId, string jsonMessage, string jsonReplyMessage);
    }
}
