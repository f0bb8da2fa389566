using System.Collections.Concurrent;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// The results of a read tool, kept by key until the document they come from changes (keys begin with the
/// document's lowercased path) or the cache is cleared.
/// </summary>
public sealed class ToolCache<T>
{
    private readonly ConcurrentDictionary<string, T> _entries = new(StringComparer.Ordinal);

    public bool TryGet(string key, out T? data) => _entries.TryGetValue(key, out data);

    public void Set(string key, T data) => _entries[key] = data;

    /// <summary>Drops every entry whose key begins with the prefix (no prefix: none).</summary>
    public void InvalidateByPrefix(string? prefix)
    {
        if (string.IsNullOrEmpty(prefix))
        {
            return;
        }
        foreach (var key in _entries.Keys)
        {
            if (key.StartsWith(prefix, StringComparison.Ordinal))
            {
                _entries.TryRemove(key, out _);
            }
        }
    }

    public void Clear() => _entries.Clear();
}
