/*
 * String constants used as message names and JSON field keys when the add-in exchanges messages
 * with the assistant panel through the desktop SDK.
 */
namespace Autodesk.Inventor.AssistantAddin.Adaptors;

internal class AssistantMessages
{
  public const string THEME = "theme";
  public const string PANELGETPRODUCTWINDOWPOSITION = "PanelGetProductWindowPosition";
  /// <summary>
  /// AssistantUtil nests one JSON object per MCP server under this top-level key, keyed by
  /// definition id.
  /// </summary>
  public const string MCPSERVERS = "mcpServers";
  /// <summary>
  /// AssistantUtil passes this message name to SendMessageToUI whenever it forwards MCP JSON to the
  /// panel.
  /// </summary>
  public const string MCPEXECUTE = "mcpExecute";
  public const string MCPBEFOREEXECUTE = "mcpBeforeExecute";
  public const string SERVER_NAME = "server_name";

  /// <summary>
  /// This has the same value as USER_PROMPT_FIELD, so the message name and the field key are one
  /// string.
  /// </summary>
  public const string SEND_PROMPT_MESSAGE = "userPrompt";
  public const string NEW_CHAT_MESSAGE = "newChat";
  public const string AI_OPERATION_COMPLETE = "aiOperationComplete";

  public const string ASSISTANT_READY = "assistantReady";

  public const string FILE_SAVE = "file_save";
  public const string AA_RESPONSE = "aaResponse";
  public const string REQUEST_ID = "requestId";
  public const string USER_PROMPT_FIELD = "userPrompt";
  public const string CONVERSATION_ID = "conversationId";
  public const string STATUS = "status";
  public const string FILE_SAVE_CONTENT_FIELD = "content";
  public const string FILE_SAVE_FILENAME_FIELD = "filename";
  public const string FILE_SAVE_MIME_TYPE_FIELD = "mimeType";
  public const string FILE_SAVE_SUCCESS_FIELD = "success";
  public const string FILE_SAVE_CANCELLED_FIELD = "cancelled";
  public const string FILE_SAVE_ERROR_FIELD = "error";
  public const string FILE_SAVE_FILE_PATH_FIELD = "filePath";
}
