/*
 * Describes a mesh vertex with only the base type and name; it adds no fields of its own.
 */
using System.Text.Json.Serialization;
using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// Mesh Vertex</summary>
    
public class MeshVertexInfo : ObjectInfo
{
    public MeshVertexInfo(ObjectTypeEnum type, string name = "")
        : base(type, name){ }
    }
