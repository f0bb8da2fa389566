using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.iLogic.Common.Utility;
using Inventor;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Encapsulates referenced file descriptors for an Inventor document.
    /// </summary>
    internal sealed class InventorFileReferences
    {
        /// <summary>
        /// Constructs an instance of this class.
        /// </summary>
        /// <param name="doc">Inventor document containing the references</param>
        internal InventorFileReferences(Inventor.Document doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            m_document = doc;
        }

        /// <summary>
        /// Generate a dictionary mapping file names to their file index (1-based).
        /// </summary>
        static IDictionary<string, int> GenerateFileIndices(Inventor.Document doc)
        {
            IDictionary<string, int> result;

            string fileHandling = null;
            object fileIndices = null;
            object fileInternalIds = null;
            object fileNames = null;
            doc.File._GetAllReferencedFilesInfo(
                ref fileHandling,
                ref fileIndices,
                ref fileInternalIds,
                ref fileNames);

            // The four out-values are parallel arrays of equal length.
            int[] indices = (int[])fileIndices;
            string[] fileNames1 = (string[])fileNames;
            string[] fileNames2 = (string[])fileInternalIds;

            result = new Dictionary<string, int>(fileNames1.Length, StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < fileNames1.Length; i++)
            {
                string name = fileNames1[i];
                if (string.IsNullOrEmpty(name))
                {
                    name = fileNames2[i];
                }
                if (name != null)
                {
                    result[name] = indices[i];
                }
            }

            return result;
        }

        /// <summary>
        /// Generate an enumeration of ReferencedFileDescriptors for the given document.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        static IEnumerable<ReferencedFileDescriptor> GetReferencedFileDescriptors(Inventor.Document doc)
        {
            IDictionary<string, int> fileIndices = GenerateFileIndices(doc);

            Inventor.ReferencedFileDescriptors descs = doc.ReferencedFileDescriptors;

            foreach (Inventor.ReferencedFileDescriptor desc in descs)
            {
                int index = 0;
                // Descriptors with no entry in the index table are left out, so they are never
                // redirected.
                if (fileIndices.TryGetValue(desc.FullFileName, out index))
                {
                    yield return new ReferencedFileDescriptor(desc, index);
                }
            }
        }

        /// <summary>
        /// Generate an enumeration of the ReferencedFileDescriptors for the current document.
        /// </summary>
        public IEnumerable<ReferencedFileDescriptor> ReferencedFileDescriptors
        {
            get
            {
                return GetReferencedFileDescriptors(m_document);
            }
        }

        /// <summary>
        /// The OLE logical name starts with the index before the first ':', e.g. "3:abc" gives 3. A
        /// name with no ':' throws.
        /// </summary>
        private static int GetIndexFromOLELogicalName(string logicalName)
        {
            return Convert.ToInt32(logicalName.Substring(0, logicalName.IndexOf(':', 0)), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Generate an enumeration of ReferencedFileDescriptors for the given document.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        static IEnumerable<ReferencedFileDescriptor> GetReferencedOLEFileDescriptors(Inventor.Document doc)
        {
            Inventor.ReferencedOLEFileDescriptors descs = doc.ReferencedOLEFileDescriptors;

            foreach (Inventor.ReferencedOLEFileDescriptor desc in descs)
            {
                // ignore OLEs to 3D geometry
                if ((int)desc.OLEDocumentType != (int)Inventor.OLEDocumentTypeEnum.kOLEResource3DDocumentType)
                {
                    yield return new ReferencedFileDescriptor(desc, GetIndexFromOLELogicalName(desc.LogicalName));
                }
            }
        }

        /// <summary>
        /// Generate an enumeration of the ReferencedFileDescriptors for the current document.
        /// </summary>
        public IEnumerable<ReferencedFileDescriptor> ReferencedOLEFileDescriptors
        {
            get
            {
                return GetReferencedOLEFileDescriptors(m_document);
            }
        }

        readonly Inventor.Document m_document;
    }

    internal sealed class ReferencedFileDescriptor
    {
        public readonly FileInfoEx ReferencedFile;
        public readonly string DisplayName;
        public readonly ReferenceStatusEnum ReferenceStatus;

        // the 1-based index for this descriptor in the Inventor file document
        public readonly int Index;

        private ReferencedFileDescriptor(
            string fullFileName, string displayName, ReferenceStatusEnum refStatus, int index)
        {
            ReferencedFile = new FileInfoEx(fullFileName);
            DisplayName = displayName;
            ReferenceStatus = refStatus;
            Index = index;
        }

        public ReferencedFileDescriptor(Inventor.ReferencedFileDescriptor desc, int index)
            : this(desc.FullFileName, desc.DisplayName, desc.ReferenceStatus, index)
        {
        }

        public ReferencedFileDescriptor(Inventor.ReferencedOLEFileDescriptor desc, int index)
            : this(desc.FullFileName, desc.DisplayName, desc.ReferenceStatus, index)
        {
        }
    }
}
