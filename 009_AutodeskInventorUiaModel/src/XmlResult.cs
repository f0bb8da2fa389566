using System.Xml;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Result given as an XML node
    /// </summary>
    public class XmlResult : ValidationResult
    {
        public XmlNode Node { get; set; }

        public override void Serialize(XmlWriter writer)
        {
            // A null node writes nothing at all.
            Node?.WriteTo(writer);
        }
    }
}
