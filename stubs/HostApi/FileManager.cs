// Stand-in for the CAD host's API: file checks without opening a document.
namespace Inventor
{
    using System.Xml;
    using System.Xml.Linq;

    public class FileManager
    {
        /// <summary>True when the file is a drawing that the host wrote (one of the stand-in's XML drawings).</summary>
        public bool IsInventorDWG(string FullFileName)
        {
            try
            {
                XElement root = XDocument.Load(FullFileName).Root;
                return root != null && root.Name == "Document" && (string)root.Attribute("type") == DocumentTypeEnum.kDrawingDocumentObject.ToString();
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
