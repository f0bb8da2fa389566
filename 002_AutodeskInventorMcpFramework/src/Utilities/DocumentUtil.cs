namespace Autodesk.Inventor.McpFramework.Utilities;

using Microsoft.Extensions.Logging;
using Inventor = global::Inventor;

/// <summary>
/// Helpers that locate, open and activate Inventor documents and their model states or iMembers;
/// all calls go through the shared application in InventorContext.
/// </summary>
public static class DocumentUtil
{
    /// <summary>
    /// Maps a file extension to a document type, case-insensitively. Both .idw and .dwg map to a
    /// drawing; a null, empty or extensionless path, or any other extension, yields
    /// kUnknownDocumentType.
    /// </summary>
    public static Inventor.DocumentTypeEnum GetDocumentTypeFromFilePath(string filePath)
    {
        string ext = string.IsNullOrEmpty(filePath) ? null : System.IO.Path.GetExtension(filePath);
        if (string.IsNullOrEmpty(ext))
            return Inventor.DocumentTypeEnum.kUnknownDocumentType;

        return string.Equals(ext, ".ipt", StringComparison.OrdinalIgnoreCase) ? Inventor.DocumentTypeEnum.kPartDocumentObject :
               string.Equals(ext, ".iam", StringComparison.OrdinalIgnoreCase) ? Inventor.DocumentTypeEnum.kAssemblyDocumentObject :
               string.Equals(ext, ".idw", StringComparison.OrdinalIgnoreCase) || string.Equals(ext, ".dwg", StringComparison.OrdinalIgnoreCase) ? Inventor.DocumentTypeEnum.kDrawingDocumentObject :
               string.Equals(ext, ".ipn", StringComparison.OrdinalIgnoreCase) ? Inventor.DocumentTypeEnum.kPresentationDocumentObject :
               string.Equals(ext, ".ide", StringComparison.OrdinalIgnoreCase) ? Inventor.DocumentTypeEnum.kDesignElementDocumentObject : Inventor.DocumentTypeEnum.kUnknownDocumentType;
    }

    /// <summary>
    /// Returns the first open document whose full path or display name equals the argument,
    /// ignoring case. A display name can match a document that merely shares the name, so passing a
    /// full path is more precise. Returns null for empty input or no match.
    /// </summary>
    public static Inventor.Document Find(this string filePathOrName)
    {
        if (string.IsNullOrEmpty(filePathOrName))
            return null;

        // Each document is tested on its path and then on its name before the loop moves on, so an
        // earlier document matched by name wins over a later one matched by path.
        foreach (Inventor.Document doc in InventorContext.InventorApplication.Documents)
        {
            if (string.Equals(doc.FullFileName, filePathOrName, StringComparison.OrdinalIgnoreCase))
                return doc;

            if (string.Equals(doc.DisplayName, filePathOrName, StringComparison.OrdinalIgnoreCase))
                return doc;
        }
        return null;
    }

    /// <summary>
    /// Prefers the document being edited in place, such as a part edited inside an assembly, over
    /// the top-level active document.
    /// </summary>
    public static Inventor.Document Active() => InventorContext.InventorApplication.ActiveEditDocument ?? InventorContext.InventorApplication.ActiveDocument;

    /// <summary>
    /// Reuses an already open document before opening from disk, so a file is not opened twice.
    /// Returns null on empty input or on any failure, and logs the failure.
    /// </summary>
    public static Inventor.Document Open(this string filePath, string modelStateOrMemberName = "", bool openVisibleAndActivated = true)
    {
        if (string.IsNullOrEmpty(filePath))
            return null;

        try
        {
            var doc = Find(filePath) ?? OpenFile(InventorContext.InventorApplication, filePath, openVisibleAndActivated);
            if (doc != null)
            {
                // Activation is needed for a document that was already open, because OpenFile
                // shows only documents it newly opens.
                if (openVisibleAndActivated)
                {
                    ActivateDocument(doc, out _);
                }
                // The member is applied after activation, so it applies to the document the user
                // is now looking at.
                if (!string.IsNullOrEmpty(modelStateOrMemberName) && !ActivateMember(doc, modelStateOrMemberName))
                {
                    return null;
                }
            }
            return doc;
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentUtil").LogError(ex, "Exception while opening document: {FilePath}", filePath);
            return null;
        }
    }

