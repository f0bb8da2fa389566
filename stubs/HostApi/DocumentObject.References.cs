// Stand-in for the CAD host's API: a document's references to other documents (occurrences, a drawing's models), its linked files and the version that created it, kept in the stand-in's XML.
namespace Inventor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public partial class DocumentObject
    {
        private readonly List<string> m_referencedFiles = new List<string>();
        private readonly List<ReferencedOLEFileDescriptor> m_linkedFiles = new List<ReferencedOLEFileDescriptor>();
        private string m_createdVersion;
        private IDictionary<string, string> m_copyNames;

        internal IEnumerable<string> ReferencedFiles => m_referencedFiles;

        /// <summary>The referenced documents, opened (not made active) when they are not open yet; a missing file is left out.</summary>
        public DocumentsEnumerator ReferencedDocuments => new DocumentsEnumeratorObject(
            m_referencedFiles.Where(System.IO.File.Exists).Select(f => m_documents.FindOrOpenReferenced(f)));
        internal IList<ReferencedOLEFileDescriptor> LinkedFiles => m_linkedFiles;
        internal string CreatedVersion => m_createdVersion ?? m_documents.Application.SoftwareVersion.DisplayVersion;

        /// <summary>Places a document in this one: an occurrence in an assembly, a drawn model in a drawing.</summary>
        public void AddReference(string FullDocumentName)
        {
            m_referencedFiles.Add(Path.GetFullPath(FullDocumentName));
        }

        public void AddLinkedFile(string FullFileName, FileTypeEnum FileType)
        {
            m_linkedFiles.Add(new ReferencedOLEFileDescriptor(Path.GetFullPath(FullFileName), FileType));
        }

        /// <summary>Writes a copy whose references to the documents named in newNames point at their new names.</summary>
        internal void SaveCopyAs(string FileName, IDictionary<string, string> newNames)
        {
            m_copyNames = newNames;
            try
            {
                SaveAs(FileName, true);
            }
            finally
            {
                m_copyNames = null;
            }
        }

        private void ReadReferences(XElement root)
        {
            m_createdVersion = (string)root.Attribute("created");
            m_referencedFiles.AddRange(root.Elements("Reference").Select(r => (string)r.Attribute("file")));
            m_linkedFiles.AddRange(root.Elements("LinkedFile").Select(l => new ReferencedOLEFileDescriptor(
                (string)l.Attribute("file"), (FileTypeEnum)Enum.Parse(typeof(FileTypeEnum), (string)l.Attribute("type")))));
        }

        private IEnumerable<XObject> ReferencesToXml()
        {
            yield return new XAttribute("created", CreatedVersion);
            foreach (string file in m_referencedFiles)
            {
                yield return new XElement("Reference", new XAttribute("file", CopyName(file)));
            }
            foreach (ReferencedOLEFileDescriptor linked in m_linkedFiles)
            {
                yield return new XElement("LinkedFile", new XAttribute("file", CopyName(linked.FullFileName)), new XAttribute("type", linked.OLEDocumentType));
            }
        }

        /// <summary>The name a referenced file has in the copy being written (its own name outside a copy).</summary>
        internal string CopyName(string file) =>
            m_copyNames != null && m_copyNames.TryGetValue(file, out string copy) ? copy : file;
    }
}
