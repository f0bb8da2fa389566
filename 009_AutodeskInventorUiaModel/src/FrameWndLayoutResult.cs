/*
 * Holds a shared list of XML fragments describing a frame window layout and writes them nested
 * inside one FrameWndLayoutResult element. Reset and IsEmpty act only on Instance, not on
 * instances created with new. CaseResult.Reset calls Reset, so the layout list starts empty for
 * each case.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows.Documents;

namespace Autodesk.Inventor.UiaModel
{
    public class FrameWndLayoutResult : ValidationResult
    {
        public static FrameWndLayoutResult Instance { get; private set; } = new FrameWndLayoutResult();

        public List<XmlResult> Layout = new List<XmlResult>();

        public static void Reset()
        {
            Instance.Layout.Clear();
        }

        public static bool IsEmpty
        {
            get
            {
                return Instance.Layout.Count == 0;
            }
        }

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("FrameWndLayoutResult");
            foreach (XmlResult result in Layout)
            {
                result.Serialize(writer);
            }
            writer.WriteEndElement();
        }
    }
}
