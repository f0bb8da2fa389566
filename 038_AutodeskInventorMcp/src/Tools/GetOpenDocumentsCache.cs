/*
 * Caches the open-documents list in a ToolCache, where BuildKey yields only two keys, one per
 * visibleOnly value. A document change, open or creation event clears the whole cache rather than
 * one document's entry, because each cached list covers all open documents.
 */
using System;
using System.Collections.Generic;
using Autodesk.Inventor.Mcp.Utilities;

namespace Autodesk.Inventor.Mcp.Tools
{
    public static class GetOpenDocumentsCache
    {
        private static readonly ToolCache<List<DocumentInfo>> _instance = new();

        static GetOpenDocumentsCache()
        {
            CacheEventManager.OnDocumentChanged += InvalidateAll;
            CacheEventManager.OnDocumentOpenedOrCreated += InvalidateAll;
        }

        public static string BuildKey(bool visibleOnly) => $"open_documents|{visibleOnly}".ToLowerInvariant();

        public static bool TryGet(string key, out List<DocumentInfo>? data) => _instance.TryGet(key, out data);
        public static void Set(string key, List<DocumentInfo> data) => _instance.Set(key, data);

        public static void InvalidateAll(string docPath) => _instance.Clear();
        public static void Clear() => _instance.Clear();
    }
}
