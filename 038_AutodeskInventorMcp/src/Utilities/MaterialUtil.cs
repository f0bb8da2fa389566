using System.Text.RegularExpressions;
using Autodesk.Inventor.McpFramework;
using Inventor;
using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// Provides utility methods for Inventor material operations.
/// </summary>
public static class MaterialUtil
{
    /// <summary>
    /// Searches for an appearance by name across local, document, and global asset libraries.
    /// </summary>
    private static Asset? _FindAppearanceAsset(Application invApp, Document doc, string appearanceName)
    {
        static Asset? GetAssetByName(AssetsEnumerator assets, string name)
        {
            foreach (Asset a in assets)
            {
                // Matches internal or display name, ignoring case; the first hit in enumeration
                // order wins.
                if (string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(a.DisplayName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return a;
                }
            }

            return null;
        }

        if (invApp == null || doc == null || string.IsNullOrWhiteSpace(appearanceName))
        {
            return null;
        }

        Asset? asset = null;

        // 1. Check the document's own appearance library
        if (doc is PartDocument partDoc)
        {
            asset = GetAssetByName(partDoc.AppearanceAssets, appearanceName);
        }
        else if (doc is AssemblyDocument asmDoc)
        {
            asset = GetAssetByName(asmDoc.AppearanceAssets, appearanceName);
        }

        // 2. Check the active appearance library
        AssetLibrary? activeAppLib = invApp.ActiveAppearanceLibrary;
        if (asset == null && activeAppLib != null)
        {
            asset = GetAssetByName(activeAppLib.AppearanceAssets, appearanceName);
        }

        // 3. Fallback to all available asset libraries (global search)
        if (asset == null)
        {
            foreach (AssetLibrary lib in invApp.AssetLibraries)
            {
                // Reference equality with the active library skips a repeat search of it.
                if (lib == activeAppLib) continue; // Already checked

                asset = GetAssetByName(lib.AppearanceAssets, appearanceName);
                if (asset != null)
                {
                    break;
                }
            }
        }

        return asset;
    }

    /// <summary>
    /// Applies a named appearance to a PartFeature, Face, SurfaceBody, ComponentOccurrence, or PartDocument.
    /// </summary>
    public static bool ApplyAppearanceToObject(Application invApp, Document doc, object obj, string appearanceName)
    {
        if (invApp == null || doc == null || obj == null || string.IsNullOrWhiteSpace(appearanceName))
        {
            return false;
        }

        Asset? targetAsset = _FindAppearanceAsset(invApp, doc, appearanceName);
        if (targetAsset == null)
        {
            return false;
        }

        // If the asset is from a global library, it must be copied to the document's library first
        if (targetAsset.Parent is AssetLibrary)
        {
            try
            {
                targetAsset = targetAsset.CopyTo(doc);
            }
            catch (Exception ex)
            {
                string errStr = $"Failed to copy appearance '{appearanceName}' into document: {ex.Message}";
                LoggerService.Get("MaterialUtil").LogWarning(ex, errStr);
                return false;
            }
        }

        try
        {
            if (obj is PartFeature partFeature)
            {
                partFeature.Appearance = targetAsset;
                return true;
            }

            if (obj is Face face)
            {
                face.Appearance = targetAsset;
                return true;
            }

            if (obj is SurfaceBody sb)
            {
                sb.Appearance = targetAsset;
                return true;
            }
            
            if (obj is ComponentOccurrence compOcc)
            {
                compOcc.Appearance = targetAsset;
                return true;
            }

            if (obj is PartDocument pDoc)
            {
                // Reassigned only when the name differs, so an unchanged appearance causes no
                // document edit.
                if (!string.Equals(pDoc.ActiveAppearance?.Name, targetAsset.Name, StringComparison.OrdinalIgnoreCase))
                {
                    pDoc.ActiveAppearance = targetAsset;
                }
                return true;
            }
            
            // Unsupported object types are logged and fall through to return false.
            LoggerService.Get("MaterialUtil").LogWarning(
                "Not supported for appearance application. Supported types: PartFeature, Face, SurfaceBody, ComponentOccurrence");
        }
        catch (Exception ex)
        {
            // Any assignment exception is logged and reported as false, not rethrown.
            LoggerService.Get("MaterialUtil").LogError(ex, $"Failed to apply appearance': {ex.Message}");
        }

        return false;
    }

    /// <summary>
    /// Finds and filters materials from an AssetsEnumerator.
    /// </summary>
    /// <param name="assets">The collection of Inventor assets.</param>
    /// <param name="materials">A list to which the filtered MaterialInfo objects will be appended.</param>
    /// <param name="filter">Optional dictionary where keys are property names and values are regex patterns to filter by.</param>
    public static void FindMaterials(AssetsEnumerator assets, List<MaterialInfo> materials, Dictionary<string, string>? filter = null)
    {
        // Compile regex patterns once for efficiency
        var compiledFilters = _CompileFilterPatterns(filter);

        // Material Enum loop
        foreach (Asset asset in assets)
        {
            // Assets that yield no MaterialInfo are skipped.
            MaterialInfo? materialInfo = ObjectInfoUtil.CreateMaterialInfo(asset);
            if (materialInfo == null)
            {
                continue;
            }

            // Apply filter if provided
            if (_MatchesFilter(materialInfo, compiledFilters))
            {
                materials.Add(materialInfo);
            }
        }
    }

    /// <summary>
    /// Compiles regex patterns from the filter dictionary.
    /// </summary>
    private static Dictionary<string, Regex> _CompileFilterPatterns(Dictionary<string, string>? filter)
    {
        // Keys are case-insensitive, so two filter keys differing only in case keep the later
        // pattern.
        var compiled = new Dictionary<string, Regex>(StringComparer.OrdinalIgnoreCase);

        if (filter == null || filter.Count == 0)
        {
            return compiled;
        }

        foreach (KeyValuePair<string, string> kvp in filter)
        {
            string propertyName = kvp.Key;
            string regexPattern = kvp.Value;

            // Empty patterns are dropped, which makes that property unfiltered.
            if (string.IsNullOrEmpty(regexPattern))
            {
                continue;
            }

            try
            {
                Regex regex;
                try
                {
                    regex = new Regex(regexPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                }
                catch (ArgumentException ex)
                {
                    // If regex is invalid, fall back to literal string matching (escaped)
                    LoggerService.Get("MaterialUtil").LogWarning(ex,
                        "Invalid regex pattern for property {PropertyName}: {Pattern}. Treating as literal name.",
                        propertyName, regexPattern);
                    // An invalid pattern such as "Steel (" is matched literally instead of failing
                    // the whole filter.
                    regex = new Regex(Regex.Escape(regexPattern), RegexOptions.IgnoreCase | RegexOptions.Compiled);
                }

                compiled[propertyName] = regex;
            }
            catch (Exception ex)
            {
                // A pattern that fails even in literal form is dropped, so it stops filtering
                // rather than excluding everything.
                LoggerService.Get("MaterialUtil").LogWarning(ex,
                    "Failed to compile filter pattern for property {PropertyName}: {Pattern}",
                    propertyName, regexPattern);
            }
        }

        return compiled;
    }

    /// <summary>
    /// Checks if a MaterialInfo matches all compiled filter patterns.
    /// </summary>
    /// <returns>True if all filters match; false if any filter fails.</returns>
    private static bool _MatchesFilter(MaterialInfo materialInfo, Dictionary<string, Regex>? compiledFilters)
    {
        if (compiledFilters == null || compiledFilters.Count == 0)
        {
            return true; // No filters = match all
        }

        foreach (KeyValuePair<string, Regex> filterEntry in compiledFilters)
        {
            string propertyName = filterEntry.Key;
            Regex regex = filterEntry.Value;

            // Test if property matches pattern
            try
            {
                string propertyValue = _GetPropertyValue(materialInfo, propertyName);
                // IsMatch finds a match anywhere, so "Steel" matches "Stainless Steel"; anchor
                // with ^ and $ for exact matches.
                if (!regex.IsMatch(propertyValue ?? string.Empty))
                {
                    return false; // Filter failed
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("MaterialUtil").LogWarning(ex, "Failed to match filter property {PropertyName}",
                    propertyName);
                // A failure while matching excludes that material instead of aborting the search.
                return false;
            }
        }

        return true; // All filters passed
    }

    /// <summary>
    /// Retrieves a property value from MaterialInfo by name (supports case-insensitive matching).
    /// </summary>
    /// <remarks>AssetLocalTypeEnum, IsUsed, IsReadOnly, HasTexture, are automatically converted to string</remarks>
    /// <returns>String representation of property value; empty string if property not found</returns>
    private static string _GetPropertyValue(MaterialInfo materialInfo, string propertyName)
    {
        if (materialInfo == null || string.IsNullOrEmpty(propertyName))
        {
            return string.Empty;
        }

        // Normalize property name (lowercase for case-insensitive matching)
        string normalizedName = propertyName.Trim().ToLowerInvariant();

        return normalizedName switch
        {
            "displayname" => materialInfo.DisplayName ?? string.Empty,
            "description" => materialInfo.Description ?? string.Empty,
            "categoryname" => materialInfo.CategoryName ?? string.Empty,
            "appearancelocaltype" => materialInfo.AppearanceLocalType.ToString() ?? string.Empty,
            "isused" => materialInfo.IsUsed?.ToString() ?? string.Empty,
            "isreadonly" => materialInfo.IsReadOnly?.ToString() ?? string.Empty,
            "hastexture" => materialInfo.HasTexture?.ToString() ?? string.Empty,
            "keywords" => materialInfo.KeyWords ?? string.Empty,
            "majorcolor" => materialInfo.MajorColor ?? string.Empty,
            _ => _LogAndReturnEmptyForUnknownProperty(propertyName)
        };
    }

    private static string _LogAndReturnEmptyForUnknownProperty(string propertyName)
    {
        LoggerService.Get("MaterialUtil").LogWarning("Unknown filter property: {PropertyName}",
            propertyName);
        return string.Empty;
    }
}
