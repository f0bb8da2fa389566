/*
 * Reads the top node of a document's model browser pane to get the icon and label shown there. The
 * pane is chosen by document type. Both public methods swallow failures: GetDocBitmap then returns
 * null, and GetBrowserDisplayName falls back to a name built from the document's own properties.
 */
using Inventor;
using System.Drawing;

namespace iLogic.Utility;

internal static class DocModelBrowser
{
    private static BrowserPane GetModelBrowserPane(Document doc)
    {
        switch (doc.DocumentType)
        {
            case DocumentTypeEnum.kPartDocumentObject:
                return doc.BrowserPanes["PmDefault"];
            case DocumentTypeEnum.kAssemblyDocumentObject:
                return doc.BrowserPanes["AmBrowserArrangement"];
            case DocumentTypeEnum.kDrawingDocumentObject:
                return doc.BrowserPanes["DlHierarchy"];
            default:
                // Other document types use the first pane; the collection is indexed from 1.
                return doc.BrowserPanes[1];
        }
    }

    internal static Bitmap? GetDocBitmap(Document doc)
    {
        Bitmap? bmp = null;
        try
        {
            // Only native node definitions give an icon. Any other definition, or any exception,
            // leaves the result null.
            if (GetModelBrowserPane(doc).TopNode.BrowserNodeDefinition is NativeBrowserNodeDefinition definition)
                bmp = Bitmap.FromHicon(new IntPtr(definition.Icon.Handle));
        }
        catch (Exception)
        {
        }

        return bmp;
    }

    internal static string GetBrowserDisplayName(Document doc)
    {
        try
        {
            string docDisplayName = GetModelBrowserPane(doc).TopNode.BrowserNodeDefinition.Label;

            if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject ||
                doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                // Strips a trailing active model state suffix. For example, the label "Bracket
                // (Large)" with state "Large" loses 7 characters (5 plus the two parentheses), and
                // the remaining space is trimmed, giving "Bracket".
                if (docDisplayName.EndsWith(")", StringComparison.Ordinal))
                {
                    var mState = Autodesk.iLogic.Runtime.ModelStateOperations.GetActiveModelStateNameWithNoExceptions(doc);
                    if (!string.IsNullOrEmpty(mState))
                    {
                        if (docDisplayName.EndsWith("(" + mState + ")", StringComparison.Ordinal))
                            return docDisplayName[..^(mState.Length + 2)].TrimEnd();
                    }
                }
            }

            return docDisplayName;
        }
        catch
        {
            return GuessBrowserDisplayName(doc);
        }
    }

    private static string GuessBrowserDisplayName(Document doc)
    {
        string displayName = doc.DisplayName;

        // Only saved assemblies without an overridden display name get ".iam" appended, and only
        // when the name does not already end with it.
        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject ||
            string.IsNullOrEmpty(doc.FullFileName) ||
            doc.DisplayNameOverridden)
        {
            return displayName;
        }

        const string ext = ".iam";
        if (displayName.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
            return displayName;

        return displayName + ext;
    }
}
