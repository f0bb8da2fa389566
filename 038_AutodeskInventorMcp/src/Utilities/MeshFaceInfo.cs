using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;


///<summary>
/// The surface type of the reference surface</summary>
    
public class MeshFaceInfo : ObjectInfo
{
    /// <summary>
    /// SurfaceType is a nullable enum and serializes null when unread.
    /// </summary>
    public MeshFaceInfo(ObjectTypeEnum type, string name = "")
        : base(type, name){ }
        
            
            [JsonPropertyName("surfaceType")]
            public SurfaceTypeEnum? SurfaceType { get; set; }
    }
