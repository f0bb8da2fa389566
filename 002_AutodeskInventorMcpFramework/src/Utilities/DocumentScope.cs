using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.McpFramework.Utilities;

using global::Inventor;

/// <summary>
/// Inventor-app-specific document targeting. Resolves the
/// <see cref="FilePathOrName"/>/<see cref="ModelStateOrMemberName"/> targeting
/// fields into a live <see cref="Document"/>, opening the document if
/// needed and switching to the requested Model State or iMember.
/// </summary>
public class DocumentScope
{
    /// <summary>Empty scope = "use the Inventor active document."</summary>
    public static DocumentScope Active =>
        new DocumentScope { FilePathOrName = "", ModelStateOrMemberName = "" };

    /// <summary>
    /// A null scope is treated as the active document.
    /// </summary>
    public static Document Resolve(DocumentScope scope, out string errorMessage, out bool newlyOpened) =>
        (scope ?? Active).Resolve(out errorMessage, out newlyOpened);

    /// <summary>
    /// Resolves the scope to a <see cref="Document"/>. When the document isn't
    /// already open:
    /// <list type="bullet">
    ///   <item><see cref="OpenIfClosed"/> false (default) → returns null with
    ///         <paramref name="errorMessage"/> = "Document not found".</item>
    ///   <item><see cref="OpenIfClosed"/> true → opens the document and any
    ///         requested Model State switch happens at open time.</item>
    /// </list>
    /// </summary>
    public Document Resolve(out string errorMessage, out bool newlyOpened)
    {
        newlyOpened = false;
        errorMessage = null;

        // An empty path means the active document is used and no open is attempted.
        Document doc = string.IsNullOrEmpty(FilePathOrName)
            ? DocumentUtil.Active()
            : DocumentUtil.Find(FilePathOrName);

        if (doc == null)
        {
            // Opening needs a path, so an empty scope that finds no active document fails.
            if (OpenIfClosed && !string.IsNullOrEmpty(FilePathOrName))
            {
                // The model state is chosen while opening, so no separate ActivateMember call
                // follows on this path.
                doc = DocumentUtil.Open(FilePathOrName, ModelStateOrMemberName, OpenVisibleAndActivate);
                if (doc == null)
                {
                    errorMessage = "Document not found and failed to open document: " + FilePathOrName;
                    return null;
                }
                newlyOpened = true;
            }
            else
            {
                errorMessage = string.IsNullOrEmpty(FilePathOrName)
                    ? "No active document"
                    : "Document not found: " + FilePathOrName;
                return null;
            }
        }
        else if (!string.IsNullOrEmpty(ModelStateOrMemberName) && !DocumentUtil.ActivateMember(doc, ModelStateOrMemberName))
        {
            // Only documents that were already open switch member here.
            errorMessage = "Failed to activate Model State or iMember: " + ModelStateOrMemberName;
            return null;
        }

        return doc;
    }

    [Description("The full file path or display name of the Inventor document (e.g. 'C:\\Projects\\Part1.ipt' or 'Part1' for unsaved documents). If empty, uses the active document.")]
    [JsonPropertyName("filePathOrName")]
    public string FilePathOrName { get; set; } = "";

    [Description(
@"Optional Model State name or iComponent member name.
If the document is an iComponent factory (iPart or iAssembly), this parameter is used as the iMember name.
If the document is a Model State factory, this parameter is used as the Model State name to activate.
If empty, uses the currently active Model State or iMember.")]
    [JsonPropertyName("modelStateOrMemberName")]
    public string ModelStateOrMemberName { get; set; } = "";

    [Description("When true, opens the document if it isn't open yet.")]
    [JsonPropertyName("openIfClosed")]
    public bool OpenIfClosed { get; set; }

    [Description("When true, open the document visible and activate it. Ignored if openIfClosed is false.")]
    [JsonPropertyName("openVisibleAndActivate")]
    public bool OpenVisibleAndActivate { get; set; }
}
