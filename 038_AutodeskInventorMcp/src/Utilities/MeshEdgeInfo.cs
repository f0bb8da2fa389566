/*
 * Holds a mesh edge's data for JSON output, adding a nullable curve geometry type to the base type
 * and name.
 */
using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;


///<summary>
/// Mesh Edge</summary>
    
public class MeshEdgeInfo : ObjectInfo
{
    public MeshEdgeInfo(ObjectTypeEnum type, string name = "")
        : base(type, name){ }
        
            
            [JsonPropertyName("geometryType")]
            public CurveTypeEnum? GeometryType { get; set; }
    }
