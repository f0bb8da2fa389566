/*
 * Reports counts of GDI objects and user objects as integer attributes of one GDIResult element.
 * Both counts default to zero, so an unset result serializes as GDIObjects="0" and
 * UserObjects="0".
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
    public class GDIResult : ValidationResult
    {
        public int GDIObjects { get; set; }

        public int UserObjects { get; set; }

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("GDIResult");
            writer.WriteAttributeString("GDIObjects", GDIObjects.ToString());
            writer.WriteAttributeString("UserObjects", UserObjects.ToString());
            writer.WriteEndElement();
        }
    }
}
