using System.ComponentModel;
using System.Reflection;
using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Inventor;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// The component tools of an assembly: place a component (ComponentPlacer), read the states of its occurrences
/// (ComponentStateData, cached in ComponentCache) and change them (SetComponentState).
/// </summary>
[McpServerToolType]
internal class ComponentTools
{
    /// <summary>
    /// Any positionMode other than "Interactive", in any letter case, places at the origin,
    /// including unknown values.
    /// </summary>
    [McpServerTool(Name = "place_component")]
    [Description("Places a part or assembly file as a new occurrence in an assembly. positionMode 'Origin' (default) drops it at the assembly origin; 'Interactive' starts the host's Place Component command for the user and reports what the user placed.")]
    public static Result<PlacedComponentData> PlaceComponent(
        [Description("Full path of the part (.ipt) or assembly (.iam) file to place.")] string filePath,
        [Description("The target assembly. If omitted, uses the active document.")] DocumentScope? document = null,
        [Description("'Origin' or 'Interactive'.")] string positionMode = "Origin",
        [Description("Ground the placed occurrence.")] bool grounded = false)
    {
        var scope = document ?? DocumentScope.Active;
        if (string.Equals(positionMode, "Interactive", StringComparison.OrdinalIgnoreCase))
        {
            return ComponentPlacer.PlaceInteractive(filePath, scope, grounded);
        }
        return ComponentPlacer.PlaceAtOrigin(filePath, scope, grounded, InvMcpToolsUtil.GetToolTxnName(MethodBase.GetCurrentMethod()));
    }

