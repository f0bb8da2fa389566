/*
 * Exposes Inventor document operations as MCP server tools: closing, inspecting, listing and
 * searching documents, updating, exporting to PDF or image files, reading and editing settings,
 * and saving. Once a tool's up-front argument checks pass, it hands a lambda to
 * InventorContext.Invoke or InventorContext.InvokeTransaction and builds a Result, ResultWithPages
 * or batch object from what that lambda returns. Exceptions are caught inside the lambda, or per
 * item for the exports, and reported as Success=false with the exception message. Most tools first
 * pass their optional DocumentScope to DocumentScope.Resolve, which yields the target document or
 * null, an error message, and a flag telling whether the document was opened for the call. The two
 * listing tools build their full result list once, store it in a static cache keyed by the query,
 * and cut pages from it with PaginationUtil, so a later page of the same query reuses the stored
 * list.
 */
using Inventor;
using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text.Json.Serialization;

#pragma warning disable CA1506, CS8600, CS8601

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Provides document-related tools for Inventor operations
/// </summary>
[McpServerToolType]
internal sealed class DocumentTools
{
    /// <summary>
    /// Closes one or more open Inventor documents.
    /// Use filePaths for specific files; leave filePaths empty (or omit it) to close the active document.
    /// Use closeAll=true to close every open document.
    /// </summary>
    [McpServerTool(Name = "close_documents",
        Destructive = true, Idempotent = false, OpenWorld = false)]
    [Description(@"Close one or more open Inventor documents.

WHEN TO USE
• closeAll=true — Close every open document (filePaths is ignored).
• closeAll=false — Close specific files listed in filePaths.
• closeAll=false and filePaths empty or omitted — Close the active document.

PATHS
• Use full file paths. Matching is case-insensitive.")]
    public static Result<bool> CloseDocuments(
        [Description("Full file paths of open documents to close. Ignored when closeAll is true. When closeAll is false and this list is empty or omitted, closes the active document.")]
        List<string>? filePaths = null,
        [Description("When true, closes all open documents and ignores filePaths.")]
        bool closeAll = false)
    {
        // The whole tool body runs inside InventorContext.Invoke, and the Result built by the
        // lambda is returned unchanged. Exceptions that the per-file loop does not catch are
        // turned into Success=false by the catch at the end of the lambda.
        return InventorContext.Invoke(InvApp =>
        {
            try
            {
                // There are three modes, tried in this order. closeAll wins over any filePaths;
                // otherwise a null or empty list means the active document; only then is each
                // listed path closed. Example: closeAll=true with filePaths=['C:\a.ipt'] never
                // looks at the list.
                if (closeAll)
                {
                    // The count is read before CloseAll runs, so the zero check and the message
                    // both use the number of documents open at the start. Example: 4 open gives
                    // 'Closed all open documents (4).'
                    int openCount = InvApp.Documents.Count;
                    // With nothing open the call still succeeds with Data=true, so closing an
                    // empty session is reported as done rather than as an error.
                    if (openCount == 0)
                    {
                        return new Result<bool>
                        {
                            Success = true,
                            Message = "No open documents to close.",
                            Data = true
                        };
                    }

                    // All documents are closed in a single call, and this branch reports success
                    // whenever CloseAll returns without throwing.
                    InvApp.Documents.CloseAll(false);
                    return new Result<bool>
                    {
                        Success = true,
                        Message = "Closed all open documents (" + openCount + ").",
                        Data = true
                    };
                }

                if (filePaths == null || filePaths.Count == 0)
                {
                    var activeDocument = DocumentUtil.Active();
                    // Having no active document is a failure here, unlike the closeAll branch,
                    // where an empty session counts as success.
                    if (activeDocument == null)
                    {
                        return new Result<bool>
                        {
                            Success = false,
                            Message = "No active document to close.",
                            Data = false
                        };
                    }

                    // SkipSave is false, so the close does not skip the save step for a document
                    // with unsaved changes.
                    activeDocument.Close(SkipSave: false);
                    return new Result<bool>
                    {
                        Success = true,
                        Message = "Success",
                        Data = true
                    };
                }

                // Collects one 'path: reason' entry for each path that could not be closed. The
                // loop keeps going after a failure, so one bad path does not stop the remaining
                // ones.
                var failures = new List<string>();
                foreach (var filePath in filePaths)
                {
                    try
                    {
                        // A path listed twice is looked up again after its first close, so its
                        // second entry goes through the same null check as any path that is not
                        // open.
                        var document = DocumentUtil.Find(filePath);
                        if (document == null)
                        {
                            // A path that is not open is recorded rather than thrown, so it counts
                            // toward the partial-failure totals below.
                            failures.Add($"{filePath}: document not found or not open");
                            continue;
                        }

                        document.Close(SkipSave: false);
                    }
                    catch (Exception ex)
                    {
                        // An exception for one document is recorded and logged, then the loop
                        // moves on to the next path; the exception never reaches the outer catch.
                        failures.Add($"{filePath}: {ex.Message}");
                        LoggerService.Get(nameof(DocumentTools)).LogError(ex, "Exception while closing document: " + filePath);
                    }
                }

                if (failures.Count > 0)
                {
                    // hasAnyFailure is true only when every listed path failed. Example: 3 paths
                    // with 1 failure gives false, so Success and Data stay true and the message
                    // reads 'Closed 2 of 3 document(s). Errors: ...'. With 3 failures out of 3 it
                    // is true, and Success becomes false.
                    var hasAnyFailure = failures.Count == filePaths.Count;
                    var detail = hasAnyFailure
                        ? "Failed to close any documents. Errors: "
                        : $"Closed {filePaths.Count - failures.Count} of {filePaths.Count} document(s). Errors: ";
                    return new Result<bool>
                    {
                        Success = !hasAnyFailure,
                        Message = detail + string.Join("; ", failures),
                        Data = !hasAnyFailure
                    };
                }

                // With no failures, a single path yields the plain 'Success' message, while two or
                // more yield a count, e.g. 'Closed 2 document(s).'
                return new Result<bool>
                {
                    Success = true,
                    Message = filePaths.Count == 1
                        ? "Success"
                        : $"Closed {filePaths.Count} document(s).",
                    Data = true
                };
            }
            catch (Exception e)
            {
                // Catches failures outside the per-file loop, such as from CloseAll, the closeAll
                // count, or closing the active document, and returns them with Data=false.
                var msg = "Exception while closing documents: " + e.Message;
                // LoggerService.Get is called by class name at each point of use; no logger is
                // held in a field.
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return new Result<bool>
                {
                    Success = false,
                    Message = msg,
                    Data = false
                };
            }
        });
    }


    /// <summary>
    /// Get information about the active Inventor document
    /// </summary>
    /// <returns>Result containing DocumentInfo if successful, null if failed</returns>
    [McpServerTool(Name = "get_document_info", ReadOnly = true)]
    [Description(@"Get information about the active Inventor document, or one specified by document.")]
    public static Result<DocumentInfo> GetDocumentInfo(
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null)
    {
        // Returns Success=true whether or not the document could be resolved; only an exception
        // inside the lambda produces Success=false.
        return InventorContext.Invoke(InvApp =>
        {
            try
            {
                var nullDocumentInfo = new DocumentInfo(ObjectTypeEnum.kDocumentObject, "");

                // Use DocumentScope.Resolve to get the target document
                var resolvedDocument = DocumentScope.Resolve(document, out var errorMessage, out var wasOpened);
                DocumentInfo documentInfo;

                // When Resolve returns null, its error message is not used. The DocumentInfo is
                // then built from the requested path or name text alone, or from an empty string
                // when no scope was given, so the caller still receives an info object.
                if (resolvedDocument != null)
                {
                    // Document is available - create full DocumentInfo
                    documentInfo = ObjectInfoUtil.CreateDocumentInfo(InvApp, resolvedDocument);
                }
                else
                {
                    // Document not available - create DocumentInfo from the provided path/name
                    documentInfo = ObjectInfoUtil.CreateDocumentInfoFromFile(document?.FilePathOrName ?? "");
                }

                return new Result<DocumentInfo>
                {
                    Success = true,
                    Message = "Success",
                    Data = documentInfo
                };
            }
            catch (Exception e)
            {
                // Any exception, whether from Resolve or from building the info, ends here with
                // Data=null.
                var msg = "Exception while getting document info: " + e.Message;
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return new Result<DocumentInfo>
                {
                    Success = false,
                    Message = msg,
                    Data = null
                };
            }
        });
    }


    /// <summary>
    /// Get all currently open Inventor documents.
    /// </summary>
    /// <returns>Result containing GetOpenDocumentsData with list of DocumentInfo objects for all open documents</returns>
    [McpServerTool(Name = "get_all_open_documents", ReadOnly = true)]
    [Description(@"Retrieves a paginated list of all currently open Inventor documents with comprehensive information about each document. Designed to efficiently query open documents with optional filtering.

CAPABILITIES
• Lists all currently open Inventor documents (parts, assemblies, drawings, presentations)
• Filters documents by visibility (visible in UI vs. silently opened in background)
• Returns comprehensive document information including file path, display name, document type, active Model State, IsUpToDate status, IsDirty status, units, and more
• Handles document access errors gracefully, continuing to process remaining documents if individual documents fail

PAGINATION (IMPORTANT FOR LLMS):
• pageNumber is 1-based. pageSize is fixed at 50 (clamped automatically).
• Every response includes pagination metadata: totalPages, hasNextPage, nextPageNumber, remainingCount.
• The totalCount in the response message and pagination metadata is ALWAYS complete on EVERY page — it reflects the full result set for the current query (scoped by visibility filter). If the user only needs a document count, do NOT paginate further — the first page already has the complete answer.
• Only paginate when per-document detail data (individual document names, paths, types, states) is actually needed for the task.
• If hasNextPage is true AND per-document details are needed, call get_all_open_documents with the returned nextPageNumber until hasNextPage becomes false.

CACHING:
• Results are cached for ~3 minutes to speed up pagination across multiple page requests.
• Cache key is based on: visibility filter.
• Cache auto-invalidates when documents are modified or closed.

LIMITATIONS
• Does NOT open documents - use open_file tool for that purpose
• Only returns documents that are currently open in Inventor - closed documents are not included
• Does NOT support filtering by document type, file path, or other attributes - only visibility filtering

RECOMMENDED USAGE
• Use visibleOnly=true (default) to get only documents visible in the Inventor UI - this is typically what users want to see
• Use visibleOnly=false to include all open documents, including those opened silently in the background for batch operations
• Combine with get_document_info for detailed information about specific documents

RETURN VALUE
Returns a ResultWithPages object containing pagination metadata and a GetOpenDocumentsData with the list of DocumentInfo objects.")]
    public static ResultWithPages<GetOpenDocumentsData> GetAllOpenDocuments(
        [Description("If true (default), returns only documents that are visible in the Inventor UI. If false, returns all open documents including those opened silently in the background. Use false to see all documents opened for batch operations or background processing.")]
        bool visibleOnly = true,
        [Description("Optional page number (1-based) for returned documents. Defaults to 1. Page size is fixed at 50.")]
        int pageNumber = 1)
    {
        // The list for a query is built once and cached. Every page request, including the first,
        // is cut from that full list, so TotalCount is the same on every page.
        return InventorContext.Invoke(InvApp =>
        {
            try
            {
                // The key carries only visibleOnly. Calls with true and with false therefore keep
                // separate cached lists, and any pageNumber reuses the list stored for its flag.
                var cacheKey = GetOpenDocumentsCache.BuildKey(visibleOnly);
                var fromCache = false;

                // On a miss, every document in InvApp.Documents is examined. On a hit, the stored
                // list is used as is and nothing is read from Inventor.
                if (!GetOpenDocumentsCache.TryGet(cacheKey, out var allDocumentsList))
                {
                    // Build full filtered list and cache it.
                    allDocumentsList = new List<DocumentInfo>();
                    // Hidden documents are skipped only when visibleOnly is true; with false,
                    // every open document goes through CreateDocumentInfo.
                    foreach (Document doc in InvApp.Documents)
                    {
                        // Filter by visibility (always use IsVisible for consistent filtering)
                        if (visibleOnly && !DocumentUtil.IsVisible(doc))
                            continue;

                        // Use shared utility method to create DocumentInfo
                        var documentInfo = ObjectInfoUtil.CreateDocumentInfo(InvApp, doc);
                        // A document for which CreateDocumentInfo returns null is left out, so
                        // TotalCount can be lower than the number of open documents.
                        if (documentInfo != null)
                            allDocumentsList.Add(documentInfo);
                    }

                    // The list is stored before paging, so the next page request with the same
                    // flag finds it.
                    GetOpenDocumentsCache.Set(cacheKey, allDocumentsList);
                }
                else
                {
                    fromCache = true;
                }

                // Paginate takes the complete list and the 1-based page number. It returns the
                // page's items plus the metadata (TotalCount, TotalPages, HasNextPage,
                // NextPageNumber, RemainingCount) used in the message below.
                var page = PaginationUtil.Paginate(allDocumentsList, new PaginationRequest(pageNumber));
                // The next-step text tells the client that the total is already complete and gives
                // the exact page number to request next, so the client only pages on when it needs
                // per-document details.
                var nextStep = page.Pagination.HasNextPage
                    ? $"More document details available on next pages (totalCount above is already COMPLETE for this query). " +
                      $"Call get_all_open_documents with pageNumber={page.Pagination.NextPageNumber} ONLY if per-document details are needed. " +
                      $"Remaining: {page.Pagination.RemainingCount}."
                    : "No additional pages.";
                var cacheStatus = fromCache ? " (from cache)" : "";
                var visibilityInfo = visibleOnly ? " (visible only)" : "";
                // Math.Max keeps the page display at no less than '1/1' when the metadata reports
                // zero pages for an empty list. Example: 'Found 3 open document(s) (visible only)
                // (from cache). Page 1/1 returned 3 document(s). No additional pages.'
                var msg = $"Found {page.Pagination.TotalCount} open document(s){visibilityInfo}{cacheStatus}. " +
                          $"Page {page.Pagination.PageNumber}/{Math.Max(1, page.Pagination.TotalPages)} returned {page.Items.Count} document(s). {nextStep}";

                // Logs the same totals through structured placeholders, so the cache status and
                // page position can be filtered in logs.
                LoggerService.Get(nameof(DocumentTools))
                    .LogInformation("get_all_open_documents: {TotalCount} total{CacheStatus} - Page {PageNumber}/{TotalPages}",
                    page.Pagination.TotalCount, cacheStatus, page.Pagination.PageNumber, Math.Max(1, page.Pagination.TotalPages));

                // Data carries only this page's items, while Pagination carries the totals for the
                // whole cached list.
                return new ResultWithPages<GetOpenDocumentsData>
                {
                    Success = true,
                    Message = msg,
                    Data = new GetOpenDocumentsData { Documents = page.Items },
                    Pagination = page.Pagination
                };
            }
            catch (Exception e)
            {
                // Exceptions from enumeration, caching or paging end here with Data=null and no
                // Pagination set.
                var msg = "Exception while getting all open documents: " + e.Message;
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return new ResultWithPages<GetOpenDocumentsData>
                {
                    Success = false,
                    Message = msg,
                    Data = null
                };
            }
        });
    }


    /// <summary>
    /// Get all currently selected objects in the active document's selection set
    /// </summary>
    /// <returns>Result containing list of ObjectInfo for selected objects, or error message if failed</returns>
    [McpServerTool(Name = "get_document_selections", ReadOnly = true)]
    [Description("Retrieves all currently selected objects in the active Inventor document's selection set")]
    public static Result<List<ObjectInfo>> GetDocumentSelections()
    {
        // Reads the active document's selection set as it stands. No document scope is accepted,
        // so only the active document is ever inspected.
        return InventorContext.Invoke(InvApp =>
        {
            try
            {
                var selectedObjectsList = new List<ObjectInfo>();

                // With no active document, or a null application, the call succeeds with an empty
                // list rather than failing.
                if (InvApp?.ActiveDocument != null)
                {
                    foreach (var selectedObject in InvApp.ActiveDocument.SelectSet)
                    {
                        // Objects that GetObjectInfo cannot describe come back null and are
                        // dropped, so the list can be shorter than the selection set.
                        var objectInfo = ObjectInfoUtil.GetObjectInfo(selectedObject);
                        if (objectInfo != null)
                            selectedObjectsList.Add(objectInfo);
                    }
                }

                return new Result<List<ObjectInfo>>
                {
                    Success = true,
                    Message = "Success",
                    Data = selectedObjectsList
                };
            }
            catch (Exception e)
            {
                var msg = "Exception while getting document selections: " + e.Message;
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return new Result<List<ObjectInfo>>
                {
                    Success = false,
                    Message = msg,
                    Data = null
                };
            }
        });
    }


    /// <summary>
    /// Finds objects in a document by object type and name.
    /// Returns a list of ObjectInfo objects with detailed information about each found object.
    /// Optionally performs an action on the found objects (select, rename, suppress/unsuppress, hide/show), based on objectAction parameter.
    /// </summary>
    /// <returns>Result containing a list of ObjectInfo for found objects</returns>
    [McpServerTool(Name = "find_document_objects",
        Destructive = false, Idempotent = true, OpenWorld = false)]
    [Description(@"Finds objects in a document by object type and name. Returns ObjectInfo objects with detailed information about each found object. Optionally performs actions on the found objects (select, rename, suppress/unsuppress, hide/show) based on the objectAction parameter.

PAGINATION (IMPORTANT FOR LLMS):
• pageNumber is 1-based. pageSize is fixed at 50 (clamped automatically).
• Every response includes pagination metadata: totalPages, hasNextPage, nextPageNumber, remainingCount.
• The totalCount in the response message and pagination metadata is ALWAYS complete on EVERY page — it reflects the full result set for the current query (scoped by document, objectType, and objectNames filters). If the user only needs an object count, do NOT paginate further — the first page already has the complete answer.
• Only paginate when per-object detail data (individual object names, types, properties) is actually needed for the task.
• If hasNextPage is true AND per-object details are needed, call find_document_objects with the returned nextPageNumber until hasNextPage becomes false.

CACHING:
• Results are cached for ~3 minutes to speed up pagination across multiple page requests.
• Cache key is based on: document path, model state (if provided), objectType, objectNames patterns, and action type/value.
• When an action is requested (ActionType != None), the action is applied to ALL matched objects on the first page request (cache miss), then subsequent page requests use cached results.")]
    public static ResultWithPages<DocumentObjectSearchData> FindDocumentObjects(
        [Description(@"The type of objects to find. Must be one of: 
            - BrowserNode (generic browser node search), 
            - AnyOccurrence (component occurrences of any document type in assemblies - matches both part and assembly occurrences),
            - AssemblyOccurrence (component occurrences in assemblies that reference assembly documents),
            - AssemblyJoint (assembly joints in assemblies),
            - PartOccurrence (component occurrences in assemblies that reference part documents),
            - ReferencedComponent (referenced components in parts), 
            - Feature (part features or features in assembly), 
            - WorkPlane, WorkAxis, WorkPoint, UserCoordinateSystem (work features), 
            - AssemblyConstraint (assembly constraints), 
            - ClientBrowserNodeDefinition (client browser node definition objects - custom browser node definitions),
            - SurfaceBody (part surface body that could be surface or solid), 
            - Face (part faces - uses internal name (GUID) for matching since faces are unnamed),
            - PlanarSketch, Sketch3D,
            - SheetFormat (sheet format definitions in drawing documents - defines standard sheet sizes and layouts),
            - BorderDefinition (border definition objects in drawing documents - template borders that can be applied to sheets),
            - TitleBlockDefinition (title block definition objects in drawing documents - template title blocks that can be applied to sheets),
            - Border (border objects on sheets - actual border instances applied to sheets),
            - TitleBlock (title block objects on sheets - actual title block instances applied to sheets),
            - DrawingView (drawing views on the active sheet), 
            - DrawingSheet (drawing sheets in drawing documents),
            - DrawingSketch (drawing sketch objects on sheets - 2D sketches created directly on the active sheet),
            - DrawingSymbol (drawing symbol annotations on the active sheet, including Feature Control Frame symbol, Welding Symbol, Transition Symbol, Surface Texture Symbol and Edge Symbol),
            - DrawingBalloon (balloon annotations on the active sheet),
            - DrawingNote (drawing feature note annotations on the active sheet, including Punch Note, Hole Thread Note, Bend Note, Chamfer Note, Leader Note and General Note),
            - DrawingRevisionTable (revision table annotations on the active sheet),
            - DrawingRevisionCloud (revision cloud annotations on the active sheet),
            - DrawingDimension (dimension annotations on the active sheet),
            - PartsList (parts list annotations on the active sheet),
            - HoleTable (hole table annotations on the active sheet)
            ")]
        DocumentObjectType objectType,
        [Description(@"List of object name patterns to find. Each pattern can be either a literal name or a regular expression. Patterns are matched case-insensitively. Objects matching any pattern in the list will be found.
            
            Examples:
            - Literal names: ['Part1', 'Sketch1'] - matches exact names
            - Regex patterns: ['^Part.*', 'Sketch[0-9]+'] - matches names starting with 'Part' or names like 'Sketch1', 'Sketch2', etc.
            - Mixed: ['Part1', '^Sketch.*'] - can mix literal names and regex patterns
            - Occurrence paths: ['top/sub:1/solid1'] - finds object 'solid1' under occurrence 'top/sub:1'. The format is 'occurrencePath/objectName' where occurrencePath uses '/' separators (e.g., 'top/sub:1' or 'top/sub/name')
            - Face internal names (GUIDs): ['{12345678-1234-1234-1234-123456789ABC}', '^\\{.*\\}'] - for Face objects, patterns match against the internal name which is a GUID (e.g., '{12345678-1234-1234-1234-123456789ABC}')
            - Face with occurrence paths: ['sub:1/{12345678-1234-1234-1234-123456789ABC}'] - finds a face with a specific GUID in a sub-component
            
            When an occurrence path is detected (name contains '/'), the last segment is treated as the object name, and the preceding segments form the occurrence path. Objects are searched within the specified occurrence's component definition.
            
            Note: Face objects in Inventor are unnamed, so matching is performed against their internal name property (which is a GUID) instead of a regular name. To find faces in sub-components within an assembly, use occurrence paths.
            
            Regular expression syntax follows .NET regex standards. Special characters like . * + ? ^ $ [ ] ( ) { } | \ need to be escaped if you want to match them literally.
            
            Default value is ['.*'] which matches all objects of the specified type. To find specific objects, provide a list with one or more name patterns.")]
        List<string>? objectNames = null,
        [Description(@"Defines the action to perform on the detected objects. This is an ObjectAction object containing:
            - ActionType: The type of action (None, Select, Rename, Suppress, Visibility, ApplyAppearance). It is 'None' as default for just returning the detected objects.
            - Value: The value for the action:
              * None: the value will be ignored with no action performed
              * Select: string ('select' = add to selection, 'replace' = clear then select, 'unselect' = remove from selection) - defaults to 'select'
              * Rename: string (the new name) - required
              * Suppress: string ('true' = suppress, 'false' = unsuppress) - defaults to 'true'
              * Visibility: string ('true' = show, 'false' = hide) - defaults to 'true'
              * ApplyAppearance: string (the appearance name) - required. Appearance is searched in document, active library, and other libraries. This action can apply on Component Occurrence (appearance override) in assemblies, or Part Features, Surface Bodies and Faces in parts.
            
            Examples:
            - { ActionType: 'None' } - No action
            - { ActionType: 'Select', Value: 'select' } - Add to current selection
            - { ActionType: 'Select', Value: 'replace' } - Clear selection, then select
            - { ActionType: 'Select', Value: 'unselect' } - Remove from selection
            - { ActionType: 'Rename', Value: 'NewName' } - Rename to 'NewName'
            - { ActionType: 'Suppress', Value: 'true' } - Suppress objects
            - { ActionType: 'Visibility', Value: 'false' } - Hide objects
            - { ActionType: 'ApplyAppearance', Value: 'Blue' } - Apply appearance 'Blue' to objects
            
            IMPORTANT: Not all object types support all actions. Always verify the action succeeded by checking the returned ObjectInfo. If ObjectInfo properties don't match the intended result, the object type likely doesn't support that action.")]
        ObjectAction? objectAction = null,
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null,
        [Description("Optional page number (1-based) for returned objects. Defaults to 1. Page size is fixed at 50.")]
        int pageNumber = 1)
    {
        // Default to None if null
        objectAction ??= new ObjectAction(ObjectActionType.None);

        // Actions that mutate state (rename/suppress/hide/appearance) are wrapped in an Inventor transaction
        // so a failed action rolls back cleanly; read-only queries and selection run without an explicit transaction.
        var mutatesState = objectAction.ActionType != ObjectActionType.None && objectAction.ActionType != ObjectActionType.Select;

        // executeLogic holds the whole search, so the same code can run inside a transaction or
        // without one, chosen at the end by mutatesState. It resolves the document, builds or
        // reuses the cached result list, and applies the requested action only while building that
        // list.
        Func<Application, ResultWithPages<DocumentObjectSearchData>> executeLogic = InvApp =>
        {
            try
            {
                // Use DocumentScope.Resolve to get the target document
                var activeDocument = DocumentScope.Resolve(document, out var errorMessage, out var wasOpened);
                // An unresolved document is logged as a warning and returned as a failure with
                // Resolve's error message; no cache lookup happens.
                if (activeDocument == null)
                {
                    LoggerService.Get(nameof(DocumentTools)).LogWarning(errorMessage!);
                    return new ResultWithPages<DocumentObjectSearchData>
                    {
                        Success = false,
                        Message = errorMessage!,
                        Data = null
                    };
                }

                // Handle null or empty objectNames by defaulting to ".*" pattern to match all objects of the specified type
                if (objectNames == null || objectNames.Count == 0)
                {
                    // Because objectNames is reassigned here, the same list feeds the cache key,
                    // so an omitted list and an explicit ['.*'] produce the same key input.
                    objectNames = new List<string> { ".*" };
                }

                // Use document identity + model state + search intent as cache key.
                var activeDocumentPath = string.IsNullOrEmpty(activeDocument.FullFileName)
                    ? activeDocument.DisplayName
                    : activeDocument.FullFileName;
                // A model state named in the scope wins. Otherwise the document's active model
                // state is used, or an empty string when none is reported. Keeping it in the key
                // separates results for different model states of one file.
                var resolvedModelState = !string.IsNullOrEmpty(document?.ModelStateOrMemberName)
                    ? document.ModelStateOrMemberName
                    : DocumentToolsUtil.GetActiveModelStateName(activeDocument) ?? string.Empty;
                // The key combines document identity, model state, object type, name patterns and
                // the action. The same search with a different action (say Select, then Rename) is
                // a separate entry and runs again, while page 2 of the same action hits the cache
                // and does not reapply it.
                var cacheKey = FindDocumentObjectsCache.BuildKey(activeDocumentPath, resolvedModelState, objectType, objectNames, objectAction);
                var fromCache = false;
                // Everything inside this branch, including every action side effect, runs only on
                // a cache miss; later pages of the same query read the stored list.
                if (!FindDocumentObjectsCache.TryGet(cacheKey, out var allFoundObjects))
                {
                    // Build the complete found objects list once per query, then paginate.
                    allFoundObjects = new List<ObjectInfo>();

                    // Clear current selection first if we are "replace"
                    if (objectAction.ActionType == ObjectActionType.Select && objectAction.Value == "replace")
                    {
                        // 'replace' clears the selection once for the whole query, before any
                        // group is processed, so objects selected below from all occurrence groups
                        // survive together.
                        activeDocument.SelectSet.Clear();
                    }

                    // Group object names by their occurrence path to handle multiple objects in the same occurrence correctly
                    // Key: occurrence path (empty string means no occurrence path), Value: list of object names
                    var objectNamesByOccurrence = new Dictionary<string, List<string>>();

                    // Splits each pattern into an occurrence path and an object-name part.
                    // Example: given that 'top/sub:1/solid1' and 'top/sub:1/Face1' both yield the
                    // path 'top/sub:1', they share one list, while 'Sketch1' lands under the empty
                    // path, so each occurrence is located only once.
                    foreach (var objectName in objectNames)
                    {
                        var (occurrencePath, objectNamePart) = ObjectFinderUtil.ExtractOccurrencePathFromName(objectName);

                        // Get-or-add by hand keeps the patterns in input order within each group.
                        if (!objectNamesByOccurrence.ContainsKey(occurrencePath))
                        {
                            objectNamesByOccurrence[occurrencePath] = new List<string>();
                        }
                        objectNamesByOccurrence[occurrencePath].Add(objectNamePart);
                    }

                    // Process each occurrence group separately to handle multiple objects in the same occurrence correctly
                    foreach (var (occurrencePath, objectNameParts) in objectNamesByOccurrence)
                    {
                        // Determine the document and occurrence context once per occurrence group
                        Document? searchDocument = activeDocument;
                        // occurrence stays null for the empty-path group. It also stays null when
                        // the active document is not an assembly; in that case a non-empty path is
                        // searched in the active document itself, using only the name part.
                        ComponentOccurrence? occurrence = null;

                        // Handle occurrence path if present (find occurrence once per group)
                        if (!string.IsNullOrEmpty(occurrencePath))
                        {
                            // Occurrence paths are followed only inside assemblies, and the lookup
                            // uses the full path text against the top-level Occurrences
                            // collection.
                            if (activeDocument is AssemblyDocument activeAssemblyDocument)
                            {
                                occurrence = ComponentUtil.FindOccurrenceByPath(activeAssemblyDocument.ComponentDefinition.Occurrences, occurrencePath);
                                // A missing occurrence, definition or document skips only this
                                // group. Other groups continue, so a bad path simply contributes
                                // no objects to the result.
                                if (occurrence == null)
                                {
                                    LoggerService.Get(nameof(DocumentTools)).LogWarning("Occurrence not found: {OccurrencePath}", occurrencePath);
                                    continue; // Skip this occurrence group
                                }

                                // Use occurrence's component definition for proxy-supporting types
                                var componentDefinition = occurrence.Definition;
                                if (componentDefinition == null)
                                {
                                    LoggerService.Get(nameof(DocumentTools)).LogWarning("Component definition not found for occurrence: {OccurrencePath}", occurrencePath);
                                    continue; // Skip this occurrence group
                                }

                                // Get the document from the component definition
                                searchDocument = componentDefinition.Document as Document;
                                if (searchDocument == null)
                                {
                                    LoggerService.Get(nameof(DocumentTools)).LogWarning("Document not found for component definition: {OccurrencePath}", occurrencePath);
                                    continue; // Skip this occurrence group
                                }
                            }
                        }

                        // Compile regex patterns for all object names in this occurrence group
                        var namePatterns = ObjectFinderUtil.CompileNamePatterns(objectNameParts);

                        // Find objects by type and names in the search document
                        var foundObjects = ObjectFinderUtil.FindObjects(searchDocument, objectType, namePatterns);

                        // Get the selection set for activities
                        var selectSet = activeDocument.SelectSet;

                        // Each group gets one collection that gathers the objects to select, so a
                        // group's selection happens in a single ExpandBrowserAndSelectItems call
                        // after its loop instead of one object at a time.
                        var selectObjectCollection = InvApp.TransientObjects.CreateObjectCollection();

                        // Each found object goes through at most one action branch below, chosen
                        // by ActionType, and is then described. An exception for one object is
                        // logged and that object is skipped without stopping the group.
                        foreach (var foundObject in foundObjects)
                        {
                            try
                            {
                                // Selection: CreateGeometryProxy, then Select / Unselect.
                                if (objectAction.ActionType == ObjectActionType.Select)
                                {
                                    // selectMode is the raw Value string. 'unselect' removes from
                                    // the selection, while 'select', 'replace', an empty or null
                                    // value, and any other text all add to it.
                                    var selectMode = objectAction.Value;
                                    var objectToSelect = foundObject;
                                    // An object found inside an occurrence is turned into a
                                    // geometry proxy, which places it in the assembly's context so
                                    // the assembly's selection set can take it. objectToSelect
                                    // starts as the object itself, so a failed proxy call falls
                                    // back to it.
                                    if (occurrence != null)
                                    {
                                        try
                                        {
                                            occurrence.CreateGeometryProxy(foundObject, out objectToSelect);
                                        }
                                        catch
                                        {
                                            // Component refuses CreateGeometryProxy — select underlying object.
                                        }
                                    }

                                    if (selectMode == "unselect")
                                    {
                                        try
                                        {
                                            selectSet.Remove(objectToSelect);
                                        }
                                        catch
                                        {
                                            // Occurrence/proxy not in selection — ignore.
                                        }
                                    }
                                    else
                                    {
                                        // Objects to add are only collected here; they are
                                        // selected together after the loop.
                                        selectObjectCollection.Add(objectToSelect);
                                    }
                                }

                                // Rename uses direct object API.
                                if (objectAction.ActionType == ObjectActionType.Rename)
                                {
                                    // Rename needs a non-empty Value. Without one, each found
                                    // object logs a warning and is still returned unchanged.
                                    var newName = objectAction.Value?.ToString();
                                    if (string.IsNullOrEmpty(newName))
                                    {
                                        LoggerService.Get(nameof(DocumentTools)).LogWarning("Rename action requires Value parameter to be provided with the new name");
                                    }
                                    else if (ObjectInfoUtil.PutObjectName(foundObject, newName))
                                    {
                                        LoggerService.Get(nameof(DocumentTools)).LogInformation("Renamed object to: {NewName}", newName);
                                    }
                                    else
                                    {
                                        // The current name is read after the failed attempt, so
                                        // the warning names the object as it now stands.
                                        var (_, currentName) = ObjectInfoUtil.GetObjectTypeAndName(foundObject);
                                        LoggerService.Get(nameof(DocumentTools)).LogWarning("Failed to rename object: {ObjectName}", currentName ?? "Unknown");
                                    }
                                }

                                // Suppress uses direct object API.
                                if (objectAction.ActionType == ObjectActionType.Suppress)
                                {
                                    // GetBoolValue is called with true, and only a result of
                                    // exactly true suppresses; any other result unsuppresses.
                                    var suppress = objectAction.GetBoolValue(true) is true;
                                    // A false return from PutObjectSuppression only leads to the
                                    // warning below. The object is still described and returned,
                                    // so the caller checks its returned state to see whether the
                                    // change took.
                                    if (ObjectInfoUtil.PutObjectSuppression(foundObject, suppress))
                                    {
                                        LoggerService.Get(nameof(DocumentTools)).LogInformation("{Action} object", suppress ? "Suppressed" : "Unsuppressed");
                                    }
                                    else
                                    {
                                        var (_, currentName) = ObjectInfoUtil.GetObjectTypeAndName(foundObject);
                                        LoggerService.Get(nameof(DocumentTools)).LogWarning("Failed to {Action} object: {ObjectName}", suppress ? "suppress" : "unsuppress", currentName ?? "Unknown");
                                    }
                                }

                                // Visibility uses direct object API.
                                if (objectAction.ActionType == ObjectActionType.Visibility)
                                {
                                    // Same rule as suppression: only a result of exactly true
                                    // shows the object, and anything else hides it. A false return
                                    // from PutObjectVisibility logs a warning, but the object is
                                    // still listed.
                                    var showObject = objectAction.GetBoolValue(true) is true;
                                    if (ObjectInfoUtil.PutObjectVisibility(foundObject, showObject))
                                    {
                                        LoggerService.Get(nameof(DocumentTools)).LogInformation("{Action} object", showObject ? "Showed" : "Hid");
                                    }
                                    else
                                    {
                                        var (_, currentName) = ObjectInfoUtil.GetObjectTypeAndName(foundObject);
                                        LoggerService.Get(nameof(DocumentTools)).LogWarning("Failed to {Action} object: {ObjectName}", showObject ? "show" : "hide", currentName ?? "Unknown");
                                    }
                                }

                                // ApplyAppearance uses direct object API.
                                if (objectAction.ActionType == ObjectActionType.ApplyAppearance)
                                {
                                    // The appearance name is trimmed, so '  Blue ' applies 'Blue',
                                    // and a value made only of spaces counts as missing.
                                    var appearanceName = objectAction.Value?.Trim();
                                    if (string.IsNullOrEmpty(appearanceName))
                                    {
                                        LoggerService.Get(nameof(DocumentTools)).LogWarning("ApplyAppearance action requires Value parameter to be provided with the appearance name");
                                    }
                                    else
                                    {
                                        // Chooses the document in which the appearance is looked
                                        // up and applied. An occurrence uses the active document;
                                        // a feature, body or face found inside an occurrence uses
                                        // that component's own document; anything found directly
                                        // uses the active document. Example: 'sub:1/{guid}' face
                                        // uses the component document.
                                        var documentForAppearance = foundObject is ComponentOccurrence
                                            ? activeDocument
                                            : occurrence != null
                                                ? searchDocument!
                                                : activeDocument;
                                        // The return value only decides which log line is written;
                                        // the object is listed either way.
                                        if (MaterialUtil.ApplyAppearanceToObject(InvApp, documentForAppearance, foundObject, appearanceName))
                                        {
                                            var (_, objectName) = ObjectInfoUtil.GetObjectTypeAndName(foundObject);
                                            LoggerService.Get(nameof(DocumentTools)).LogInformation("Applied appearance '{AppearanceName}' to object '{ObjectName}'", appearanceName, objectName ?? "Unknown");
                                        }
                                        else
                                        {
                                            var (_, objectName) = ObjectInfoUtil.GetObjectTypeAndName(foundObject);
                                            LoggerService.Get(nameof(DocumentTools)).LogWarning("Failed to apply appearance '{AppearanceName}' to object '{ObjectName}'", appearanceName, objectName ?? "Unknown");
                                        }
                                    }
                                }

                                // Create ObjectInfo AFTER the action so Selected reflects the new state
                                var objectInfo = ObjectInfoUtil.GetObjectInfo(foundObject);
                                // Objects that cannot be described are left out, so TotalCount
                                // counts described objects, not every match.
                                if (objectInfo != null)
                                {
                                    allFoundObjects.Add(objectInfo);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Log but continue processing other objects
                                var (_, currentName) = ObjectInfoUtil.GetObjectTypeAndName(foundObject);
                                // The object's name is reread for the log, so a rename that failed
                                // partway is logged under whatever name the object now has.
                                LoggerService.Get(nameof(DocumentTools)).LogWarning(ex, "Failed to process object: {ObjectName}", currentName ?? "Unknown");
                            }
                        }

                        // Apply select action to the collected objects
                        if (selectObjectCollection.Count > 0)
                        {
                            // Selection happens once per occurrence group, using everything
                            // collected for that group. With 'unselect', or with actions other
                            // than Select, the collection stays empty and this call is skipped.
                            DocumentToolsUtil.ExpandBrowserAndSelectItems(activeDocument, selectObjectCollection);
                        }
                    }

                    // The stored list holds the state right after the action, so cached pages
                    // report that state and not later edits made in Inventor.
                    FindDocumentObjectsCache.Set(cacheKey, allFoundObjects);
                }
                else
                {
                    fromCache = true;
                }

                // Paging and message building follow get_all_open_documents, and the count covers
                // described objects across all occurrence groups.
                var page = PaginationUtil.Paginate(allFoundObjects, new PaginationRequest(pageNumber));
                var nextStep = page.Pagination.HasNextPage
                    ? $"More object details available on next pages (totalCount above is already COMPLETE for this query). " +
                      $"Call find_document_objects with pageNumber={page.Pagination.NextPageNumber} ONLY if per-object details are needed. " +
                      $"Remaining: {page.Pagination.RemainingCount}."
                    : "No additional pages.";
                var cacheStatus = fromCache ? " (from cache)" : "";
                // The action note depends on where the list came from. On a miss it says the
                // action ran on all matched objects; on a hit it says the action ran on the
                // initial request and was not repeated.
                var actionSummary = objectAction.ActionType == ObjectActionType.None
                    ? ""
                    : fromCache
                        ? $" Action '{objectAction.ActionType}' was applied on the initial request; returning cached results."
                        : $" Action '{objectAction.ActionType}' applied to all {page.Pagination.TotalCount} matched object(s).";
                // Example, assuming pages of 50: 120 faces found on a miss with no action give
                // 'Found 120 Face object(s). Page 1/3 returned 50 object(s).' followed by the
                // next-step text naming pageNumber=2.
                var msg = $"Found {page.Pagination.TotalCount} {objectType} object(s){cacheStatus}.{actionSummary} " +
                          $"Page {page.Pagination.PageNumber}/{Math.Max(1, page.Pagination.TotalPages)} returned {page.Items.Count} object(s). {nextStep}";

                LoggerService.Get(nameof(DocumentTools))
                    .LogInformation("find_document_objects {ObjectType}: {TotalCount} total{CacheStatus} - Page {PageNumber}/{TotalPages}",
                    objectType, page.Pagination.TotalCount, cacheStatus, page.Pagination.PageNumber,
                    Math.Max(1, page.Pagination.TotalPages));

                return new ResultWithPages<DocumentObjectSearchData>
                {
                    Success = true,
                    Message = msg,
                    Data = new DocumentObjectSearchData { Objects = page.Items },
                    Pagination = page.Pagination
                };
            }
            catch (Exception e)
            {
                // Exceptions outside the per-object try, such as from Resolve, FindObjects or the
                // cache, end here. Inside a transaction, this Success=false result becomes a
                // Failed status.
                var msg = "Exception while finding document objects: " + e.Message;
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return new ResultWithPages<DocumentObjectSearchData>
                {
                    Success = false,
                    Message = msg,
                    Data = null
                };
            }
        };

        // Rename/suppress/visibility/appearance are wrapped in an Inventor transaction so a failed action
        // rolls back cleanly.
        if (mutatesState)
        {
            // Mutating actions run through InvokeTransaction, and the status comes from the
            // result: Successful when Success is true, Failed otherwise. A failed resolve or a
            // caught exception inside executeLogic therefore reports Failed. The transaction name
            // is derived from this method by GetToolTxnName.
            return InventorContext.InvokeTransaction(InvApp =>
            {
                var r = executeLogic(InvApp);
                return (r.Success ? ETxnStatus.Successful : ETxnStatus.Failed, r);
            }, InvMcpToolsUtil.GetToolTxnName(MethodBase.GetCurrentMethod()!));
        }

        // Query-only and Select runs skip the transaction and call the same logic directly.
        return InventorContext.Invoke(executeLogic);
    }


    /// <summary>
    /// Updates out-of-date entities in the document by forcing only the out-of-date entities to recompute.
    /// Entities become out-of-date when their referenced files or dependencies are modified.
    /// This includes components, geometry, and other document entities.
    /// Only entities that are out-of-date will be recomputed.
    /// Returns a Result with Success = true if update is successful, otherwise false.
    /// </summary>
    /// <returns>Result with Success (boolean) and Message (string)</returns>
    [McpServerTool(Name = "update_document",
        Destructive = false, Idempotent = true, OpenWorld = false)]
    [Description("Updates out-of-date entities in a document and forces a recompute of out-of-date entities. Entities become out-of-date when their referenced files or dependencies are modified. This includes components, geometry, and other document entities. Only entities that are out-of-date will be recomputed.")]
    public static Result<bool> UpdateDocument(
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null,
        [Description("If true, suppresses error messages and continues updating despite errors. If false (default), update stops on encountering errors.")]
        bool suppressErrors = false)
    {
        return InventorContext.Invoke(InvApp =>
        {
            try
            {
                // Use DocumentScope.Resolve to get the target document
                var targetDocument = DocumentScope.Resolve(document, out var errorMessage, out var wasOpened);
                // An unresolvable document returns Resolve's message without logging, unlike the
                // exception path below.
                if (targetDocument == null)
                {
                    return new Result<bool>
                    {
                        Success = false,
                        Message = errorMessage!,
                        Data = false
                    };
                }

                // suppressErrors is passed through unchanged. Any exception Update2 throws is
                // reported by the catch below as Success=false.
                targetDocument.Update2(suppressErrors);

                return new Result<bool>
                {
                    Success = true,
                    Message = "Success",
                    Data = true
                };
            }
            catch (Exception e)
            {
                var msg = "Exception while updating out-of-date components: " + e.Message;
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return new Result<bool>
                {
                    Success = false,
                    Message = msg,
                    Data = false
                };
            }
        });
    }


    /// <summary>
    /// Represents a single PDF export item request within a batch.
    /// Each item can specify its target Inventor document, output path, and PDF export options independently.
    /// </summary>
    public class ExportDocumentAsPdfRequest
    {
        /// <summary>
        /// The Inventor document to export as PDF.
        /// If omitted, the active document is used. If the document is not already open, it can optionally be opened for export and then closed afterward.
        /// </summary>
        [JsonPropertyName("document")]
        [Description(@"Indicates the target Inventor document. If omitted, uses the active document. If the document is not already open, it can optionally be opened for export and then closed afterward.")]
        public DocumentScope? Document { get; set; }

        /// <summary>
        /// The output PDF file path for this export item. If not specified, the PDF will be generated next to the document, using the document name and the PDF extension (.pdf).
        /// The path is required if the document does not have a full file path (e.g., a newly created but unsaved document).
        /// </summary>
        [JsonPropertyName("outputPdfPath")]
        [Description(@"The full path for the output PDF file. If empty, saves next to the document with the same name and .pdf extension. The path is required if the document does not have a full file path (e.g., a newly created but unsaved document).")]
        public string OutputPdfPath { get; set; } = "";

        /// <summary>
        /// Optional dictionary of PDF export options to pass to the export operation.
        /// Supported options (only effective for drawing documents):
        /// - All_Color_AS_Black: "true" or "false" (bool) indicating whether all the Drawing colors should be black. Defaults to false.
        /// - Remove_Line_Weights: "true" or "false" (bool) indicating whether the Drawing line weights should be removed. Defaults to false.
        /// - Vector_Resolution: integer as string (e.g., "400") indicating the vector resolution for the PDF export. Default is 400 (DPI).
        /// - Print_Excluded_Sheets: "true" or "false" (bool) indicating whether excluded sheets should be printed. Only available when Sheet_Range is set to All or Select. Defaults to false.
        /// - Sheet_Range: "All", "Current", or "Select" indicating which sheets are to be printed. Defaults to Current (Print the current Sheet in the Drawing.).
        ///     - If "Select" is used, also provide:
        ///         - Custom_Begin_Sheet: 1-based index of the first sheet to export (positive integer as string)
        ///         - Custom_End_Sheet: 1-based index of the last sheet to export (positive integer as string)
        ///         - Both must be positive integers within the sheet count range.
        ///         - It is recommended to check the sheet count of the drawing before calling this tool.
        ///
        /// Options are ignored for non-drawing documents.
        /// </summary>
        [JsonPropertyName("optionsDict")]
        [Description(@"Optional PDF export options as a dictionary of string key-value pairs.

Supported options (only effective for drawing documents):
- All_Color_AS_Black: ""true"" or ""false"" (bool) indicating whether all the Drawing colors should be black. Defaults to false.
- Remove_Line_Weights: ""true"" or ""false"" (bool) indicating whether the Drawing line weights should be removed. Defaults to false.
- Vector_Resolution: integer as string (e.g., ""400"") indicating the vector resolution for the PDF export. Default is 400 (DPI).
- Print_Excluded_Sheets: ""true"" or ""false"" (bool) indicating whether excluded sheets should be printed. Only available when Sheet_Range is set to All or Select. Defaults to false.
- Sheet_Range: ""All"", ""Current"", or ""Select"" indicating which sheets are to be printed. Defaults to Current (Print the current Sheet in the Drawing.).
    - If ""Select"" is used, also provide:
        - Custom_Begin_Sheet: 1-based index of the first sheet to export (positive integer as string)
        - Custom_End_Sheet: 1-based index of the last sheet to export (positive integer as string)
        - Both must be positive integers within the sheet count range.
        - It is recommended to check the sheet count of the drawing before calling this tool.

Options are ignored for non-drawing documents.")]
        public Dictionary<string, string>? OptionsDict { get; set; }
    }


    /// <summary>
    /// Result of a single PDF export item within a batch.
    /// </summary>
    public class ExportDocumentAsPdfItemResult
    {
        /// <summary>Human-readable path of the document processed for this item (base name with extension).</summary>
        [JsonPropertyName("document")]
        public string? Document { get; set; }

        /// <summary>Path to the exported PDF file when the item succeeds; null when it fails.</summary>
        [JsonPropertyName("outputPath")]
        public string? OutputPath { get; set; }

        /// <summary>True when this export item completed successfully.</summary>
        [JsonPropertyName("success")]
        public bool Success { get; set; }

        /// <summary>Per-item status or error description.</summary>
        [JsonPropertyName("message")]
        public string? Message { get; set; }
    }


    /// <summary>
    /// Batch result containing all per-item export results and aggregate counts.
    /// </summary>
    public class ExportDocumentAsPdfBatchResult
    {
        /// <summary>Number of export requests supplied in this batch.</summary>
        [JsonPropertyName("totalRequested")]
        public int TotalRequested { get; set; }

        /// <summary>Number of items that exported successfully.</summary>
        [JsonPropertyName("successCount")]
        public int SuccessCount { get; set; }

        /// <summary>Number of items that failed.</summary>
        [JsonPropertyName("failureCount")]
        public int FailureCount { get; set; }

        /// <summary>Per-item outcomes, in the same order as the request items.</summary>
        [JsonPropertyName("results")]
        public List<ExportDocumentAsPdfItemResult> Results { get; set; } = [];
    }


    /// <summary>
    /// Export one or more Inventor documents as PDF files.
    /// </summary>
    /// <returns>Failure when the batch cannot start (for example no items). On success returns batch data with per-item results.</returns>
    [McpServerTool(Name = "export_document_as_pdf",
        Destructive = false, Idempotent = true, OpenWorld = false)]
    [Description("Export one or more Inventor documents as PDF files. Each request specifies document, outputPdfPath, and optional export options. Returns per-item results in data.results (totalRequested, successCount, failureCount). Each successful item includes the output PDF path in outputPath. Optionally open exported PDFs after export.")]
    public static Result<ExportDocumentAsPdfBatchResult> ExportDocumentAsPDF(
        [Description("Export requests. Each entry is an ExportDocumentAsPdfRequest with document, outputPdfPath, and optional optionsDict.")]
        List<ExportDocumentAsPdfRequest> requests,
        [Description("If true (default), the PDF will be opened automatically with the default system viewer after export. If false, the PDF will not be opened.")]
        bool openAfterExport = true)
    {
        // Checked before entering InventorContext, so a null or empty batch never touches Inventor
        // and returns Data=null.
        if (requests == null || requests.Count == 0)
        {
            return new Result<ExportDocumentAsPdfBatchResult>
            {
                Success = false,
                Message = "At least one export request is required.",
                Data = null
            };
        }

        return InventorContext.Invoke(InvApp =>
        {
            // TotalRequested is set up front. The success and failure counters are then
            // incremented once per request, so together they add up to TotalRequested.
            var batchResult = new ExportDocumentAsPdfBatchResult
            {
                TotalRequested = requests.Count,
                Results = new List<ExportDocumentAsPdfItemResult>()
            };

            // Requests run one at a time in input order, and Results keeps that order; a failing
            // item does not stop later ones.
            foreach (var req in requests)
            {
                var itemResult = HandleExportDocumentAsPDFRequest(InvApp, req, openAfterExport);
                if (itemResult.Success) batchResult.SuccessCount++;
                else batchResult.FailureCount++;
                batchResult.Results.Add(itemResult);
            }

            // There are three outcomes. No successes gives 'Operation failed'; some successes and
            // some failures give 'completed with some failures'; all successful gives 'completed
            // successfully'. Example: 3 requests with 2 successes give the middle message and
            // Success=true.
            var allOk = batchResult.SuccessCount == 0 ? "Operation failed" : batchResult.FailureCount > 0
                ? "Operation completed with some failures."
                : "Operation completed successfully";

            // The batch counts as successful when at least one item exported, so callers read the
            // per-item list to find out which ones failed.
            return new Result<ExportDocumentAsPdfBatchResult>
            {
                Success = batchResult.SuccessCount > 0,
                Message = allOk,
                Data = batchResult
            };
        });
    }

    /// <summary>
    /// Handles one request from start to finish. Every failure, including exceptions, becomes an
    /// item result with Success=false and a message, so the batch loop only ever receives results.
    /// </summary>
    private static ExportDocumentAsPdfItemResult HandleExportDocumentAsPDFRequest(Application invApp, ExportDocumentAsPdfRequest request, bool openAfterExport)
    {
        try
        {
            // Use DocumentScope.Resolve to get the target document
            var document = DocumentScope.Resolve(request.Document, out var errorMessage, out var wasOpened);
            // A request whose document cannot be resolved fails on its own with Resolve's message,
            // and the batch continues.
            if (document == null)
            {
                return new ExportDocumentAsPdfItemResult
                {
                    Success = false,
                    Message = errorMessage
                };
            }

            var outputPdfPath = request.OutputPdfPath;

            // If no output path is provided, derive it from the document path and name
            if (string.IsNullOrWhiteSpace(outputPdfPath))
            {
                var docFullPath = document.FullFileName;
                // An unsaved document has no path to derive the output from, so the caller must
                // supply OutputPdfPath for it.
                if (string.IsNullOrWhiteSpace(docFullPath))
                {
                    return new ExportDocumentAsPdfItemResult
                    {
                        Success = false,
                        Message = "Document has no file path"
                    };
                }

                // Example: 'C:\Drawings\Layout.idw' becomes 'C:\Drawings\Layout.pdf', written next
                // to the source file.
                outputPdfPath = System.IO.Path.ChangeExtension(docFullPath, ".pdf");
            }

            // The options are passed as given and may be null. ExportAsPDF returns only a bool, so
            // a failure gets a generic item message.
            if (!DocumentToolsUtil.ExportAsPDF(invApp, document, outputPdfPath, request.OptionsDict))
            {
                return new ExportDocumentAsPdfItemResult
                {
                    Success = false,
                    Message = "Failed to export document as PDF"
                };
            }

            if (openAfterExport)
            {
                // The viewer is started on a thread-pool thread, so the export loop does not wait
                // for it. A failure to open is only logged and does not change the item result,
                // which already counts as a success.
                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        // UseShellExecute lets the operating system pick the program associated
                        // with the .pdf path.
                        var psi = new ProcessStartInfo
                        {
                            FileName = outputPdfPath,
                            UseShellExecute = true
                        };
                        _ = Process.Start(psi);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.Get(nameof(DocumentTools))
                            .LogError(ex, "Exception while opening exported PDF: {outputPdfPath}", outputPdfPath);
                    }
                });
            }

            // Close the document if it was opened by this function
            if (wasOpened)
            {
                // SkipSave is true, so a document opened for this export is closed without saving.
                // The queued viewer work uses only the output path, not the document, so the close
                // does not affect it.
                document.Close(SkipSave: true);
            }

            return new ExportDocumentAsPdfItemResult
            {
                Success = true,
                OutputPath = outputPdfPath,
                Message = "Success"
            };
        }
        catch (Exception e)
        {
            var msg = "Exception while exporting document as PDF: " + e.Message;
            LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
            return new ExportDocumentAsPdfItemResult
            {
                Success = false,
                Message = msg
            };
        }
    }


    /// <summary>
    /// Image format type for export operations.
    /// </summary>
    public enum ImageExportType
    {
        /// <summary>Bitmap image format (.bmp) - Windows bitmap file</summary>
        BMP,
        /// <summary>JPEG image format (.jpg) - Compressed image with lossy compression</summary>
        JPEG,
        /// <summary>PNG image format (.png) - Lossless compression with transparency support</summary>
        PNG,
        /// <summary>TIFF image format (.tiff) - Tagged Image File Format for high-quality images</summary>
        TIFF,
        /// <summary>GIF image format (.gif) - Graphics Interchange Format, supports animation</summary>
        GIF
    }


    /// <summary>
    /// Represents a single image export item request within a batch.
    /// Each item specifies target document, output path, dimensions, image type, transparency, and optional background color.
    /// </summary>
    public class ExportDocumentAsImageRequest
    {
        /// <summary>
        /// The Inventor document to export as image.
        /// If omitted, the active document is used. If the document is not already open, it can optionally be opened for export and then closed afterward.
        /// </summary>
        [JsonPropertyName("document")]
        [Description(@"Indicates the target Inventor document. If omitted, uses the active document. If the document is not already open, it can optionally be opened for export and then closed afterward.")]
        public DocumentScope? Document { get; set; }

        /// <summary>
        /// The output image file path for this export item. If not specified, the image will be generated next to the document, using the document name and the correct extension.
        /// The path is required if the document does not have a full file path (e.g., a newly created but unsaved document).
        /// </summary>
        [JsonPropertyName("outputImagePath")]
        [Description(@"The full path for the output image file. The extension must match the image type. If not, it will be replaced automatically. If not specified, the image file will be generated next to the document, using the document name and the correct extension. The path is required if the document does not have a full file path (e.g., a newly created but unsaved document).")]
        public string OutputImagePath { get; set; } = "";

        /// <summary>The width of the output image in pixels.</summary>
        [JsonPropertyName("width")]
        [Description("The width of the output image in pixels.")]
        public int Width { get; set; } = 1920;

        /// <summary>The height of the output image in pixels.</summary>
        [JsonPropertyName("height")]
        [Description("The height of the output image in pixels.")]
        public int Height { get; set; } = 1080;

        /// <summary>The image format. Must be one of: BMP (Bitmap, .bmp), JPEG (Jpeg, .jpg), PNG (Png, .png), TIFF (Tiff, .tiff), GIF (Gif, .gif).</summary>
        [JsonPropertyName("imageType")]
        [Description("The image format type. Must be one of: BMP (Bitmap, .bmp), JPEG (Jpeg, .jpg), PNG (Png, .png), TIFF (Tiff, .tiff), GIF (Gif, .gif). Use the enum name exactly as shown.")]
        public ImageExportType ImageType { get; set; } = ImageExportType.PNG;

        /// <summary>If true, the background will be transparent (if supported by the format). Default is false.</summary>
        [JsonPropertyName("transparentBackground")]
        [Description("If true, the background will be transparent (if supported by the format). Default is false.")]
        public bool TransparentBackground { get; set; } = false;

        /// <summary>Optional top background color (RGB string e.g. RGB(255,255,255)). If set without bottom, solid fill. If both set, gradient from top to bottom.</summary>
        [JsonPropertyName("topBackgroundColor")]
        [Description("Optional top background color as an RGB string (e.g. RGB(255,255,255)). If set without bottomBackgroundColor, the background is a solid color. If bottomBackgroundColor is also set, the background is a gradient from this color at the top to the bottom color.")]
        public string? TopBackgroundColor { get; set; } = "";

        /// <summary>Optional bottom background color; only valid when topBackgroundColor is supplied (vertical gradient).</summary>
        [JsonPropertyName("bottomBackgroundColor")]
        [Description("Optional bottom background color for a vertical gradient; only valid when topBackgroundColor is supplied. Same RGB string format as topBackgroundColor (e.g. RGB(200,200,255)).")]
        public string? BottomBackgroundColor { get; set; } = "";
    }


    /// <summary>
    /// Result of a single image export item within a batch.
    /// </summary>
    public class ExportDocumentAsImageItemResult
    {
        /// <summary>Human-readable path of the document processed for this item (base name with extension).</summary>
        [JsonPropertyName("document")]
        public string? Document { get; set; }

        /// <summary>Path to the exported image file when the item succeeds; null when it fails.</summary>
        [JsonPropertyName("outputPath")]
        public string? OutputPath { get; set; }

        /// <summary>True when this export item completed successfully.</summary>
        [JsonPropertyName("success")]
        public bool Success { get; set; }

        /// <summary>Per-item status or error description.</summary>
        [JsonPropertyName("message")]
        public string? Message { get; set; }
    }


    /// <summary>
    /// Batch result containing all per-item export results and aggregate counts.
    /// </summary>
    public class ExportDocumentAsImageBatchResult
    {
        /// <summary>Number of export requests supplied in this batch.</summary>
        [JsonPropertyName("totalRequested")]
        public int TotalRequested { get; set; }

        /// <summary>Number of items that exported successfully.</summary>
        [JsonPropertyName("successCount")]
        public int SuccessCount { get; set; }

        /// <summary>Number of items that failed.</summary>
        [JsonPropertyName("failureCount")]
        public int FailureCount { get; set; }

        /// <summary>Per-item outcomes, in the same order as the request items.</summary>
        [JsonPropertyName("results")]
        public List<ExportDocumentAsImageItemResult> Results { get; set; } = [];
    }


    /// <summary>
    /// Export one or more Inventor documents as image files.
    /// </summary>
    /// <returns>Failure when the batch cannot start (for example no items). On success returns batch data with per-item results.</returns>
    [McpServerTool(Name = "export_document_as_image",
        Destructive = false, Idempotent = true, OpenWorld = false)]
    [Description("Export one or more Inventor documents as image files. Supports BMP, JPEG, PNG, TIFF, and GIF formats. Each request specifies document, outputImagePath, dimensions, image type, transparency, and optional solid or gradient background color. Returns per-item results in data.results (totalRequested, successCount, failureCount). Each successful item includes the output image path in outputPath. Optionally open exported images after export.")]
    public static Result<ExportDocumentAsImageBatchResult> ExportDocumentAsImage(
        [Description("Export requests (required, at least one). Each entry is an ExportDocumentAsImageRequest with document, outputImagePath, width, height, imageType, transparentBackground, and background color options.")]
        List<ExportDocumentAsImageRequest> requests,
        [Description("If true (default), the image will be opened automatically with the default system viewer after export. If false, the image will not be opened.")]
        bool openAfterExport = true)
    {
        // Same up-front check as the PDF batch: a null or empty list fails before Inventor is
        // touched.
        if (requests == null || requests.Count == 0)
        {
            return new Result<ExportDocumentAsImageBatchResult>
            {
                Success = false,
                Message = "At least one export request is required.",
                Data = null
            };
        }

        return InventorContext.Invoke(InvApp =>
        {
            // Counters and result list work as in the PDF batch: exactly one counter is
            // incremented per request, in input order.
            var batchResult = new ExportDocumentAsImageBatchResult
            {
                TotalRequested = requests.Count,
                Results = new List<ExportDocumentAsImageItemResult>()
            };

            foreach (var req in requests)
            {
                var itemResult = HandleExportDocumentAsImageRequest(InvApp, req, openAfterExport);
                if (itemResult.Success) batchResult.SuccessCount++;
                else batchResult.FailureCount++;
                batchResult.Results.Add(itemResult);
            }

            // Same three-way message as the PDF batch. Example: 2 requests that both fail give
            // 'Operation failed' and Success=false.
            var allOk = batchResult.SuccessCount == 0 ? "Operation failed" : batchResult.FailureCount > 0
                ? "Operation completed with some failures."
                : "Operation completed successfully";

            return new Result<ExportDocumentAsImageBatchResult>
            {
                Success = batchResult.SuccessCount > 0,
                Message = allOk,
                Data = batchResult
            };
        });
    }

    /// <summary>
    /// Follows the same contract as the PDF handler, with extra steps. The output extension is
    /// forced to match the image type, the document is activated to reach a view, and that view is
    /// rendered at the requested size.
    /// </summary>
    private static ExportDocumentAsImageItemResult HandleExportDocumentAsImageRequest(Application invApp, ExportDocumentAsImageRequest request, bool openAfterExport)
    {
        try
        {
            // Use DocumentScope.Resolve to get the target document
            var document = DocumentScope.Resolve(request.Document, out var errorMessage, out var wasOpened);
            if (document == null)
            {
                // A failed resolve fails only this item, reporting Resolve's message.
                return new ExportDocumentAsImageItemResult
                {
                    Success = false,
                    Message = errorMessage
                };
            }

            // Get the file extension for the specified image type
            var expectedExtension = request.ImageType switch
            {
                ImageExportType.BMP => ".bmp",
                ImageExportType.JPEG => ".jpg",
                ImageExportType.PNG => ".png",
                ImageExportType.TIFF => ".tiff",
                ImageExportType.GIF => ".gif",
                _ => null
            };

            // The default arm catches an ImageType value outside the five named members, such as a
            // number cast to the enum, and fails the item before any file work.
            if (expectedExtension == null)
            {
                return new ExportDocumentAsImageItemResult
                {
                    Success = false,
                    Message = $"Invalid image type: {request.ImageType}"
                };
            }

            var outputImagePath = request.OutputImagePath;

            // If no output path is provided, derive it from the document path and name
            if (!string.IsNullOrWhiteSpace(outputImagePath))
            {
                // Make sure the extension is correct
                var currentExtension = System.IO.Path.GetExtension(outputImagePath)?.ToLower();
                // Example for PNG: 'C:\out\shot.jpeg' becomes 'C:\out\shot.png', and 'C:\out\shot'
                // gains '.png'. 'C:\out\SHOT.PNG' is kept as is because the comparison ignores
                // case.
                if (string.IsNullOrWhiteSpace(currentExtension) || !string.Equals(currentExtension, expectedExtension, StringComparison.OrdinalIgnoreCase))
                {
                    outputImagePath = System.IO.Path.ChangeExtension(outputImagePath, expectedExtension);
                }
            }
            else
            {
                var docFullPath = document.FullFileName;
                // An unsaved document has no path to derive from, so OutputImagePath is required
                // for it.
                if (string.IsNullOrWhiteSpace(docFullPath))
                {
                    return new ExportDocumentAsImageItemResult
                    {
                        Success = false,
                        Message = "Document has no file path"
                    };
                }

                var documentName = System.IO.Path.GetFileNameWithoutExtension(docFullPath);
                var docDirectory = System.IO.Path.GetDirectoryName(docFullPath);
                // Example: 'C:\Parts\Box.ipt' with JPEG gives 'C:\Parts\Box.jpg', in the
                // document's own folder.
                outputImagePath = System.IO.Path.Combine(docDirectory, documentName + expectedExtension);
            }

            // For drawing documents, use the active sheet view; for others, use any view from the document
            // Activate the document to access its views
            DocumentUtil.ActivateDocument(document, out var wasActivated);
            // If the document had to be activated to reach a view and holds no unsaved edits, it is
            // treated like one opened by this call and is closed without saving on success.
            wasOpened |= wasActivated && !document.Dirty; // Track as opened for cleanup if not initially active

            // A null view fails the item before any image file is written.
            var view = DocumentUtil.FindViewForDocument(invApp, document);
            if (view == null)
            {
                return new ExportDocumentAsImageItemResult
                {
                    Success = false,
                    Message = "No view found in document"
                };
            }

            // Width, height, transparency and the two colour strings pass through unchecked.
            // Example: a top of 'RGB(255,255,255)' with no bottom requests a solid fill, and
            // adding a bottom of 'RGB(200,200,255)' requests a top-to-bottom gradient. A false
            // return gives only a generic message.
            if (!DocumentToolsUtil.ExportViewAsImage(invApp, view, outputImagePath, request.Width, request.Height, request.TransparentBackground, request.TopBackgroundColor, request.BottomBackgroundColor))
            {
                return new ExportDocumentAsImageItemResult
                {
                    Success = false,
                    Message = "Failed to export view as image"
                };
            }

            if (openAfterExport)
            {
                // Opens the file just as the PDF export does. outputImagePath is captured after
                // the extension correction, so the viewer opens the file that was actually
                // written.
                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        var psi = new ProcessStartInfo
                        {
                            FileName = outputImagePath,
                            UseShellExecute = true
                        };
                        _ = Process.Start(psi);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.Get(nameof(DocumentTools))
                            .LogError(ex, "Exception while opening exported image: {ImagePath}", outputImagePath);
                    }
                });
            }

            // Close the document if it was opened by this function
            if (wasOpened)
            {
                // Closes without saving when Resolve opened the document, or when activation made
                // it active while it had no unsaved edits. A document that was already active, or
                // one with edits, stays open.
                document.Close(SkipSave: true);
            }

            return new ExportDocumentAsImageItemResult
            {
                Success = true,
                OutputPath = outputImagePath,
                Message = "Success"
            };
        }
        catch (Exception e)
        {
            var msg = "Exception while exporting document as image: " + e.Message;
            LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
            return new ExportDocumentAsImageItemResult
            {
                Success = false,
                Message = msg
            };
        }
    }


    /// <summary>
    /// Document settings data container.
    /// </summary>
    public class DocumentSettings
    {
        /// <summary>The full file path of the inspected document.</summary>
        [JsonPropertyName("documentPath")]
        public string? DocumentPath { get; set; }

        /// <summary>The Inventor document type (part, assembly, drawing, or presentation).</summary>
        [JsonPropertyName("documentType")]
        public string? DocumentType { get; set; }

        /// <summary>The document general settings, including units, styles, BOM, sketch, display, and parameter settings.</summary>
        [JsonPropertyName("generalSettings")]
        public DocumentSettingsInfo? GeneralSettings { get; set; }
    }

    /// <summary>
    /// Get all document settings.
    /// Use this tool to get a comprehensive view of all document settings including units, styles, BOM, sketch, display, parameter and drawing settings. This allows you to inspect the current configuration before making any changes.
    /// </summary>
    /// <returns>Result containing document settings including units, styles, BOM, sketch, display, parameter, and drawing settings if Success is true, or error messages if Success is false</returns>
    [McpServerTool(Name = "get_document_settings", ReadOnly = true)]
    [Description(@"Gets all document settings. Use this to inspect current configuration before calling edit_document_settings.

RETURNED SETTINGS
• Units (all docs): lengthUnits, angleUnits, massUnits, timeUnits
• Styles (part/assembly): activeLightingStyle, activeMaterial (part only), activeAppearance (part only), activeStandardStyle
• BOM Settings (part/assembly): bomSettings.bomStructure, bomSettings.bomQuantityType (kEachBOMQuantity, kParameterBOMQuantity), bomSettings.bomBaseQuantity, bomSettings.bomBaseUnits
• Sketch Settings (part/assembly/drawing): sketchSettings.xSnapSpacing, sketchSettings.ySnapSpacing, sketchSettings.minorLinesPerMajorGridLine, sketchSettings.snapsPerMinorGrid, sketchSettings.displayLineWeights (drawing), sketchSettings.lineWeightType (drawing)
• Display Settings (part/assembly/presentation): displaySettings.displayMode, displaySettings.projectionType, displaySettings.rayTracingEnabled, displaySettings.rayTracingQuality, displaySettings.depthDimmingEnabled, displaySettings.showAmbientShadows, displaySettings.showGroundPlane, displaySettings.showGroundReflections, displaySettings.showGroundShadows, displaySettings.showObjectShadows, displaySettings.texturesEnabled, displaySettings.displaySilhouettes, displaySettings.edgeColor, displaySettings.hiddenLineDimmingPercent
• Parameter Settings (part/assembly/drawing): parameterSettings.angularDimensionPrecision, parameterSettings.linearDimensionPrecision, parameterSettings.dimensionDisplayType, parameterSettings.displayParameterAsExpression
• Drawing Settings (drawing): drawingSettings.alwaysUseBitmapsForShadedViews, drawingSettings.applySpecularEffect, drawingSettings.bitmapResolution, drawingSettings.crossHatchClipping, drawingSettings.customPropertySourceFile, drawingSettings.deferUpdates, drawingSettings.dimensionTextAlignment, drawingSettings.highlightInvalidAnnotations, drawingSettings.invalidFeatureBasedAnnotationsColor, drawingSettings.preserveOrphanedAnnotations, drawingSettings.reflectionEnvironmentFilePath, drawingSettings.reflectionEnvironmentUseApplicationOptions
• Sheet Settings (drawing): drawingSettings.sheetSettings.sheetLabel, drawingSettings.sheetSettings.sheetColor, drawingSettings.sheetSettings.sheetOutlineColor, drawingSettings.sheetSettings.sheetEntityHighlightColor, drawingSettings.sheetSettings.sheetEntitySelectionColor

DIMENSION TEXT ALIGNMENT VALUES (drawingSettings.dimensionTextAlignment):
• kMaintainAllTextAlignment: 'Percentage of dimension line'
• kMaintainViewPositionAlignment: 'View Position'
• kMaintainCenteredTextAlignment: 'View Position and Maintain Centered'

USAGE
• get_document_settings() — Inspect the active document
• get_document_settings(document: { filePathOrName: ""C:\Parts\Box.ipt"" }) — Inspect a specific file
• get_document_settings(document: { filePathOrName: ""C:\Parts\Box.ipt"", modelStateOrMemberName: ""Simplified"" }) — Inspect a specific model state")]
    public static Result<DocumentSettings> GetDocumentSettings(
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null)
    {
        return InventorContext.Invoke(invApp =>
        {
            try
            {
                var resultData = new DocumentSettings();

                // Use DocumentScope.Resolve to get the target document
                var currentDocument = DocumentScope.Resolve(document, out var errorMessage, out var wasOpened);
                // Unlike update_document, a resolve failure is logged at error level before
                // returning.
                if (currentDocument == null)
                {
                    LoggerService.Get(nameof(DocumentTools)).LogError(errorMessage!);
                    return new Result<DocumentSettings>
                    {
                        Success = false,
                        Message = errorMessage!,
                        Data = null
                    };
                }

                // FullFileName is copied as is. It can be blank for a document that was never
                // saved, as the save and export code here expects.
                resultData.DocumentPath = currentDocument.FullFileName;
                // The document type is reported as the enum member's name.
                resultData.DocumentType = currentDocument.DocumentType.ToString();

                // Get general settings from the specified document (returned under generalSettings)
                resultData.GeneralSettings = DocumentSettingsUtil.GetGeneralSettings(currentDocument);

                return new Result<DocumentSettings>
                {
                    Success = true,
                    Message = "Success",
                    Data = resultData
                };
            }
            catch (Exception e)
            {
                var msg = "Exception while getting document settings: " + e.Message;
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return new Result<DocumentSettings>
                {
                    Success = false,
                    Message = msg,
                    Data = null
                };
            }
        });
    }

    /// <summary>
    /// Edit document settings. Only provided fields are modified; other settings remain unchanged.
    /// All dynamic properties (including nested properties) can be edited through this interface. Use descriptive names, e.g. "showGroundPlane", "edgeColor".
    /// </summary>
    /// <returns>Result containing information about updated settings and any warnings if Success is true, or error messages if Success is false</returns>
    [McpServerTool(Name = "edit_document_settings",
        Destructive = false, Idempotent = true, OpenWorld = false)]
    [Description(@"Edits document settings. Only provided fields are modified; others remain unchanged.

SUPPORTED SETTINGS
• Units (all docs): lengthUnits, angleUnits, massUnits, timeUnits (e.g., ""centimeter"", ""degree"", ""kilogram"", ""second"")
• Styles (part/assembly): activeLightingStyle, activeMaterial (part only), activeAppearance (part only), activeStandardStyle
• BOM Settings (part/assembly): bomSettings.bomStructure (Normal, Phantom, Reference, Inseparable, Purchased), bomSettings.bomQuantityType (kEachBOMQuantity, kParameterBOMQuantity), bomSettings.bomBaseQuantity (parameter name when type is kParameterBOMQuantity), bomSettings.bomBaseUnits (e.g., ""cm"", ""in"")
• Sketch Settings (part/assembly/drawing): sketchSettings.xSnapSpacing, sketchSettings.ySnapSpacing, sketchSettings.minorLinesPerMajorGridLine, sketchSettings.snapsPerMinorGrid, sketchSettings.displayLineWeights, sketchSettings.lineWeightType
• Display Settings (part/assembly/presentation): displaySettings.displayMode, displaySettings.projectionType, displaySettings.rayTracingEnabled, displaySettings.rayTracingQuality, displaySettings.depthDimmingEnabled, displaySettings.showAmbientShadows, displaySettings.showGroundPlane, displaySettings.showGroundReflections, displaySettings.showGroundShadows, displaySettings.showObjectShadows, displaySettings.texturesEnabled, displaySettings.displaySilhouettes, displaySettings.edgeColor, displaySettings.hiddenLineDimmingPercent
• Parameter Settings (part/assembly/drawing): parameterSettings.angularDimensionPrecision (0-8), parameterSettings.linearDimensionPrecision (0-8), parameterSettings.dimensionDisplayType, parameterSettings.displayParameterAsExpression
• Drawing Settings (drawing): drawingSettings.alwaysUseBitmapsForShadedViews, drawingSettings.applySpecularEffect, drawingSettings.bitmapResolution, drawingSettings.crossHatchClipping, drawingSettings.deferUpdates, drawingSettings.dimensionTextAlignment, drawingSettings.highlightInvalidAnnotations, drawingSettings.preserveOrphanedAnnotations
• Sheet Settings (drawing): drawingSettings.sheetSettings.sheetLabel, drawingSettings.sheetSettings.sheetColor, drawingSettings.sheetSettings.sheetOutlineColor, drawingSettings.sheetSettings.sheetEntityHighlightColor, drawingSettings.sheetSettings.sheetEntitySelectionColor

DIMENSION TEXT ALIGNMENT VALUES (drawingSettings.dimensionTextAlignment):
• kMaintainAllTextAlignment: 'Percentage of dimension line'
• kMaintainViewPositionAlignment: 'View Position'
• kMaintainCenteredTextAlignment: 'View Position and Maintain Centered'

USAGE
• edit_document_settings(generalSettings: { ""lengthUnits"": ""centimeter"" }) — Change length units on active document
• edit_document_settings(generalSettings: { ""activeMaterial"": ""Steel"" }, document: { filePathOrName: ""C:\Parts\Box.ipt"" }) — Set material on a specific part
• edit_document_settings(generalSettings: { ""activeAppearance"": ""Brushed Steel"" }, document: { filePathOrName: ""C:\Parts\Box.ipt"" }) — Set appearance on a specific part
• edit_document_settings(generalSettings: { ""displaySettings"": { ""showGroundPlane"": true, ""showGroundShadows"": true } }) — Enable ground plane and shadows
• edit_document_settings(generalSettings: { ""parameterSettings"": { ""linearDimensionPrecision"": 4, ""displayParameterAsExpression"": true } }) — Set parameter display settings
• edit_document_settings(generalSettings: { ""drawingSettings"": { ""sheetSettings"": { ""sheetColor"": ""RGB(255,255,255)"" } } }, document: { filePathOrName: ""C:\Drawings\Layout.idw"" }) — Set sheet color to white")]
    public static Result<UpdateDocumentSettings> EditDocumentSettings(
        [Description("Settings payload to apply. Only provided fields are modified; others remain unchanged.")]
        DocumentSettingsInfo generalSettings,
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null)
    {
        // A null payload is rejected before any transaction starts.
        if (generalSettings == null)
        {
            return new Result<UpdateDocumentSettings>
            {
                Success = false,
                Message = "generalSettings payload is required.",
                Data = null
            };
        }

        // Edits run inside one Inventor transaction named after this method. The lambda pairs a
        // status with each result: Cancelled when the document cannot be resolved, Failed on an
        // exception, and Successful otherwise.
        return InventorContext.InvokeTransaction(invApp =>
        {
            try
            {
                var currentDocument = DocumentScope.Resolve(document, out var errorMessage, out var wasOpened);
                if (currentDocument == null)
                {
                    return (ETxnStatus.Cancelled, new Result<UpdateDocumentSettings>
                    {
                        Success = false,
                        Message = errorMessage!,
                        Data = null
                    });
                }

                // DocumentPath and DocumentType are recorded before the settings are applied, so
                // the result names the document even when nothing changes.
                var updateResult = new UpdateDocumentSettings
                {
                    DocumentPath = currentDocument.FullFileName,
                    DocumentType = currentDocument.DocumentType.ToString()
                };

                // ApplyGeneralSettingsUpdates fills updateResult in place, and the outcome below
                // is computed from its UpdatedSettings and Warnings collections.
                DocumentSettingsUtil.ApplyGeneralSettingsUpdates(invApp, currentDocument, generalSettings, updateResult);

                // One or more updates count as success regardless of warnings. No updates and no
                // warnings give success with 'No changes were requested.'; no updates but warnings
                // give failure. Example: lengthUnits accepted and an unknown material warned gives
                // 'Updated 1 setting(s).' and Success=true, with the warning still in Data.
                var success = updateResult.UpdatedSettings.Count > 0;

                string message;
                bool overallSuccess;

                if (success)
                {
                    message = $"Updated {updateResult.UpdatedSettings.Count} setting(s).";
                    overallSuccess = true;
                }
                else
                {
                    overallSuccess = updateResult.Warnings.Count == 0;
                    message = updateResult.Warnings.Count > 0
                        ? "No settings were modified due to warnings."
                        : "No changes were requested.";
                }

                // Log failures and warnings to logger
                if (overallSuccess && updateResult.UpdatedSettings.Count > 0)
                {
                    // The information line lists only the names of the updated settings. When some
                    // settings changed, any warnings raised alongside them are not logged and
                    // reach the caller only through Data.
                    LoggerService.Get(nameof(DocumentTools))
                        .LogInformation("Updated document settings for {DocumentPath}: {Settings}",
                        updateResult.DocumentPath,
                        string.Join(", ", updateResult.UpdatedSettings.Keys));
                }
                else if (updateResult.Warnings.Count > 0)
                {
                    // Reached only when nothing was updated. The logged path falls back to the
                    // requested name, then to '<unknown>'.
                    LoggerService.Get(nameof(DocumentTools))
                        .LogWarning("Document settings update produced warnings for {DocumentPath}: {Warnings}",
                        updateResult.DocumentPath ?? document?.FilePathOrName ?? "<unknown>",
                        string.Join("; ", updateResult.Warnings));
                }

                // Successful is returned even when overallSuccess is false, which only happens
                // when no setting was updated; the result's Success flag carries the outcome.
                return (ETxnStatus.Successful, new Result<UpdateDocumentSettings>
                {
                    Success = overallSuccess,
                    Message = message,
                    Data = updateResult
                });
            }
            catch (Exception e)
            {
                var msg = "Exception while updating document settings: " + e.Message;
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return (ETxnStatus.Failed, new Result<UpdateDocumentSettings>
                {
                    Success = false,
                    Message = msg,
                    Data = null
                });
            }
        }, InvMcpToolsUtil.GetToolTxnName(MethodBase.GetCurrentMethod()!));
    }


    /// <summary>
    /// Saves edits in the active or specified Inventor document to disk without involving Vault. Saves in place for
    /// already-saved documents, or performs a Save As when an outputPath is supplied.
    /// </summary>
    /// <returns>Result containing SaveDocumentData (file path, saved flag, dirty flag, Save As metadata) and a message.</returns>
    [McpServerTool(Name = "save_document",
        Destructive = false, Idempotent = true, OpenWorld = false)]
    [Description(@"Persists edits in the active or specified Inventor document to disk. This tool does not call Vault and accepts no Vault parameters.

BEHAVIOR
• Resolves the target document (defaults to the active document).
• In-place save (outputPath omitted): saves the document to its existing file path, but only when there are unsaved changes; the response reports wasDirty.
• Save As / first save (outputPath supplied): writes the document to the given full path. Use this to save a newly created, never-saved document for the first time, or to save an existing document to a different location. By default (saveCopyAs=false) the active document is rebound to the new path (Inventor 'Save As'). Set saveCopyAs=true to write a copy while the active document keeps its original path (Inventor 'Save Copy As').
• First save without outputPath: if the document has never been saved and no outputPath is given, Inventor prompts the user to choose a location and name (interactive). Prefer supplying outputPath to save without a dialog. Success=false is returned if the user cancels.
• On read-only / locked / save failure, returns Success=false with a clear message and does NOT discard edits (no silent failure, no lost work).

PATHS
• outputPath must be a full (rooted) path with a file extension matching the document type (.ipt part, .iam assembly, .idw/.dwg drawing, .ipn presentation). Missing parent folders are created automatically. If a file already exists at outputPath it is overwritten without a confirmation prompt.")]
    public static Result<SaveDocumentData> SaveDocument(
        [Description("Indicates the target Inventor document to save. If omitted, uses the active document.")]
        DocumentScope? document = null,
        [Description("Optional full path for a Save As / first-time save (e.g. 'C:\\\\temp\\\\test.ipt'). If omitted, the document is saved in place to its existing file path. Required when the document has never been saved.")]
        string? outputPath = null,
        [Description("Only used together with outputPath. When false (default), the active document is rebound to outputPath (Save As). When true, a copy is written to outputPath and the active document keeps its original path (Save Copy As).")]
        bool saveCopyAs = false)
    {
        return InventorContext.Invoke(invApp =>
        {
            try
            {
                // The flag telling whether Resolve opened the document is discarded, so the saved
                // document is left open either way.
                var resolvedDocument = DocumentScope.Resolve(document, out var errorMessage, out _);
                if (resolvedDocument == null)
                {
                    return new Result<SaveDocumentData>
                    {
                        Success = false,
                        Message = errorMessage!,
                        Data = null
                    };
                }

                // Dirty and FullFileName are captured before any save because Save or SaveAs can
                // change both, and the report needs the pre-save values.
                var wasDirty = resolvedDocument.Dirty;
                var previousPath = resolvedDocument.FullFileName;
                // A blank path marks a document that has never been saved.
                var isUnsaved = string.IsNullOrWhiteSpace(previousPath);

                // An outputPath made only of whitespace counts as absent, so '  ' takes the
                // in-place branch.
                var trimmedOutputPath = outputPath?.Trim() ?? string.Empty;
                var hasOutputPath = !string.IsNullOrEmpty(trimmedOutputPath);
                if (hasOutputPath)
                {
                    // Validation runs first and may create the target folder. A rejected path
                    // returns its specific reason without calling SaveAs.
                    if (!TryValidateSaveAsPath(resolvedDocument, trimmedOutputPath, out var normalizedPath, out var validationError))
                    {
                        return new Result<SaveDocumentData>
                        {
                            Success = false,
                            Message = validationError!,
                            Data = null
                        };
                    }

                    // saveCopyAs is passed as the second argument: false rebinds the document to
                    // the new path, while true writes a copy and leaves the document's path
                    // unchanged.
                    resolvedDocument.SaveAs(normalizedPath!, saveCopyAs);

                    // With saveCopyAs=true the active document keeps its original path; report that path when it exists.
                    var effectivePath = saveCopyAs
                        ? previousPath
                        : resolvedDocument.FullFileName;
                    // FilePath falls back to the written path when the effective path is empty.
                    // Example: a never-saved part copied to 'C:\temp\a.ipt' has no previousPath,
                    // so FilePath becomes 'C:\temp\a.ipt'.
                    var saveAsData = new SaveDocumentData
                    {
                        FilePath = string.IsNullOrEmpty(effectivePath) ? normalizedPath! : effectivePath,
                        Saved = true,
                        WasDirty = wasDirty,
                        SavedAs = true,
                        SavedAsCopy = saveCopyAs
                    };

                    // The copy message states where the document itself still points, or that it
                    // has no path yet.
                    var saveAsMessage = saveCopyAs
                        ? string.IsNullOrEmpty(previousPath)
                            ? $"Saved a copy to '{normalizedPath}'. The active document has not been saved to any path."
                            : $"Saved a copy to '{normalizedPath}'. The active document still points to '{previousPath}'."
                        : $"Saved to '{normalizedPath}'.";

                    LoggerService.Get(nameof(DocumentTools))
                        .LogInformation("save_document (SaveAs): {OutputPath} (saveCopyAs={SaveCopyAs}, wasDirty={WasDirty})",
                        normalizedPath, saveCopyAs, wasDirty);

                    return new Result<SaveDocumentData>
                    {
                        Success = true,
                        Message = saveAsMessage,
                        Data = saveAsData
                    };
                }

                // In-place save, only when there are unsaved changes or the document was never saved.
                var performedSave = wasDirty || isUnsaved;
                // A clean, already-saved document is not written at all, and the call still
                // succeeds with a 'nothing to save' message. Example: wasDirty=false with a path
                // present gives performedSave=false.
                if (performedSave)
                {
                    resolvedDocument.Save();
                }

                // The path is read again after Save because a first save may have given the
                // document one.
                var completedPath = resolvedDocument.FullFileName;
                // Only a never-saved document can end up here. Its edits stay in memory, and Data
                // reports Saved=false with an empty path.
                if (isUnsaved && string.IsNullOrWhiteSpace(completedPath))
                {
                    // Save As dialog was cancelled (or never produced a path). Report without discarding edits.
                    return new Result<SaveDocumentData>
                    {
                        Success = false,
                        Message = "Save was not completed because no file location was chosen.",
                        Data = new SaveDocumentData
                        {
                            FilePath = string.Empty,
                            Saved = false,
                            WasDirty = wasDirty
                        }
                    };
                }

                var saveData = new SaveDocumentData
                {
                    FilePath = completedPath,
                    Saved = true,
                    WasDirty = wasDirty
                };

                // The message separates a real write from the no-op case, while Saved stays true
                // in both.
                var message = performedSave
                    ? $"Saved '{completedPath}'."
                    : $"'{completedPath}' had no unsaved changes; nothing to save.";

                LoggerService.Get(nameof(DocumentTools))
                    .LogInformation("save_document: {FilePath} (wasDirty={WasDirty}, neverSaved={NeverSaved})",
                    completedPath, wasDirty, isUnsaved);

                return new Result<SaveDocumentData>
                {
                    Success = true,
                    Message = message,
                    Data = saveData
                };
            }
            catch (Exception e)
            {
                var msg = "Exception while saving document: " + e.Message;
                LoggerService.Get(nameof(DocumentTools)).LogError(e, msg);
                return new Result<SaveDocumentData>
                {
                    Success = false,
                    Message = msg,
                    Data = null
                };
            }
        });
    }

    /// <summary>
    /// Checks run in order and stop at the first problem, each setting errorMessage. normalizedPath
    /// is filled only when every check passes, and the only side effect, creating the parent
    /// folder, comes last, so a rejected path creates nothing.
    /// </summary>
    private static bool TryValidateSaveAsPath(Document doc, string outputPath, out string? normalizedPath, out string? errorMessage)
    {
        normalizedPath = null;
        errorMessage = null;

        string fullPath;
        try
        {
            // Relative input such as 'test.ipt' is refused rather than resolved against the
            // process's current directory.
            if (!System.IO.Path.IsPathRooted(outputPath))
            {
                errorMessage = $"outputPath must be a full (rooted) path, e.g. 'C:\\temp\\test.ipt'. Received: '{outputPath}'.";
                return false;
            }
            // GetFullPath normalises the rooted path, e.g. 'C:\temp\..\a.ipt' becomes 'C:\a.ipt'.
            // It throws for malformed paths, and the catch turns that into a message.
            fullPath = System.IO.Path.GetFullPath(outputPath);
        }
        catch (Exception exPath)
        {
            errorMessage = $"outputPath '{outputPath}' is not a valid file path: {exPath.Message}";
            return false;
        }

        var fileName = System.IO.Path.GetFileName(fullPath);
        // A path ending in a separator, such as 'C:\temp\', has no file name and is refused.
        if (string.IsNullOrEmpty(fileName))
        {
            errorMessage = $"outputPath '{fullPath}' does not contain a file name.";
            return false;
        }

        // Catch a file name containing characters Windows rejects before handing it to Inventor
        var invalidIndex = fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars());
        // The message quotes the first offending character found, e.g. 'a?b.ipt' reports '?'.
        if (invalidIndex >= 0)
        {
            errorMessage = $"The file name '{fileName}' contains the invalid character '{fileName[invalidIndex]}'. " +
                "Remove characters such as < > : \" / \\ | ? * and control characters from the file name.";
            return false;
        }

        // Catch a file name longer than the per-name NTFS limit
        const int maxFileNameLength = 255;
        // A name of 255 characters passes, and one of 256 fails.
        if (fileName.Length > maxFileNameLength)
        {
            errorMessage = $"The file name '{fileName}' is {fileName.Length} characters long, which exceeds the " +
                $"{maxFileNameLength}-character limit. Use a shorter file name.";
            return false;
        }

        // Catch a full path at or beyond the legacy MAX_PATH limit
        const int maxPathLength = 260;
        // The check uses >=, so a full path of exactly 260 characters is refused and one of 259 is
        // accepted.
        if (fullPath.Length >= maxPathLength)
        {
            errorMessage = $"outputPath '{fullPath}' is {fullPath.Length} characters long, which must be fewer than " +
                $"{maxPathLength} characters (Windows full-path limit). Use a shorter path or file name.";
            return false;
        }

        var extension = System.IO.Path.GetExtension(fullPath);
        // The target type comes from the extension alone and is compared with the open document's
        // type. Example: a part given a '.iam' path is refused when that extension maps to the
        // assembly type.
        var expectedType = DocumentUtil.GetDocumentTypeFromFilePath(fullPath);
        if (expectedType != doc.DocumentType)
        {
            errorMessage = $"outputPath extension '{extension}' does not match the target document type. Use an extension that matches the document (e.g. .ipt for parts, .iam for assemblies, .idw/.dwg for drawings, .ipn for presentations).";
            return false;
        }

        try
        {
            var dir = System.IO.Path.GetDirectoryName(fullPath);
            // Missing parent folders, including nested ones, are created by the single
            // CreateDirectory call.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                _ = Directory.CreateDirectory(dir);
            }
        }
        catch (Exception exDir)
        {
            // A folder that cannot be created fails validation with the system's message, and
            // nothing is saved.
            errorMessage = $"Unable to create the target folder for '{fullPath}': {exDir.Message}";
            return false;
        }

        // normalizedPath is set only here, so callers use it only after a true return.
        normalizedPath = fullPath;
        return true;
    }
}
