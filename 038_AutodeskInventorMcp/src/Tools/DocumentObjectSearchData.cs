using System.Collections.Generic;
using System.Text.Json.Serialization;
using Autodesk.Inventor.Mcp.Utilities;

namespace Autodesk.Inventor.Mcp.Tools
{
    /// <summary>
    /// Typed output for <c>find_document_objects</c>, carrying the found objects as a flat
    /// list of <see cref="Autodesk.Inventor.Mcp.Utilities.ObjectInfo"/>.
    /// </summary>
    public class DocumentObjectSearchData
    {
        /// <summary>
        /// Starts empty rather than null, so a search with no matches serializes as an empty array.
        /// </summary>
        [JsonPropertyName("objects")]
        public List<ObjectInfo> Objects { get; set; } = new();
    }
}
