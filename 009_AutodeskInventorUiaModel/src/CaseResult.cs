/*
 * Collects the validation results of one test case in a process-wide instance and writes them as
 * one CaseResult XML element. Callers add entries through the static Append and AppendDocumentXml
 * methods, which always target Current, and clear shared state with Reset before a new case.
 * Serialize emits the version result first, then Items wrapped in a uiaxml element, then
 * DocumentXmlItems without a wrapper, and finally the shared summary counts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml;

namespace Autodesk.Inventor.UiaModel
{
    public class CaseResult
    {
        public static CaseResult Current { get; private set; } = new CaseResult();

        private const string UiaXmlName = "uiaxml";

        public VersionResult VersionResult { get; } = new VersionResult();

        /// <summary>
        /// Clears the shared layout and summary singletons and both lists of Current; VersionResult
        /// keeps whatever values it already holds.
        /// </summary>
        public static void Reset()
        {
            FrameWndLayoutResult.Reset();
            SummaryResult.Reset();
            Current.Items.Clear();
            Current.DocumentXmlItems.Clear();
        }

        public static void Append(ValidationResult result)
        {
            CaseResult.Current.Items.Add(result);
        }

        public static void AppendDocumentXml(ValidationResult result)
        {
            CaseResult.Current.DocumentXmlItems.Add(result);
        }

        public System.Collections.ObjectModel.Collection<ValidationResult> Items { get; } = new System.Collections.ObjectModel.Collection<ValidationResult>();
        public System.Collections.ObjectModel.Collection<ValidationResult> DocumentXmlItems { get; } = new System.Collections.ObjectModel.Collection<ValidationResult>();

        public bool IsEnabled { get; set; } = true;

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("CaseResult");
            VersionResult.Serialize(writer);
            writer.WriteStartElement(UiaXmlName);
            foreach (var result in Items)
            {
                result.Serialize(writer);
            }
            writer.WriteEndElement();

            foreach (var result in DocumentXmlItems)
            {
                result.Serialize(writer);
            }

            SummaryResult.Instance.Serialize(writer);
            writer.WriteEndElement();
        }
    }
}
