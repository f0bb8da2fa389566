/*
 * Holds a mesh feature's state for JSON output: health, suppression, visibility and entity count.
 * Each field is nullable, so a value that was never filled stays null.
 */
using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;


///<summary>
/// Collection of mesh features in the browser</summary>
    
public class MeshFeatureInfo : ObjectInfo
{
    /// <summary>
    /// Name defaults to an empty string, and both arguments go straight to the base constructor.
    /// </summary>
    public MeshFeatureInfo(ObjectTypeEnum type, string name = "")
        : base(type, name){ }
        
            
            [JsonPropertyName("healthStatus")]
            public HealthStatusEnum? HealthStatus { get; set; }
            
            
            [JsonPropertyName("suppressed")]
            public bool? Suppressed { get; set; }
            
            
            [JsonPropertyName("visible")]
            public bool? Visible { get; set; }
            
            
            [JsonPropertyName("entityCount")]
            public int? EntityCount { get; set; }
    }
