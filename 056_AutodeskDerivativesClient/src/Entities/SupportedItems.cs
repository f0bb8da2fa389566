/*
 * Lists supported file extensions and string-keyed lookup tables for channels, formats, regular
 * expressions, thumbnails, xrefs, metadata and simulation; only FormatMapping maps a key to
 * several values. No JsonProperty attributes are set, so JSON names follow Json.NET's default
 * matching.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.Derivatives.Client.Entities
{
    public class SupportedItems
    {
        public string[] Extensions { get; set; }
        public Dictionary<string, string> ChannelMapping { get; set; }
        public Dictionary<string, string[]> FormatMapping { get; set; }
        public Dictionary<string, string> RegExp { get; set; }
        public Dictionary<string, string> ThumbnailMapping { get; set; }
        public Dictionary<string, string> XrefMapping { get; set; }
        public Dictionary<string, string> MetadataMapping { get; set; }
        public Dictionary<string, string> SimulationMapping { get; set; }
    }
}
