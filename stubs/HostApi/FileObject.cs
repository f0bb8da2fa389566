// Stand-in for the CAD host's API: the file of a document saved by the stand-in: its references (documents, then linked files) numbered from 1 in that order; its revision is a hash of its content.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Security.Cryptography;

    public class FileObject : File
    {
        private readonly DocumentObject m_document;

        internal FileObject(DocumentObject document)
        {
            m_document = document;
        }

        public string FullFileName => m_document.FullFileName;

        public string DatabaseRevisionId
        {
            get
            {
                using var md5 = MD5.Create();
                byte[] content = System.IO.File.Exists(FullFileName) ? System.IO.File.ReadAllBytes(FullFileName) : new byte[0];
                return new Guid(md5.ComputeHash(content)).ToString("B").ToUpperInvariant();
            }
        }

        /// <summary>The referenced documents' files (a missing one is still listed by name).</summary>
        public IEnumerable ReferencedFiles => m_document.ReferencedFiles.Select(f => (File)new ReferencedFile(f)).ToList();

        public void _GetAllReferencedFilesInfo(ref string FileHandling, ref object FileIndices, ref object FileInternalIds, ref object FileNames)
        {
            string[] names = m_document.AllReferences.ToArray();
            FileHandling = "";
            FileIndices = Enumerable.Range(1, names.Length).ToArray();
            FileInternalIds = names.Select(n => "").ToArray();
            FileNames = names;
        }

        private sealed class ReferencedFile : File
        {
            internal ReferencedFile(string fullFileName)
            {
                FullFileName = fullFileName;
            }

            public string FullFileName { get; }
            public string DatabaseRevisionId => "";
            public IEnumerable ReferencedFiles => new File[0];

            public void _GetAllReferencedFilesInfo(ref string FileHandling, ref object FileIndices, ref object FileInternalIds, ref object FileNames)
            {
                FileIndices = new int[0];
                FileInternalIds = FileNames = new string[0];
            }
        }
    }
}
