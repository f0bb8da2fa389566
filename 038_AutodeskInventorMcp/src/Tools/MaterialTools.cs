/*
 * Exposes an MCP tool that lists the material or appearance assets visible from an Inventor
 * document. The single method runs inside InventorContext.Invoke and resolves the target document
 * through DocumentScope. It then turns searchLocation into flags that pick the document's own
 * asset collection, a set of asset libraries, or both. Each chosen collection is passed with one
 * shared results list and the caller's filter to MaterialUtil.FindMaterials, which adds the
 * matching entries. Every outcome, including a caught exception, comes back as a Result whose
 * Success and Message describe it, so errors do not propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using Inventor;
using Autodesk.Inventor.Mcp;
using Autodesk.Inventor.Mcp.Utilities;


namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Stateless container of static tool methods; the attribute lets the MCP server discover the tools
/// declared here.
/// </summary>
[McpServerToolType]
internal sealed class MaterialTools {
    /// <summary>
    /// Marked read-only for the MCP server; the body only reads asset collections and never changes
    /// the document.
    /// </summary>
    [McpServerTool(Name = "find_materials", ReadOnly = true)]
    [Description(@"Finds material or appearance information from an Inventor document. Returns a list of all available materials or appearances in the document and asset library.

ASSET TYPES:
• Material (assetType: kAssetTypeMaterial): Defines physical properties like density, thermal conductivity, etc. Only available in part documents (.ipt files). The active material is used for mass calculations and physical properties.
• Appearance (assetType: kAssetTypeAppearance): Defines visual properties like color, texture, finish, etc. Available in both part and assembly documents.

ASSETS RETURNED:
• All assets of the specified type available in the document's collection (MaterialAssets or AppearanceAssets)
• All assets from asset libraries accessible to the application

USAGE:
• For materials: Works with part documents only (.ipt files)
• For appearances: Works with both part and assembly documents

EXAMPLES:
• find_materials() - Find materials from active part document (default: searches in document and active library)
• find_materials(assetType: kAssetTypeMaterial) - Find materials from active part document
• find_materials(assetType: kAssetTypeAppearance) - Find appearances from active document
• find_materials(assetType: kAssetTypeAppearance, document: { filePathOrName: 'C:\\Assemblies\\Box.iam' }) - Find appearances from specific assembly document
• find_materials(searchLocation: 'Document') - Find only in-document materials/appearances
• find_materials(searchLocation: 'Active') - Find only in active library
• find_materials(searchLocation: 'MyMaterialLibrary') - Find in specific library by name
• find_materials(filter: {'name': '^Steel.*'}) - Find materials/appearances with names starting with 'Steel'
• find_materials(filter: {'description': '.*aluminum.*', 'isUsed': 'true'}) - Find used materials/appearances with 'aluminum' in description
• find_materials(filter: {'categoryName': 'Metals'}) - Find all materials/appearances in 'Metals' category

SEARCH LOCATION VALUES:
• Empty (default): Search in document and active library
• 'Document': Search only in-document materials/appearances
• 'Active': Search only in the active library
• Library name: Search in a specific library by name")]
    public static Result<List<MaterialInfo>> FindMaterials(
        [Description("The type of asset to retrieve: kAssetTypeMaterial for materials, kAssetTypeAppearance for appearances. Defaults to kAssetTypeMaterial.")]
        AssetTypeEnum assetType = AssetTypeEnum.kAssetTypeMaterial,
        [Description("Indicates the target Inventor document. If omitted, uses the active document. For materials, must be a part document (.ipt file). For appearances, can be a part or assembly document.")]
        DocumentScope? document = null,
        [Description(@"Specifies where to search for materials/appearances. Options:
• Empty (default): Search in document and active library
• 'Document': Search only in-document materials/appearances
• 'Active': Search only in the active library
• Library name: Search in a specific library by name (must match a library name from the active project's MaterialLibraries or AppearanceLibraries, or an AssetLibrar name matching is case-insensitive.

Use MaterialSearchLocation constants: MaterialSearchLocation.Document, MaterialSearchLocation.Active")]
        string searchLocation = "",
        [Description(@"Optional dictionary of property filters. Each key is a property name and value is a regular expression pattern to match. Materials/appearances must match ALL specified filters to be included in results.

SUPPORTED PROPERTIES:
• 'displayName' - Material/appearance displayName
• 'description' - Description text
• 'categoryName' - Category name
• 'appearanceLocalType' - Appearance local type (appearances only, as string). Supported values: kGenericAssetType, kCeramicAssetType, kConcreteAssetType, kGlazingAssetType, kMasonryAssetType, kMetalAssetType, kMetallicPaintAssetType, kMirrorAssetType, kPlasticAssetType, kSolidGlassAssetType, kStoneAssetType, kWallPaintAssetType, kWaterAssetType, kWoodAssetType
• 'isUsed' - Whether asset is used (true/false as string)
• 'isReadOnly' - Whether asset is read-only (true/false as string)
• 'hasTexture' - Whether asset has texture (true/false as string)
• 'keyWords' - Keywords associated with the material/appearance (as string)
• 'majorColor' - Major Color associated with the appearance (as string formatted as 'RGB(255,255,255)').

FILTER EXAMPLES:
• { 'displayName': '^Steel.*' } - Find materials/appearances with names starting with 'Steel'
• { 'description': '.*aluminum.*' } - Find materials/appearances with 'aluminum' in description (case-insensitive)
• { 'isUsed': 'true' } - Find only materials/appearances that are currently used
• { 'displayName': '^Steel', 'isUsed': 'false' } - Find materials/appearances starting with 'Steel' that are not used
• { 'categoryName': 'Metals' } - Find materials/appearances in 'Metals' category
• { 'appearanceLocalType': 'kMetalAssetType' } - Find only metal appearances (appearances only)
• { 'appearanceLocalType': '^(kMetal|kWood)AssetType' } - Find metal or wood appearances (appearances only)
• { 'keyWords': '.*steel.*' } - Find materials/appearances with 'steel' in keywords (case-insensitive)
• { 'majorColor': 'RGB(255,0,0)' } - Find appearances with the major color in 'red'

Regular expression syntax follows .NET regex standards. Patterns are matched case-insensitively. Special characters like . * + ? ^ $ [ ] ( ) { } | \ need to be escaped if you want to match them literally.")]
        Dictionary<string, string>? filter = null) {
        // The lambda receives the Inventor application object, and its returned Result becomes the
        // tool's response.
        return InventorContext.Invoke((global::Inventor.Application invApp) => {
            try {
                // Resolve target document: when null or empty treat as null to resolve active document
                var targetDoc = DocumentScope.Resolve(document, out var resolveMessage, out _);
                // A null document means resolution failed; resolveMessage already explains why and
                // is returned unchanged, with no search attempted.
                if (targetDoc is null) {
                    var fail = new Result<List<MaterialInfo>>() {
                        Success = false,
                        Message = resolveMessage,
                        Data = null
                    };
                    return fail;
                }

                // Collect results
                var results = new List<MaterialInfo>();

                // Determine what to search
                bool searchInDocument = false;
                // These flags are set only by the searchLocation parsing below and decide which
                // collections are read.
                bool searchActiveLibrary = false;
                bool searchAllLibraries = false;
                string? specificLibraryName = null;

                // Null, empty and whitespace-only values all select the default of document plus
                // active library.
                if (string.IsNullOrWhiteSpace(searchLocation)) {
                    // Default: search in document and active library
                    searchInDocument = true;
                    searchActiveLibrary = true;
                } else {
                    // Trimming happens before every comparison, so " Document " selects the
                    // document, and a library name with extra spaces around it still matches.
                    var location = searchLocation.Trim();
                    if (string.Equals(location, "Document", StringComparison.OrdinalIgnoreCase)) {
                        searchInDocument = true;
                    } else if (string.Equals(location, "Active", StringComparison.OrdinalIgnoreCase)) {
                        searchActiveLibrary = true;
                    } else if (string.Equals(location, "All", StringComparison.OrdinalIgnoreCase)) {

                        // Search in all library
                        searchInDocument = true;
                        searchAllLibraries = true;
                    } else {
                        // Assume it's a library name
                        specificLibraryName = location;
                    }
                }

                // Get asset libraries to search
                var librariesToSearch = new List<AssetLibrary>();
                // The else-if makes the active library and the name-based or all-library lookup
                // exclusive, so "Active" yields exactly one library. An assetType that is neither
                // material nor appearance adds no library on this path.
                if (searchActiveLibrary) {
                    if (assetType == AssetTypeEnum.kAssetTypeAppearance) {
                        librariesToSearch.Add(invApp.ActiveAppearanceLibrary);
                    } else if (assetType == AssetTypeEnum.kAssetTypeMaterial) {
                        librariesToSearch.Add(invApp.ActiveMaterialLibrary);
                    }
                } else if (searchAllLibraries || !string.IsNullOrEmpty(specificLibraryName)) {
                    // A name matches on DisplayName without regard to case, so "mymateriallibrary"
                    // finds "MyMaterialLibrary". Every library with a matching name is added. If
                    // none matches, the list stays empty and the call still succeeds with no
                    // library results.
                    foreach (AssetLibrary library in invApp.AssetLibraries) {
                        if (searchAllLibraries || string.Equals(library.DisplayName, specificLibraryName, StringComparison.OrdinalIgnoreCase)) {
                            librariesToSearch.Add(library);
                        }
                    }
                }

                // Search in document if requested
                if (searchInDocument) {
                    // Only part and assembly documents are searched; any other document type
                    // silently contributes nothing from the document itself.
                    if (targetDoc is PartDocument partDoc) {
                        // The ternary treats any assetType other than kAssetTypeMaterial as
                        // appearance, so the appearance collection is read for it.
                        MaterialUtil.FindMaterials(assetType == AssetTypeEnum.kAssetTypeMaterial ? partDoc.MaterialAssets : partDoc.AppearanceAssets, results, filter);
                    } else if (targetDoc is AssemblyDocument asmDoc) {
                        MaterialUtil.FindMaterials(assetType == AssetTypeEnum.kAssetTypeMaterial ? asmDoc.MaterialAssets : asmDoc.AppearanceAssets, results, filter);
                    }
                }

                // Search in libraries
                foreach (var library in librariesToSearch) {
                    // Every call appends to the same results list, so document entries come first
                    // and library entries follow in AssetLibraries order; nothing here removes an
                    // asset found in both places.
                    MaterialUtil.FindMaterials(assetType == AssetTypeEnum.kAssetTypeMaterial ? library.MaterialAssets : library.AppearanceAssets, results, filter);
                }

                // The log records the total count across the document and all libraries, with the
                // resolved document's path.
                LoggerService.Get("MaterialTools").LogInformation("Retrieved {Count} {AssetType}(s) from {FilePath}", results.Count, assetType, targetDoc.FullFileName);
                var ok = new Result<List<MaterialInfo>>() {
                    Success = true,
                    Message = "Success",
                    Data = results
                };
                return ok;
            } catch (Exception ex) {
                // The exception text is prefixed and returned with Data set to null, so callers
                // see a failure instead of a partial list.
                var msg = $"Exception while getting assets: {ex.Message}";
                LoggerService.Get("MaterialTools").LogError(ex, msg);
                return new Result<List<MaterialInfo>>() {
                    Success = false,
                    Message = msg,
                    Data = null
                };
            }
        });
    }
}
