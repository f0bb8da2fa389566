using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using Autodesk.Inventor.Mcp.Utilities;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Component state summary with counts of suppressed and hidden components.
/// </summary>
public class ComponentStateData
{
    /// <summary>Total number of components in the assembly</summary>
    [JsonPropertyName("totalCount")]
    [Description("Total number of components in the assembly, including virtual and welds components")]
    public int TotalCount { get; set; }

    /// <summary>Number of components actually returned (after filtering)</summary>
    [JsonPropertyName("returnedCount")]
    [Description("Number of components returned in this response (may be less than totalCount if filtering is applied)")]
    public int ReturnedCount { get; set; }

    /// <summary>Number of components filtered out (default states)</summary>
    [JsonPropertyName("filteredOutCount")]
    [Description("Number of components with default states that were filtered out (when onlyNonDefaultStates=true)")]
    public int FilteredOutCount { get; set; }

    /// <summary>Count of suppressed components</summary>
    [JsonPropertyName("suppressedCount")]
    [Description("Count of suppressed components in the assembly")]
    public int SuppressedCount { get; set; }

    /// <summary>Count of hidden components</summary>
    [JsonPropertyName("hiddenCount")]
    [Description("Count of hidden (not visible) components in the assembly")]
    public int HiddenCount { get; set; }

    /// <summary>Count of visible components</summary>
    [JsonPropertyName("visibleCount")]
    [Description("Count of visible components in the assembly")]
    public int VisibleCount { get; set; }

    /// <summary>Count of grounded components</summary>
    [JsonPropertyName("groundedCount")]
    [Description("Count of grounded components in the assembly")]
    public int GroundedCount { get; set; }

    /// <summary>Count of disabled components</summary>
    [JsonPropertyName("disabledCount")]
    [Description("Count of disabled components in the assembly")]
    public int DisabledCount { get; set; }

    /// <summary>Count of transparent components</summary>
    [JsonPropertyName("transparentCount")]
    [Description("Count of transparent components in the assembly")]
    public int TransparentCount { get; set; }

    /// <summary>Count of excluded components (iAssembly factory or member only)</summary>
    [JsonPropertyName("excludedCount")]
    [Description("Count of excluded components in the assembly (iAssembly factory or member only)")]
    public int ExcludedCount { get; set; }

    /// <summary>Count of components with non-default BOM structure</summary>
    [JsonPropertyName("nonDefaultBomCount")]
    [Description("Count of components with non-default BOM structure (Phantom, Reference, Inseparable, or Purchased)")]
    public int NonDefaultBomCount { get; set; }

    /// <summary>Count of unique components (distinct parts/subassemblies, excluding multiple instances)</summary>
    [JsonPropertyName("uniqueComponentCount")]
    [Description("Count of unique components (distinct parts/subassemblies by file path). For example, 50 instances of 'M3 Screw' count as 1 unique component.")]
    public int UniqueComponentCount { get; set; }

    /// <summary>Count of unique parts (.ipt files) in the assembly</summary>
    [JsonPropertyName("uniquePartCount")]
    [Description("Count of unique parts (.ipt files) in the assembly.")]
    public int UniquePartCount { get; set; }

    /// <summary>Count of unique sub-assemblies (.iam files) in the assembly</summary>
    [JsonPropertyName("uniqueAssemblyCount")]
    [Description("Count of unique sub-assemblies (.iam files) in the assembly.")]
    public int UniqueAssemblyCount { get; set; }

    /// <summary>Count of virtual components (no underlying data files)</summary>
    [JsonPropertyName("virtualComponentsCount")]
    [Description("Count of virtual components (components without external file references).")]
    public int VirtualComponentsCount { get; set; }

    /// <summary>Count of welds components (weld bead components created by Weldment environment)</summary>
    [JsonPropertyName("weldsComponentsCount")]
    [Description("Count of welds components (weld bead components created by the Weldment environment).")]
    public int WeldsComponentsCount { get; set; }

    /// <summary>Display occurrence count - total minus virtual and welds components</summary>
    [JsonPropertyName("displayOccurrenceCount")]
    [Description("The actual occurrence count displayed in Inventor UI = totalCount - virtualComponentsCount - weldsComponentsCount. Use this value when user asks for 'total occurrences' or 'component count'.")]
    public int DisplayOccurrenceCount { get; set; }

    /// <summary>List of components</summary>
    [JsonPropertyName("components")]
    public List<OccurrenceInfo> Components { get; set; } = [];
}

/// <summary>
/// In-memory cache for get-component-state results. Keyed by document path + model state.
/// Invalidated by document change events or explicit clearing.
/// </summary>
public static class ComponentCache
{
    /// <summary>
    /// One shared cache for the whole process. Entries stay until they are invalidated by document
    /// path or the whole cache is cleared.
    /// </summary>
    private static readonly ToolCache<ComponentStateData> _instance;

    /// <summary>
    /// The static constructor runs on first use of ComponentCache, so document-change events are
    /// only observed from then on. That is harmless, because nothing can be cached before that
    /// point.
    /// </summary>
    static ComponentCache()
    {
        _instance = new ToolCache<ComponentStateData>();

        // The handler is never removed, so invalidation stays wired for the life of the process.
        CacheEventManager.OnDocumentChanged += InvalidateDocument;
    }

    /// <summary>Builds a composite cache key from session state</summary>
    public static string BuildKey(string docPath, string modelState, bool includeSubcomponents)
    {
        // Document path must stay the first segment. InvalidateDocument removes entries by prefix,
        // so one call drops every model state and includeSubcomponents variant of a document. For
        // example, "C:\A.iam|Master|True" becomes "c:\a.iam|master|true". Lowercasing makes keys
        // that differ only in letter case share one entry.
        return $"{docPath}|{modelState}|{includeSubcomponents}".ToLowerInvariant();
    }

    /// <summary>Try to retrieve cached component state data</summary>
    public static bool TryGet(string key, out ComponentStateData? data) => _instance.TryGet(key, out data);

    /// <summary>Store component state data in the cache</summary>
    public static void Set(string key, ComponentStateData data) => _instance.Set(key, data);

    /// <summary>Invalidate all cache entries for a specific document</summary>
    public static void InvalidateDocument(string? docPath)
    {
        // The path is lowercased here to match the lowercased keys from BuildKey. If either side
        // changes its casing rule, prefixes stop matching and stale entries would survive document
        // changes.
        _instance.InvalidateByPrefix(docPath?.ToLowerInvariant());
    }

    /// <summary>Clear all cached data</summary>
    public static void Clear() => _instance.Clear();
}
