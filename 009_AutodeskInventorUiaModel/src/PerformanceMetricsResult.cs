using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Record the memory usage, CPU usages and durations of testing, these results run in xml format.
    /// </summary>
    public class PerformanceMetricsResult : ValidationResult
    {
        /// <summary>
        /// PerformanceMetricsResult in xml format
        /// </summary>
        public string PerformanceMetricsXML { get; set; }

        public override void Serialize(XmlWriter writer)
        {
            // The string is written verbatim with no escaping, so it must already be well-formed
            // XML.
            writer.WriteRaw(this.PerformanceMetricsXML);
        }
    }
}
