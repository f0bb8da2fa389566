using Autodesk.Derivatives.Client.JsonConverters;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Autodesk.Derivatives.Client.Entities
{
    /// <summary>
    /// The class-level converter means a lone FromBody also collapses to a plain URN string when
    /// FileName is empty.
    /// </summary>
    [JsonConverter(typeof(FromBodyValueConverter))]
    public class FromBody
    {
        /// <summary>
        /// Description: URN of the Derivative Service Object that represents the input source file of the Form API job. To avoid repeated conversions of the same input file, you use this value to refer to the results of a previous API job, which you submitted with the same source format.
        /// </summary>
        [JsonProperty("urn")]
        public string Urn { get; set; }
        /// <summary>
        /// Description: This is used when the from represents a group of files i.e. Inventor, AutoCAD etc.
        /// </summary>
        [JsonProperty("filename")]
        public string FileName { get; set; }
    }
}
