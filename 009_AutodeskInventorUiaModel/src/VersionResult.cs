/*
 * Records the application and modeling-kernel version strings and writes them as the Inventor and
 * ShapeManager attributes of one VersionResult element. CaseResult writes this element first in
 * each case.
 */
using System.Xml;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Versions of the application and its modeling kernel
    /// </summary>
    public class VersionResult : ValidationResult
    {
        public VersionResult()
        {
        }

        public string Inventor { get; set; }

        public string ShapeManager { get; set; }

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("VersionResult");
            writer.WriteAttributeString("Inventor", this.Inventor);
            writer.WriteAttributeString("ShapeManager", ShapeManager);
            writer.WriteEndElement();
        }
    }
}