    [McpServerTool(Name = "get_component_states", ReadOnly = true)]
    [Description("Returns the occurrences of an assembly with their states (visible, suppressed, grounded, enabled, transparent, excluded, BOM structure) and counts of each.")]
    public static Result<ComponentStateData> GetComponentState(
        [Description("The assembly. If omitted, uses the active document.")] DocumentScope? document = null,
        [Description("Include the occurrences inside sub-assemblies.")] bool includeSubcomponents = false,
        [Description("Return only occurrences whose state differs from the default (visible, enabled, not suppressed, not grounded, not transparent, not excluded).")] bool onlyNonDefaultStates = false)
    {
        return InventorContext.Invoke(invApp =>
        {
            var doc = DocumentScope.Resolve(document ?? DocumentScope.Active, out string error, out _);
            if (doc is not AssemblyDocument assembly)
            {
                // Resolve gives null with a reason in error; a resolved document that is not an
                // assembly gets its own message.
                return new Result<ComponentStateData> { Success = false, Message = doc == null ? error : $"{doc.DisplayName} is not an assembly." };
            }
            // The filter decides which occurrences are cached: a filtered list is kept apart from the full one.
            string key = ComponentCache.BuildKey(doc.FullFileName, doc.ModelStateName, includeSubcomponents) + (onlyNonDefaultStates ? "|nondefault" : "");
            // A cached null counts as a miss and is rebuilt.
            if (!ComponentCache.TryGet(key, out var data) || data == null)
            {
                data = new ComponentStateData();
                // Case-insensitive because file paths differing only in case name the same file on
                // Windows.
                var files = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var occurrence in _Occurrences(assembly.ComponentDefinition.Occurrences, includeSubcomponents))
                {
                    var info = ObjectInfoUtil.CreateOccurrenceInfo(occurrence);
                    data.TotalCount++;
                    if (info.IsSuppressed == true) data.SuppressedCount++;
                    // A null visibility counts as visible, so HiddenCount + VisibleCount always
                    // equals TotalCount.
                    if (info.IsVisible == false) data.HiddenCount++; else data.VisibleCount++;
                    if (info.IsGrounded == true) data.GroundedCount++;
                    if (info.IsEnabled == false) data.DisabledCount++;
                    if (info.IsTransparent == true) data.TransparentCount++;
                    if (info.IsExcluded == true) data.ExcludedCount++;
                    if (info.IsVirtualComponent == true) data.VirtualComponentsCount++;
                    if (info.IsWeldsComponent == true) data.WeldsComponentsCount++;
                    // Default and Normal BOM structures are not counted, compared by enum name.
                    // Example: "kReferenceBOMStructure" counts, "kNormalBOMStructure" does not.
                    if (!string.IsNullOrEmpty(info.BOMStructure) && info.BOMStructure != BOMStructureEnum.kDefaultBOMStructure.ToString() && info.BOMStructure != BOMStructureEnum.kNormalBOMStructure.ToString()) data.NonDefaultBomCount++;
                    // Add is false for a file already seen, so each file counts once toward parts
                    // or assemblies. The type comes from its first occurrence, and anything that
                    // is not an assembly counts as a part. Occurrences with no path count toward
                    // neither.
                    if (!string.IsNullOrEmpty(info.ReferencedFilePath) && files.Add(info.ReferencedFilePath!))
                    {
                        if (info.DefinitionDocumentType == DocumentTypeEnum.kAssemblyDocumentObject) data.UniqueAssemblyCount++; else data.UniquePartCount++;
                    }
                    // A null state counts as default. BOM structure and virtual or welds status
                    // play no part, so occurrences counted in NonDefaultBomCount can still be
                    // filtered out.
                    bool isDefault = info.IsSuppressed != true && info.IsVisible != false && info.IsGrounded != true && info.IsEnabled != false && info.IsTransparent != true && info.IsExcluded != true;
                    // Every occurrence lands on one side: ReturnedCount + FilteredOutCount =
                    // TotalCount.
                    if (!onlyNonDefaultStates || !isDefault) data.Components.Add(info); else data.FilteredOutCount++;
                }
                data.UniqueComponentCount = files.Count;
                data.ReturnedCount = data.Components.Count;
                // Example: 10 occurrences, 2 virtual and 1 welds, give 7 displayed.
                data.DisplayOccurrenceCount = data.TotalCount - data.VirtualComponentsCount - data.WeldsComponentsCount;
                ComponentCache.Set(key, data);
            }
            return new Result<ComponentStateData> { Success = true, Message = $"{data.ReturnedCount} of {data.TotalCount} components.", Data = data };
        });
    }

    [McpServerTool(Name = "set_component_state")]
    [Description("Changes the state of occurrences of an assembly, each given by its occurrence path (as get_component_states returns it): visible, suppressed, grounded, enabled, transparent. A state left out is not changed.")]
    public static Result<SetComponentState> SetComponentState(
        [Description("The occurrence paths to change, e.g. ['SubAsm:1/Bolt:2'].")] List<string> occurrencePaths,
        [Description("The assembly. If omitted, uses the active document.")] DocumentScope? document = null,
        bool? visible = null, bool? suppressed = null, bool? grounded = null, bool? enabled = null, bool? transparent = null)
    {
        return InventorContext.InvokeTransaction(invApp =>
        {
            var doc = DocumentScope.Resolve(document ?? DocumentScope.Active, out string error, out _);
            if (doc is not AssemblyDocument assembly)
            {
                return (ETxnStatus.Fail, new Result<SetComponentState> { Success = false, Message = doc == null ? error : $"{doc.DisplayName} is not an assembly." });
            }
            // A null list counts as 0 requested and loops over nothing. With no successes the
            // result is then Fail.
            var result = new SetComponentState { TotalRequested = occurrencePaths?.Count ?? 0 };
            foreach (var path in occurrencePaths ?? new List<string>())
            {
                var modification = new ComponentModification { OccurrencePath = path };
                try
                {
                    var occurrence = ComponentUtil.FindOccurrenceByPath(assembly.ComponentDefinition.Occurrences, path);
                    if (occurrence == null)
                    {
                        modification.Message = $"Occurrence '{path}' not found.";
                    }
                    else
                    {
                        // Suppress and Unsuppress are called only when the current state differs.
                        // Suppression is applied before the other states.
                        if (suppressed == true && !occurrence.Suppressed) occurrence.Suppress();
                        if (suppressed == false && occurrence.Suppressed) occurrence.Unsuppress();
                        if (visible.HasValue) occurrence.Visible = visible.Value;
                        if (grounded.HasValue) occurrence.Grounded = grounded.Value;
                        if (enabled.HasValue) occurrence.Enabled = enabled.Value;
                        if (transparent.HasValue) occurrence.Transparent = transparent.Value;
                        modification.Success = true;
                        modification.Message = "Updated.";
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.Get(nameof(ComponentTools)).LogError(ex, $"set_component_state: {path}");
                    modification.Message = ex.Message;
                }
                result.Results.Add(modification);
                if (modification.Success) result.SuccessCount++; else result.FailureCount++;
            }
            // Invalidated even when occurrences failed, since an occurrence can throw after some
            // of its states were already set.
            ComponentCache.InvalidateDocument(doc.FullFileName);
            // One success is enough to succeed. Example: 3 requested, 1 updated gives Success and
            // "1 of 3 occurrences updated."
            bool ok = result.SuccessCount > 0;
            return (ok ? ETxnStatus.Success : ETxnStatus.Fail, new Result<SetComponentState>
            {
                Success = ok,
                Message = $"{result.SuccessCount} of {result.TotalRequested} occurrences updated.",
                Data = result
            });
        }, InvMcpToolsUtil.GetToolTxnName(MethodBase.GetCurrentMethod()));
    }

    /// <summary>
    /// Depth-first: each occurrence comes before its own sub-occurrences. Without recurse, only the
    /// given level is returned.
    /// </summary>
    private static IEnumerable<ComponentOccurrence> _Occurrences(System.Collections.IEnumerable occurrences, bool recurse)
    {
        foreach (ComponentOccurrence occurrence in occurrences)
        {
            yield return occurrence;
            if (recurse && occurrence.SubOccurrences != null)
            {
                foreach (var sub in _Occurrences(occurrence.SubOccurrences, true))
                {
                    yield return sub;
                }
            }
        }
    }
}
