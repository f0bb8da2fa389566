/*
 * Caches find_document_objects result lists in a shared ToolCache keyed by a normalized string
 * built from the query parameters. Callers build a key with BuildKey, look it up with TryGet and
 * store fresh results with Set. The static constructor subscribes to document-change events, so a
 * changed document's entries are dropped by key prefix; this works because each key starts with
 * the document path and is fully lowercased, matching the lowercased path InvalidateDocument
 * passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Inventor.Mcp.Utilities;

namespace Autodesk.Inventor.Mcp.Tools
{
    public static class FindDocumentObjectsCache
    {
        private static readonly ToolCache<List<ObjectInfo>> _instance = new();

        static FindDocumentObjectsCache()
        {
            CacheEventManager.OnDocumentChanged += InvalidateDocument;
        }

        public static string BuildKey(string? docPath, string? modelState, DocumentObjectType objectType, IEnumerable<string>? objectNames, ObjectAction? objectAction)
        {
            string normalizedDocPath = docPath ?? string.Empty;
            string normalizedModelState = modelState ?? string.Empty;
            // Trimming, lowercasing, dropping blank names and ordinal sorting make [" Bolt",
            // "axle"] and ["AXLE", "bolt"] share the segment "axle;bolt".
            string normalizedNames = string.Join(";", (objectNames ?? Array.Empty<string>())
                .Where(n => !string.IsNullOrWhiteSpace(n))
                .Select(n => n.Trim().ToLowerInvariant())
                .OrderBy(n => n, StringComparer.Ordinal));

            // A missing or all-blank name list maps to ".*", giving one stable key.
            if (string.IsNullOrWhiteSpace(normalizedNames)) normalizedNames = ".*";

            string normalizedAction = $"{(objectAction?.ActionType ?? ObjectActionType.None)}|{objectAction?.Value ?? string.Empty}";

            return $"{normalizedDocPath}|{normalizedModelState}|{objectType}|{normalizedNames}|{normalizedAction}".ToLowerInvariant();
        }

        public static bool TryGet(string key, out List<ObjectInfo>? data) => _instance.TryGet(key, out data);
        public static void Set(string key, List<ObjectInfo> data) => _instance.Set(key, data);

        public static void InvalidateDocument(string docPath) => _instance.InvalidateByPrefix(docPath?.ToLowerInvariant());
        public static void Clear() => _instance.Clear();
    }
}
