/*
 * Records the file path of a captured bitmap and writes it as a single BitmapResult XML element
 * with a FilePath attribute.
 */
using System.Xml;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Path of a captured bitmap
    /// </summary>
    public class BitmapResult : ValidationResult
    {
        public string FilePath { get; set; }

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("BitmapResult");
            writer.WriteAttributeString("FilePath", FilePath);
            writer.WriteEndElement();
        }
    }
}
