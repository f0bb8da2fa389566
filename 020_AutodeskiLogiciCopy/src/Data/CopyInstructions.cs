/*
 * Holds the options for copying files from a workspace folder into a destination folder, works out
 * where each file lands and what it is called, and writes the file lists to and from XML.
 * iCopyInstructions owns two FilesToCopy lists. Each list holds FileToCopy entries, and each entry
 * pairs a file with its own rename flag. GetFinalPath appends the file's path relative to
 * WorkspacePath onto DestinationPath, then applies the replace, prefix and suffix options to the
 * name. Only the part-number option is read from user settings and saved back to them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.iCopy.Data
{
    [XmlRoot(ElementName = "iCopyInstructions")]
    public sealed class iCopyInstructions
    {
        #region Constructors

        public iCopyInstructions()
        {
            // Every list and string option starts non-null, so GetRenamedFileInfo can concatenate
            // and test them without null checks. With these defaults a renamed file keeps its
            // name, because the prefix and suffix are empty and there is no search string.
            InventorFilesToCopy = new FilesToCopy();
            OtherFilesToCopy = new FilesToCopy();
            ProjectFilePath = string.Empty;
            WorkspacePath = string.Empty;
            DestinationPath = string.Empty;
            CopiedFilePrefix = CopiedFileSuffix = string.Empty;
            NewProjectName = string.Empty;
            SuppressedComponentLOD = string.Empty;
            ToBeReplacedSubstring = string.Empty;
            ReplacementSubstring = string.Empty;

            // Runs after the defaults, so the stored part-number choice replaces the property's
            // initial false.
            LoadFromSettings();
        }

        void LoadFromSettings()
        {
            UpdatePartNumberInOutput = iCopy.Properties.Settings.Default.UpdatePartNumberInCopy;
        }

        /// <summary>
        /// Save persists the value, so the next instance picks it up through LoadFromSettings.
        /// </summary>
        internal void SaveToSettings()
        {
            iCopy.Properties.Settings.Default.UpdatePartNumberInCopy = UpdatePartNumberInOutput;
            iCopy.Properties.Settings.Default.Save();
        }
        #endregion Constructors

        #region Properties
        public string ProjectFilePath { get; set; }
        public string WorkspacePath { get; set; }
        public string DestinationPath { get; set; }

        string m_copiedFilePrefix;
        public string CopiedFilePrefix
        {
            get { return m_copiedFilePrefix; }
            set
            {
                m_copiedFilePrefix = value;
            }
        }

        string m_copiedFileSuffix;
        public string CopiedFileSuffix
        {
            get { return m_copiedFileSuffix; }
            set
            {
                m_copiedFileSuffix = value;
            }
        }

        public string ToBeReplacedSubstring { get; set; }
        public string ReplacementSubstring { get; set; }
        public bool CaseSensitiveReplacement { get; set; }
        public bool RenameOtherFiles { get; set; }

        public bool DeleteRulesInOutput { get; set; }
        public bool RemoveSuppressedComponentsInOutput { get; set; }
        public bool UpdatePartNumberInOutput { get; set; }
        public string SuppressedComponentLOD { get; set; }
        public bool CreateNewProject { get; set; }
        public string NewProjectName { get; set; }
        public FilesToCopy InventorFilesToCopy { get; set; }
        public FilesToCopy OtherFilesToCopy { get; set; }
        #endregion Properties

        #region Functions
        /// <summary>
        /// FileToCopy and FilesToCopy both use these names, so reading and writing agree on the
        /// &lt;File Rename="..."&gt; layout.
        /// </summary>
        internal const string FileToCopyElementName = "File";
        internal const string RenameFileAttributeName = "Rename";

        public FileInfo GetFinalPath(FileInfoEx inputFile)
        {
            return GetFinalPath(inputFile, true);
        }
        /// <summary>
        /// The folder layout below WorkspacePath is kept. For example, if the relative path is
        /// Sub\Bracket.ipt and the destination is D:\Out, the path before renaming is
        /// D:\Out\Sub\Bracket.ipt.
        /// </summary>
        public FileInfo GetFinalPath(FileInfoEx inputFile, bool renameFile)
        {
            var relativePath = PathUtilities.GetRelativePath(WorkspacePath, inputFile.FullName);
            var targetFileInfo = new FileInfo(Path.Combine(DestinationPath, relativePath));
            return GetRenamedFileInfo(targetFileInfo, renameFile);
        }

        /// <summary>
        /// With renameFile false, only the directory of fi is reused and the name stays as it is.
        /// Otherwise the base name goes through the replacement and is then wrapped in the prefix
        /// and suffix. For example, with prefix New_, suffix _v2 and Bracket replaced by Plate,
        /// Bracket.ipt becomes New_Plate_v2.ipt. The extension is never changed.
        /// </summary>
        FileInfo GetRenamedFileInfo(FileInfo fi, bool renameFile)
        {
            string newName = fi.Name;
            if (renameFile)
            {
                string basename = Path.GetFileNameWithoutExtension(fi.Name);
                // An empty search string skips the replacement. CaseSensitiveReplacement picks
                // Ordinal or OrdinalIgnoreCase matching.
                if (!string.IsNullOrEmpty(ToBeReplacedSubstring))
                    basename = basename.ReplaceString(ToBeReplacedSubstring, ReplacementSubstring, CaseSensitiveReplacement ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                newName = CopiedFilePrefix + basename + CopiedFileSuffix + fi.Extension;
            }
            return new FileInfo(Path.Combine(fi.Directory.FullName, newName));
        }

        /// <summary>
        /// Calls to this method are dropped unless DEBUG is defined. It writes the whole object as
        /// indented XML to a fixed file in the temp folder, then reads that file back, which runs
        /// both directions of the custom serialization. Any exception is caught and discarded.
        /// </summary>
        [Conditional("DEBUG")]
        public void DumpToFile()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.Indent = true;

                var tempPath = Path.Combine(Path.GetTempPath(), "iLogic_CopyInstructions.xml");
                using (XmlWriter writer = XmlWriter.Create(tempPath, writerSettings))
                    serializer.Serialize(writer, this);
                using (XmlReader reader = XmlReader.Create(tempPath))
                {
                    var instructions = serializer.Deserialize(reader) as iCopyInstructions;
                    if (instructions != null)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Functions
    }

    public sealed class FileToCopy : IXmlSerializable
    {
        public FileToCopy() 
        { 
        }
        internal FileToCopy(FileInfoEx filePath, bool renameFile)
        {
            FileInfo = filePath;
            RenameFile = renameFile;
        }

        public bool RenameFile { get; set; }
        public FileInfoEx FileInfo { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;  //Must be null, see http://msdn.microsoft.com/en-us/library/system.xml.serialization.ixmlserializable.aspx
        }
        /// <summary>
        /// Expects the reader on a &lt;File&gt; element. It reads the Rename attribute as a
        /// boolean, moves from the attribute back to the element, then takes the element's text as
        /// the full path.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            //  Element attributes
            reader.MoveToAttribute(iCopyInstructions.RenameFileAttributeName);  //  <File Rename="...">
            RenameFile = reader.ReadContentAsBoolean();
            reader.MoveToContent();

            //  Element value
            FileInfo = new FileInfoEx(reader.ReadString());
        }
        /// <summary>
        /// Writes one whole &lt;File&gt; element, with the boolean attribute and the full path as
        /// its text, in the form ReadXml parses.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(iCopyInstructions.FileToCopyElementName);  ////  <File>...</File>
            writer.WriteStartAttribute(iCopyInstructions.RenameFileAttributeName);  //  <File Rename="...">
            writer.WriteValue(RenameFile);
            writer.WriteEndAttribute();
            writer.WriteString(FileInfo.FullName);  // <File Rename="...">Full Path</File>
            writer.WriteEndElement();  // </File>
        }
    }

    /// <summary>
    /// The XmlSerializer writes these entries as child &lt;File&gt; elements inside the element of
    /// the owning property.
    /// </summary>
    public sealed class FilesToCopy : IEnumerable<FileToCopy>, IXmlSerializable
    {
        List<FileToCopy> theList = new List<FileToCopy>();

        /// <summary>
        /// Linear search that returns the first entry whose FileInfo matches under FileInfoEx's ==
        /// operator. When nothing matches, the out value is null.
        /// </summary>
        public bool Contains(FileInfoEx fileInfo, out FileToCopy foundFileToCopy)
        {
            foreach (var fileToCopy in theList)
            {
                if (fileToCopy.FileInfo == fileInfo)
                {
                    foundFileToCopy = fileToCopy;
                    return true;
                }
            }
            foundFileToCopy = null;
            return false;
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;  //Must be null, see http://msdn.microsoft.com/en-us/library/system.xml.serialization.ixmlserializable.aspx
        }
        /// <summary>
        /// If there is no &lt;File&gt; descendant, the method returns and the list is unchanged.
        /// Otherwise it reads each sibling &lt;File&gt; in turn. Entries are appended, so reading
        /// into a non-empty list keeps the existing ones.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (!reader.ReadToDescendant(iCopyInstructions.FileToCopyElementName))  //  <File>
                return;
            do
            {
                var fileToCopy = new FileToCopy();
                fileToCopy.ReadXml(reader);
                this.Add(fileToCopy);
            }
            while (reader.ReadToNextSibling(iCopyInstructions.FileToCopyElementName));
        }
        public void WriteXml(XmlWriter writer)
        {
            foreach (var fileToCopy in theList)
            {
                fileToCopy.WriteXml(writer);  //  <File>...</File>
            }
        }

        /// <summary>
        /// Adding by name always marks the file for renaming.
        /// </summary>
        public void Add(string fileName)
        {
            Add(new FileInfoEx(fileName), true);
        }
        public void Add(FileInfoEx item, bool renameFile)
        {
            theList.Add(new FileToCopy(item, renameFile));
        }
        public void Add(FileToCopy item)
        {
            theList.Add(item);
        }
        public IEnumerator<FileToCopy> GetEnumerator()
        {
            return theList.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return theList.GetEnumerator();
        }
    }
}
