using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>Represents a Inventor-app defined material from Library or document.</summary>
public class MaterialInfo : ObjectInfo
{
    /// <summary>
    /// AssetType and AppearanceLocalType are non-nullable enums, so they always serialize, with the
    /// enum default when unset.
    /// </summary>
    public MaterialInfo(ObjectTypeEnum type, string name = "")
        : base(type, name) { }

    /// <summary>AssetType</summary>
    [JsonPropertyName("assetType")]
    public AssetTypeEnum AssetType { get; set; }

    /// <summary>The material display name.</summary>
    [JsonPropertyName("displayName")]
    public string DisplayName { get; set; }

    /// <summary>AppearanceLocalType</summary>
    [JsonPropertyName("appearanceLocalType")]
    public AssetLocalTypeEnum AppearanceLocalType { get; set; }

    /// <summary>
    /// Whether the appearance has a texture; null when unread.
    /// </summary>
    [JsonPropertyName("hasTexture")]
    public bool? HasTexture { get; set; }

    /// <summary>The hex code for the material color.</summary>
    [JsonPropertyName("majorColor")]
    public string MajorColor { get; set; }

    /// <summary>This is true if this style is from the installed library.</summary>
    [JsonPropertyName("isReadOnly")]
    public bool? IsReadOnly { get; set; }

    /// <summary>
    /// Category name as text; null when unset.
    /// </summary>
    [JsonPropertyName("categoryName")]
    public string CategoryName { get; set; }

    /// <summary>
    /// Free description text; null when unset.
    /// </summary>
    [JsonPropertyName("description")]
    public string Description { get; set; }

    /// <summary>
    /// Whether the material is in use; null when unread.
    /// </summary>
    [JsonPropertyName("isUsed")]
    public bool? IsUsed { get; set; }

    /// <summary>
    /// Owner as text, not an object reference.
    /// </summary>
    [JsonPropertyName("ownedBy")]
    public string OwnedBy { get; set; }

    /// <summary>
    /// Keywords kept as one string, not a list.
    /// </summary>
    [JsonPropertyName("keyWords")]
    public string KeyWords { get; set; }
}
