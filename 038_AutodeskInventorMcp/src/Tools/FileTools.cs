/*
 * Exposes three MCP tools for Inventor: opening a document, reading metadata for one file, and
 * listing a folder's files one page at a time. OpenFile runs inside InventorContext.Invoke and
 * hands the work to DocumentUtil.Open. It turns a null document or an exception into a failed
 * Result<bool> instead of letting it propagate. GetFiles checks the folder and normalizes the
 * search patterns into a cache key. On a cache miss it enumerates the files, builds a FileInfo for
 * each match and stores the whole list in the static GetFilesCache. It then slices that list into
 * fixed pages of 50, so later page requests with the same inputs reuse the stored list instead of
 * touching the disk.
 */
using ModelContextProtocol.Server;
using System.ComponentModel;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;
using Inventor;
using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;

namespace Autodesk.Inventor.Mcp.Tools
{
    /// <summary>
    /// DTO for get_files endpoint containing file information.
    /// </summary>
    public class GetFilesData
    {
        /// <summary>
        /// The serialized JSON name is pinned to "files" whatever the C# property is called. The
        /// initializer means a new instance starts with an empty list rather than null.
        /// </summary>
        [JsonPropertyName("files")]
        public List<Utilities.FileInfo> Files { get; set; } = new List<Utilities.FileInfo>();
    }

    /// <summary>
    /// Cache for get_files tool results.
    /// Stores complete FileInfo lists so subsequent pages avoid re-enumerating directories and I/O.
    /// </summary>
    public static class GetFilesCache
    {
        /// <summary>
        /// One static instance is shared by every get_files call in the process. A list stored by
        /// one request is served to any later request whose key matches.
        /// </summary>
        private static readonly ToolCache<List<Utilities.FileInfo>> _instance = new ToolCache<List<Utilities.FileInfo>>();

        /// <summary>
        /// Builds a cache key from the tool inputs — must encode all parameters that affect results.
        /// </summary>
        public static string BuildKey(string folderPath, bool recursive, IEnumerable<string>? extensions)
        {
            // Patterns are sorted case-insensitively, so ["*.ipt", "*.iam"] and ["*.iam", "*.ipt"]
            // give the same key. Each pattern keeps its own casing and duplicates are not removed,
            // so ["*.ipt", "*.ipt"] still gives a different key from ["*.ipt"]. A null list yields
            // "*", the same text as an explicit ["*"].
            var ext = extensions != null
                ? string.Join("|", extensions.OrderBy(e => e, StringComparer.OrdinalIgnoreCase))
                : "*";
            // The folder path goes in exactly as given, so "C:\Parts" and "C:\Parts\" are separate
            // entries. bool formats as "True"/"False", so C:\Parts, true, ["*.ipt","*.IAM"] gives
            // the key "C:\Parts|True|*.IAM|*.ipt".
            return $"{folderPath}|{recursive}|{ext}";
        }

        /// <summary>
        /// A hit returns the stored list itself, not a fresh enumeration, so files created or
        /// deleted since it was stored are not reflected.
        /// </summary>
        public static bool TryGet(string key, out List<Utilities.FileInfo>? data) => _instance.TryGet(key, out data);
        public static void Set(string key, List<Utilities.FileInfo> data) => _instance.Set(key, data);
        /// <summary>
        /// Dropping every entry forces the next get_files call for any key to enumerate the disk
        /// again.
        /// </summary>
        public static void Clear() => _instance.Clear();
    }

    /// <summary>
    /// MCP tools for Inventor file operations.
    /// Provides tools for opening files and retrieving file information.
    /// </summary>
    [McpServerToolType]
    internal sealed class FileTools
    {
        /// <summary>
        /// "*" matches every file name. GetFiles also compares against it to decide whether the
        /// request counts as filtered.
        /// </summary>
        private const string DefaultFileFilter = "*";