    /// <summary>
    /// The document lookup (<see cref="DocumentScope"/>) under the name 003's tools call: the active document for an
    /// empty name, else the open document of that path or name (opened when <paramref name="createIfNotOpened"/>), its
    /// model state or member activated when one is named; null when there is none.
    /// </summary>
    public static Inventor.Document FileName2Doc(string fileName, string modelStateName, bool createIfNotOpened) =>
        new DocumentScope { FilePathOrName = fileName ?? "", ModelStateOrMemberName = modelStateName ?? "", OpenIfClosed = createIfNotOpened }.Resolve(out _, out _);

    /// <summary>
    /// Compares by reference against each visible document. A document that is open but not
    /// visible, such as one loaded only as a reference, returns false.
    /// </summary>
    public static bool IsVisible(this Inventor.Document doc)
    {
        foreach (object visible in InventorContext.InventorApplication.Documents.VisibleDocuments)
        {
            if (visible == doc)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether two documents refer to the same underlying Inventor
    /// document. Compares by reference first, then by full file path
    /// (case-insensitive). Falls back to <see cref="Inventor.Document.DisplayName"/>
    /// only when neither document has a FullFileName.
    /// </summary>
    public static bool DocumentsMatch(Inventor.Document a, Inventor.Document b)
    {
        if (a is null || b is null)
            return false;
        if (ReferenceEquals(a, b))
            return true;

        // Unsaved documents have an empty FullFileName, so the path test runs only when both paths
        // are set.
        string aPath = a.FullFileName;
        string bPath = b.FullFileName;
        if (!string.IsNullOrEmpty(aPath) && !string.IsNullOrEmpty(bPath))
            return string.Equals(aPath, bPath, StringComparison.OrdinalIgnoreCase);

        // If only one document has a path, they never match, even when the display names are
        // equal.
        return string.IsNullOrEmpty(aPath) && string.IsNullOrEmpty(bPath)
               && string.Equals(a.DisplayName, b.DisplayName, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Resolves the <see cref="Inventor.View"/> corresponding to an opened
    /// document by searching the application's <c>Views</c> collection.
    /// Returns <c>null</c> when no view corresponds to the document.
    /// </summary>
    public static Inventor.View FindViewForDocument(Inventor.Application invApp, Inventor.Document doc)
    {
        if (invApp is null || doc is null)
            return null;

        foreach (Inventor.View view in invApp.Views)
        {
            if (view.Document is not null && DocumentsMatch(view.Document, doc))
                return view;
        }
        return null;
    }

    /// <summary>
    /// Brings <paramref name="doc"/> to the active document. Activates the
    /// document of a matching view from the <c>Views</c> collection (see
    /// <see cref="FindViewForDocument"/>), and falls back to
    /// <see cref="OpenFile"/> when no view is found.
    /// </summary>
    /// <param name="doc">The document to activate.</param>
    /// <param name="newlyOpened"><see langword="true"/> when the document was missing and has been (re-)opened by this call.</param>
    public static void ActivateDocument(Inventor.Document doc, out bool newlyOpened)
    {
        // Set before any early return so callers always read a defined value.
        newlyOpened = false;

        Inventor.Application invApp = InventorContext.InventorApplication;
        // An active document that already matches needs no activation and is not reopened.
        if (invApp is null || doc is null || DocumentsMatch(doc, invApp.ActiveDocument))
            return;

        Inventor.View view = FindViewForDocument(invApp, doc);
        if (view is not null)
        {
            view.Document.Activate();
            return;
        }

        // Document not found in any view - fall back to opening it from disk.
        OpenFile(invApp, doc.FullFileName);
        // This reports true even if the open added no new document, as when the file was already
        // loaded but not shown in any view.
        newlyOpened = true;
    }

    /// <summary>
    /// Opens a file with unresolved references skipped, so the open does not stop to prompt. For
    /// parts and assemblies set to "last active", it also asks for the model state and design view
    /// last active in the file.
    /// </summary>
    private static Inventor._Document OpenFile(Inventor.Application invApp, string filePath, bool openVisible = true)
    {
        var docType = GetDocumentTypeFromFilePath(filePath);
        Inventor.FileOpenOptions opts = invApp.FileOptions.FileOpenOptions;

        // The model-state and design-view options apply only to parts and assemblies; any other
        // document type opens without them.
        bool hasModelState = opts != null &&
                             ((docType == Inventor.DocumentTypeEnum.kPartDocumentObject && opts.DefaultModelStateInPart == Inventor.DefaultModelStateEnum.kLastActiveModelState) ||
                              (docType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject && opts.DefaultModelStateInAssembly == Inventor.DefaultModelStateEnum.kLastActiveModelState));

        bool hasDesignView = opts != null &&
                             ((docType == Inventor.DocumentTypeEnum.kPartDocumentObject && opts.DefaultDesignViewInPart == Inventor.DefaultDesignViewEnum.kLastActiveDesignView) ||
                              (docType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject && opts.DefaultDesignViewInAssembly == Inventor.DefaultDesignViewEnum.kLastActiveDesignView));

        // Option names are strings that Inventor's OpenWithOptions reads, so spelling and case
        // must match exactly.
        Inventor.NameValueMap openOptions = invApp.TransientObjects.CreateNameValueMap();
        openOptions.Add("SkipAllUnresolvedFiles", true);

        if (hasModelState)
        {
            string lastActiveModelState = invApp.FileManager.GetLastActiveModelState(filePath);
            openOptions.Add("ModelState", lastActiveModelState);
        }

        if (hasDesignView)
        {
            string lastActiveDesignViewRep = invApp.FileManager.GetLastActiveDesignViewRepresentation(filePath);
            openOptions.Add("DesignViewRepresentation", lastActiveDesignViewRep);
        }

        return invApp.Documents.OpenWithOptions(filePath, openOptions, openVisible);
    }

    /// <summary>
    /// Activates (brings into the active state) a specific Model State or iMember of a Part or Assembly document.
    /// Returns false when that fails.
    /// </summary>
    public static bool ActivateMember(Inventor.Document doc, string modelStateOrMemberName)
    {
        // Any failure, including an unknown Model State name, is logged as a warning and reported
        // by returning false; the document opened before this call stays open.
        try
        {
            if (doc.DocumentType == Inventor.DocumentTypeEnum.kPartDocumentObject)
            {
                Inventor.PartComponentDefinition partDef = (doc as Inventor.PartDocument)?.ComponentDefinition;
                if (partDef != null)
                {
                    // 1. For iPart Factories (Table-driven Members)
                    if (partDef.IsiPartFactory)
                    {
                        foreach (Inventor.iPartTableRow row in partDef.iPartFactory.TableRows)
                        {
                            if (string.Equals(row.MemberName, modelStateOrMemberName, StringComparison.OrdinalIgnoreCase))
                            {
                                partDef.iPartFactory.DefaultRow = row;
                                break;
                            }
                        }
                    }
                    // 2. For Model State Factories
                    if (partDef.IsModelStateFactory)
                    {
                        // The indexer may throw on an unknown name instead of returning null; that
                        // case lands in the catch below.
                        Inventor.ModelState modelState = partDef.ModelStates[modelStateOrMemberName];
                        if (modelState != null)
                        {
                            modelState.Activate();
                        }
                    }
                }
            }
            else if (doc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
            {
                Inventor.AssemblyComponentDefinition asmDef = (doc as Inventor.AssemblyDocument)?.ComponentDefinition;
                if (asmDef != null)
                {
                    // 1. For iAssembly Factories (Table-driven Members)
                    if (asmDef.IsiAssemblyFactory)
                    {
                        foreach (Inventor.iAssemblyTableRow row in asmDef.iAssemblyFactory.TableRows)
                        {
                            if (string.Equals(row.MemberName, modelStateOrMemberName, StringComparison.OrdinalIgnoreCase))
                            {
                                asmDef.iAssemblyFactory.DefaultRow = row;
                                break;
                            }
                        }
                    }
                    // 2. For Model State Factories
                    if (asmDef.IsModelStateFactory)
                    {
                        Inventor.ModelState modelState = asmDef.ModelStates[modelStateOrMemberName];
                        if (modelState != null)
                        {
                            modelState.Activate();
                        }
                    }
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentUtil").LogWarning(ex, "Failed to activate Model State or iMember '{ModelStateOrMember}' for document: {FilePath}", modelStateOrMemberName, doc.FullFileName);
            return false;
        }
    }
}
