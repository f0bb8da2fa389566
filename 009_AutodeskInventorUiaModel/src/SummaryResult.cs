/*
 * Keeps process-wide counts of completed and failed actions in Instance and writes them as
 * attributes of one SummaryResult element. CaseResult.Serialize always writes Instance, and
 * CaseResult.Reset calls Reset, which zeroes both counts before the next case.
 */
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
    public class SummaryResult : ValidationResult
    {
        public static SummaryResult Instance { get; private set; } = new SummaryResult();

        public int CompletedActionCount { get; set; }

        public int FailedActionCount { get; set; }

        /// <summary>
        /// Only Instance is reset; other instances keep their counts.
        /// </summary>
        public static void Reset()
        {
            Instance.CompletedActionCount = 0;
            Instance.FailedActionCount = 0;
        }

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("SummaryResult");
            writer.WriteAttributeString("CompletedActionCount", CompletedActionCount.ToString());
            writer.WriteAttributeString("FailedActionCount", FailedActionCount.ToString());
            writer.WriteEndElement();
        }
    }
}