        /// <summary>
        /// Opens an Inventor document file.
        /// </summary>
        /// <param name="filePath">The full path to the Inventor file to open.</param>
        /// <param name="openVisibleAndActivated">If true, opens the document visibly and activated in the UI. If false, opens it silently in the background.</param>
        /// <param name="modelStateOrMemberName">Optional. If the document is an iComponent factory (iPart or iAssembly), this is the iMember name to set as the default row. If the document is a Model State factory, this is the Model State name to activate. A document can be both. If empty, uses the default behavior.</param>
        [McpServerTool(
            Name = "open_file",
            Destructive = false,
            Idempotent = true,
            OpenWorld = false
        )]
        [Description(@"Opens an Inventor document file in the Inventor application. Optionally opens for a specific Model State or iComponent member. Designed to handle all Inventor document types with flexible opening options.

CAPABILITIES
• Opens all Inventor document types: parts (.ipt), assemblies (.iam), drawings (.idw), presentations (.ipn), and AutoCAD drawings (.dwg)
• Supports opening documents visibly in the UI (default) or silently in the background for batch operations
• Automatically activates specified Model States when opening Model State factory documents
• Automatically sets default iMember rows when opening iComponent factory documents (iParts and iAssemblies)
• Handles documents that are already open by activating the specified Model State or iMember on the existing document
• Returns success status with detailed error messages if opening fails

LIMITATIONS
• Cannot open non-Inventor file types - use get_file_information or get_files to query other file types
• Requires valid file paths - paths must exist and be accessible
• Model State and iMember parameters only apply to parts (.ipt) and assemblies (.iam)
• Opening large assemblies or complex documents may take significant time
• Cannot open password-protected or corrupted files
• Silent opening (openVisibleAndActivated=false) still loads the document into memory but doesn't activate it in the UI

RECOMMENDED USAGE
• Use openVisibleAndActivated=true (default) when you need to interact with the document in the UI
• Use openVisibleAndActivated=false for batch operations or when processing many files to avoid UI disruption
• Specify modelStateOrMemberName when you need a specific configuration or variant of a factory document
• If a document is already open, the tool will activate the specified Model State or iMember rather than opening a duplicate
• For querying file information without opening, use get_file_information instead

RETURN VALUE
Returns a Result<bool> object where:
• Success=true and Data=true indicates the file was successfully opened
• Success=false and Data=false indicates the file failed to open, with Message containing error details")]
        public static Result<bool> OpenFile(
            [Description("The full file path to the Inventor document to open. Must be a valid path to an Inventor file (.ipt, .iam, .idw, .dwg, .ipn). Required parameter - cannot be empty.")]
            string filePath
            , [Description("If true (default), opens the document visibly and activated in the Inventor UI. If false, opens silently in the background. Use false for batch operations to avoid UI disruption.")]
            bool openVisibleAndActivated = true
            , [Description("Optional Model State name or iComponent member name to open with. If the document is an iComponent factory (iPart or iAssembly), this parameter is used as the iMember name to set as the default row. If the document is a Model State factory, this parameter is used as the Model State name to activate. A document can be both an iComponent factory and a Model State factory, in which case both will be applied. Only applies to parts (.ipt) and assemblies (.iam). If the document is already open, activates the specified Model State or iMember on the existing document. If empty or not provided, opens with the default/active Model State or iMember.")]
            string modelStateOrMemberName = ""
        )
        {
            // The lambda's Result<bool> is returned from Invoke unchanged and becomes the tool
            // result. The invApp argument is not used because DocumentUtil.Open does the Inventor
            // work.
            return InventorContext.Invoke(invApp =>
            {
                try
                {
                    // An empty modelStateOrMemberName is passed straight through, and
                    // DocumentUtil.Open treats it as the default Model State or iMember.
                    var doc = Autodesk.Inventor.McpFramework.Utilities.DocumentUtil.Open(filePath, modelStateOrMemberName, openVisibleAndActivated);
                    if (doc != null)
                    {
                        return new Result<bool>
                        {
                            Success = true,
                            Message = "Success",
                            Data = true
                        };
                    }

                    // This is reached when Open returns null without throwing. The message then
                    // carries only the path, with no further cause.
                    return new Result<bool>
                    {
                        Success = false,
                        Message = "Failed to open file: " + filePath,
                        Data = false
                    };
                }
                catch (Exception ex)
                {
                    // Exceptions are logged under the "FileTools" category and their message is
                    // returned with Success=false. The MCP client therefore always gets a Result
                    // instead of a fault.
                    var errorMessage = "Exception while opening file: " + ex.Message;
                    LoggerService.Get("FileTools").LogError(ex, errorMessage);
                    return new Result<bool>
                    {
                        Success = false,
                        Message = errorMessage,
                        Data = false
                    };
                }
            });
        }

        /// <summary>
        /// Gets information about any file on the system, including Inventor documents and other file types.
        /// </summary>
        /// <param name="filePath">The full path to the file to query.</param>
        [McpServerTool(
            Name = "get_file_information",
            ReadOnly = true
        )]
        [Description("Retrieves comprehensive information about any file, including Inventor documents and other file types. Returns detailed information about file size, dates, attributes, and location without opening the file in Inventor.")]
        public static Utilities.FileInfo GetFileInformation(
            [Description("The full path to the file to query. Can be any file type, not just Inventor files. Required parameter - must be a valid file path.")]
            string filePath
        )
        {
            // This call runs outside InventorContext.Invoke and has no try/catch. Whatever
            // CreateFileInfo throws or returns for a missing path reaches the caller as is.
            return ObjectInfoUtil.CreateFileInfo(filePath);
        }

        /// <summary>
        /// Gets a paginated list of files in a directory, with optional recursive search.
        /// </summary>
        /// <param name="folderPath">The path to the folder to query.</param>
        /// <param name="recursive">If true, recursively searches all subdirectories. If false, only searches the specified folder. Defaults to false.</param>
        /// <param name="extensions">One or more search patterns to filter files. If null or empty, defaults to ["*"]. Supports Directory.EnumerateFiles patterns (e.g., "*", "*.ipt", "*.ipt", "*.iam", "*.ipt|*.iam", "*.txt").</param>
        /// <param name="pageNumber">1-based page index (default 1, page size fixed at 50).</param>
        [McpServerTool(
            Name = "get_files",
            ReadOnly = true
        )]
        [Description(@"Retrieves a paginated list of files from a specified folder with optional filtering. Designed to handle large directories efficiently.

CAPABILITIES
• Lists files in a single directory (default) or recursively searches all subdirectories
• Filters files by extension (e.g., only Inventor files: .ipt, .iam, .idw, .dwg, .ipn)
• Returns comprehensive file information including size, dates, attributes, and file type
• Handles file access errors gracefully, continuing to process remaining files if individual files fail

PAGINATION (IMPORTANT FOR LLMS):
• pageNumber is 1-based. pageSize is fixed at 50 (clamped automatically).
• Every response includes pagination metadata: totalPages, hasNextPage, nextPageNumber, remainingCount.
• The totalCount in the response message and pagination metadata is ALWAYS complete on EVERY page — it reflects the full result set for the current query (scoped by folder path, recursive flag, and extension filters). If the user only needs a file count, do NOT paginate further — the first page already has the complete answer.
• Only paginate when per-file detail data (individual file names, paths, sizes, dates) is actually needed for the task.
• If hasNextPage is true AND per-file details are needed, call get_files with the same parameters and the returned nextPageNumber until hasNextPage becomes false.

CACHING:
• Results are cached for ~3 minutes to speed up pagination across multiple page requests.
• Cache key is based on: folder path, recursive flag, and extension patterns.

LIMITATIONS
• Does NOT open files in Inventor - use open_file tool for that purpose
• Does NOT read file contents - only retrieves metadata (size, dates, attributes)
• Does NOT support filtering by file size, date ranges, or other attributes - only filename pattern matching
• Performance may degrade with very large directory trees (thousands of files) - consider using filters
• Cannot access files in protected system directories or files requiring elevated permissions

RECOMMENDED USAGE
• Use extensions parameter to filter by file type (e.g., [""*.ipt""] for Inventor parts, [""*.iam""] for assemblies, [""*.ipt"", ""*.iam""] for both)
• Set recursive=true only when necessary, as it can significantly increase processing time and result size
• For very large directories, consider using filters rather than retrieving everything

RETURN VALUE
Returns a ResultWithPages object containing pagination metadata and a GetFilesData with the list of FileInfo objects.")]
        public static ResultWithPages<GetFilesData> GetFiles(
            [Description("The full path to the folder to query. Required parameter. Must be a valid, accessible directory path. The path can be absolute or relative, but must exist and be accessible by the current process.")]
            string folderPath
            , [Description("If true, recursively searches all subdirectories and returns files from all levels. If false, returns only files in the immediate directory. Defaults to false. WARNING: Setting recursive=true on directories with many subdirectories can result in very large result sets and slow performance. Consider using extensions parameter when using recursive search.")]
            bool recursive = false
            , [Description("Array of search patterns to filter files, using the same format as Directory.GetFiles(). If null or empty, defaults to [\"*\"] to return all files. Examples: [\"*.ipt\"] for Inventor parts, [\"*.iam\"] for assemblies, [\"*.ipt\", \"*.iam\"] for parts and assemblies, [\"*.txt\"] for text files. Patterns are case-insensitive. Multiple patterns will return files matching any of the patterns (union).")]
            string[]? extensions = null
            , [Description("Optional page number (1-based) for returned files. Defaults to 1. Page size is fixed at 50.")]
            int pageNumber = 1
        )
        {
            try
            {
                // The check runs before any cache work, so a missing folder or a path naming a
                // file never creates a cache entry. This failure result carries no Pagination
                // object.
                if (!Directory.Exists(folderPath))
                {
                    var errorMessage = "Folder does not exist: " + folderPath;
                    LoggerService.Get("DirectoryTools").LogError(errorMessage);
                    return new ResultWithPages<GetFilesData>
                    {
                        Success = false,
                        Message = errorMessage,
                        Data = null
                    };
                }

                // Build the normalized search pattern list.
                var searchPatterns = (extensions == null || extensions.Length == 0)
                    ? new[] { DefaultFileFilter }
                    : extensions
                        .Where(ext => !string.IsNullOrWhiteSpace(ext))
                        .Select(ext => ext.Trim())
                        .ToArray();

                // This fallback covers inputs that are non-empty but hold only blank entries, such
                // as ["", "  "]. Those are all filtered out above, and an empty pattern list would
                // enumerate nothing.
                if (searchPatterns.Length == 0)
                {
                    searchPatterns = new[] { DefaultFileFilter };
                }

                // ["*"] on its own counts as unfiltered, but ["*", "*.ipt"] counts as filtered
                // because it has more than one entry. The flag only controls whether the patterns
                // are echoed in the response message.
                var isFiltered = searchPatterns.Length > 1 ||
                    (searchPatterns.Length == 1 && searchPatterns[0] != DefaultFileFilter);

                // ── Cache lookup ──
                var cacheKey = GetFilesCache.BuildKey(folderPath, recursive, searchPatterns);
                // This flag only changes the message and the log line; the data returned is the
                // same either way.
                var fromCache = false;

                // On a hit, allFiles is the exact list stored earlier, including an empty list if
                // the earlier enumeration found nothing.
                if (!GetFilesCache.TryGet(cacheKey, out var allFiles))
                {
                    // Miss — enumerate directories, build FileInfo objects, store in cache.
                    var searchOption = recursive ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly;
                    // Each pattern is enumerated separately, so a file matching two patterns (for
                    // example "*.ipt" and "a*") comes back twice. Distinct keeps the first
                    // occurrence, comparing full paths case-insensitively. The order is pattern
                    // order, then the order the file system returns. An access error inside a
                    // recursive walk throws out to the outer catch, so the whole call fails and
                    // nothing is cached.
                    var matchedFiles = searchPatterns
                        .SelectMany(pattern => Directory.EnumerateFiles(folderPath, pattern, searchOption))
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .ToList();

                    // The list is built completely before it is cached, so a partly built list is
                    // never stored.
                    allFiles = new List<Utilities.FileInfo>();
                    foreach (var filePath in matchedFiles)
                    {
                        try
                        {
                            // Files whose information cannot be built are logged as warnings and
                            // skipped rather than failing the request. TotalCount can therefore be
                            // lower than the number of matched paths.
                            var fileInfo = ObjectInfoUtil.CreateFileInfo(filePath);
                            if (fileInfo != null)
                            {
                                allFiles.Add(fileInfo);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.Get("DirectoryTools").LogWarning(ex, "Failed to get information for file: " + filePath);
                        }
                    }

                    // An empty result is cached too. Later pages of the same query, and repeats of
                    // it, return this snapshot until the entry leaves the cache.
                    GetFilesCache.Set(cacheKey, allFiles);
                }
                else
                {
                    fromCache = true;
                }

                // ── Paginate the (possibly cached) result set ──
                var page = PaginationUtil.Paginate(allFiles, new PaginationRequest(pageNumber, 50));
                // The hint repeats that TotalCount already covers the whole query. It names the
                // next page number only as an option for callers that need per-file details.
                var nextPageHint = page.Pagination.HasNextPage
                    ? $"More file details available on next pages (totalCount above is already COMPLETE for this query). Call get_files with pageNumber={page.Pagination.NextPageNumber} ONLY if per-file details are needed. Remaining: {page.Pagination.RemainingCount}."
                    : "No additional pages.";
                var cacheStatus = fromCache ? " (from cache)" : "";
                // Patterns appear trimmed and in the order the caller gave them, not in the sorted
                // order used for the cache key.
                var patternInfo = isFiltered
                    ? " (patterns: " + string.Join(", ", searchPatterns) + ")"
                    : "";
                // Math.Max keeps the text at "Page 1/1" rather than "Page 1/0" if Paginate reports
                // zero total pages.
                var message = $"Found {page.Pagination.TotalCount} file(s){patternInfo}{cacheStatus}. Page {page.Pagination.PageNumber}/{Math.Max(1, page.Pagination.TotalPages)} returned {page.Items.Count} file(s). {nextPageHint}";
                // Values are passed as structured-logging arguments matched to the named
                // placeholders, not interpolated into the template.
                LoggerService.Get("DirectoryTools").LogInformation("get_files: {TotalCount} total{CacheStatus} - Page {PageNumber}/{TotalPages}",
                    page.Pagination.TotalCount, cacheStatus, page.Pagination.PageNumber, Math.Max(1, page.Pagination.TotalPages));

                // Data holds only the current page's items; the Pagination metadata carries the
                // totals for the whole cached list.
                return new ResultWithPages<GetFilesData>
                {
                    Success = true,
                    Message = message,
                    Data = new GetFilesData { Files = page.Items },
                    Pagination = page.Pagination
                };
            }
            catch (Exception ex)
            {
                // This catches enumeration failures such as access errors in subfolders, as well
                // as pagination errors. The caller gets Success=false with Data null, and if the
                // failure came before GetFilesCache.Set, no cache entry remains.
                var errorMessage = "Exception while getting folder information: " + ex.Message;
                LoggerService.Get("DirectoryTools").LogError(ex, errorMessage);
                return new ResultWithPages<GetFilesData>
                {
                    Success = false,
                    Message = errorMessage,
                    Data = null
                };
            }
        }
    }
}
