using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing.Design;
using System.Windows.Forms;

using Inventor;

using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.iCopy.Controls
{
    /// <summary>
    /// The MultipleFileSelectControl provides a tree-based user interface which
    /// allows for selecting multiple Inventor files.  This control categorizes
    /// Inventor files into sub-lists categorized by purpose (assembly, part,
    /// drawing, and other).
    /// </summary>
    public partial class MultipleFileSelectControl : UserControl
    {
        private FileInfo m_projectFilePath = null;
        private DirectoryInfo m_workspacePath = null;

        //Copy of the project libraries for the active project. This needs to 
        //be a local copy to prevent COM rot from hosing the files on nested copies
        private Dictionary<string, DirectoryInfo> m_libraries = new Dictionary<string, DirectoryInfo>();
        private Dictionary<string, DirectoryInfo> m_workgroups = new Dictionary<string, DirectoryInfo>();

        public MultipleFileSelectControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the file lists these filters are
            // assigned to.
            this.SetFilters();
        }

        /// <summary>
        /// Selects a specified file in the file tree control
        /// and returns a value indicating whether it was found
        /// </summary>
        /// <param name="file">Inventor Document</param>
        /// <returns>true if the file was found and selected, otherwise false</returns>
        public bool SetFileSelected(FileInfo file, bool select)
        {
            // Only the list the file's type maps to is searched. A file excluded by
            // DefaultFileFilter is never in any list, so this returns false for it.
            if (this.GetListForFile(file).SetFileChecked(file, select))
            {
                return true;
            }

            return false;
        }

        public bool HasSelectedFiles
        {
            get
            {
                // Stops at the first list with a checked file.
                foreach (FileSelectionTreeView list in this.AllFileLists)
                {
                    if (list.HasCheckedFiles)
                    {
                        return true;
                    }
                }

                return false;
            }
        }


        public void UnSelectAllFiles()
        {
            //Uncheck all of the nodes 
            foreach (FileSelectionTreeView list in this.AllFileLists)
            {
                // Only checks are cleared; the nodes stay, unlike ClearFileLists.
                list.FileSelector.UnCheckAllNodes();
            }
        }


        public IEnumerable<FileInfoEx> SelectedInventorFiles
        {
            get
            {
                // Lazy: the checked state is read when the result is enumerated, not when the
                // property is read.
                return this.InventorFileLists
                    .SelectMany(list => list.CheckedFiles, (list, fi) => fi);
            }
        }

        public IEnumerable<FileInfoEx> SelectedOtherFiles
        {
            get
            {
                return this.OtherFileLists
                    .SelectMany(list => list.CheckedFiles, (list, fi) => fi);
            }
        }


        public void ClearFileLists()
        {
            ClearFileLists(this.AllFileLists);
        }


        private static void ClearFileLists(IEnumerable<FileSelectionTreeView> whichLists)
        {
            foreach (FileSelectionTreeView list in whichLists)
            {
                list.Clear();
            }
        }


        private void SetFilters()
        {
            assemblyFileList.FileSelector.DirectoryFilter = DefaultDirectoryFilter;
            drawingFileList.FileSelector.DirectoryFilter = DefaultDirectoryFilter;
            partFileList.FileSelector.DirectoryFilter = DefaultDirectoryFilter;
            otherFileList.FileSelector.DirectoryFilter = DefaultDirectoryFilter;

            //Assign specific filters to the file lists we
            //want to be selective
            assemblyFileList.FileSelector.FileFilter = AssemblyFileFilter;
            drawingFileList.FileSelector.FileFilter = DrawingFileFilter;
            partFileList.FileSelector.FileFilter = PartFileFilter;
            otherFileList.FileSelector.FileFilter = OtherFileFilter;
        }


        private void PopulateFileLists()
        {
            // Clears even when there is no workspace, so nothing from an earlier project stays
            // shown.
            this.ClearFileLists();

            if (this.WorkspacePath == null)
            {
                //If the workspace isn't set, then we're done here.
                return;
            }

            this.BeginUpdateFileLists();

            // The finally ensures every list gets its EndUpdate even if loading a directory
            // throws.
            try
            {
                //Then populate with the files
                this.AddRootDirectoryToFileLists(this.WorkspacePath);
            }
            finally
            {
                //And refresh the UI
                this.EndUpdateFileLists();
            }
        }

        private static bool DefaultFileFilter(System.IO.FileInfo file)
        {
            // Upper-casing makes ".ipj", ".IPJ" and mixed case all match.
            if (file.Extension.ToUpperInvariant() == ".IPJ")
            {
                //Exclude project files
                return false;
            }

            if (file.Name.Equals("lockfile.lck", StringComparison.OrdinalIgnoreCase))
            {
                //Exclude lock files
                return false;
            }

            return true;
        }

        public virtual bool DefaultDirectoryFilter(DirectoryInfo directoryInfo)
        {
            // OldVersions is skipped whether hidden or not; "_V" is skipped only when it is
            // hidden.
            if (directoryInfo.Name.Equals("OldVersions", StringComparison.OrdinalIgnoreCase)
                || (directoryInfo.Attributes.HasFlag(FileAttributes.Hidden) &&
                    directoryInfo.Name.Equals("_V", StringComparison.OrdinalIgnoreCase)))
            {
                //Anything that's in OldVersions is considered 
                //not-worthy of showing to the user.  Any hidden directories
                //named '_V' are also skipped.
                return false;
            }

            if (IsLibraryPath(directoryInfo))
            {
                //Skip any library locations
                return false;
            }

            return true;
        }


        private bool AssemblyFileFilter(System.IO.FileInfo file)
        {
            if (!DefaultFileFilter(file))
            {
                return false;
            }

            // Each filter asks GetListForFile, so a file is shown only in the list its type maps
            // to.
            return this.GetListForFile(file) == this.assemblyFileList;
        }


        private bool DrawingFileFilter(System.IO.FileInfo file)
        {
            if (!DefaultFileFilter(file))
            {
                return false;
            }

            return this.GetListForFile(file) == this.drawingFileList;
        }


        private bool PartFileFilter(System.IO.FileInfo file)
        {
            if (!DefaultFileFilter(file))
            {
                return false;
            }

            return this.GetListForFile(file) == this.partFileList;
        }


        private bool OtherFileFilter(System.IO.FileInfo file)
        {
            if (!DefaultFileFilter(file))
            {
                return false;
            }

            // This test differs from the other three, which use GetListForFile. A type that
            // reaches GetListForFile's default branch but is not kUnknownFileType passes none of
            // the four filters.
            return iCopyUtil.GetInventorFileType(file) == FileTypeEnum.kUnknownFileType;
        }


        /// <summary>
        /// The paths must be cached before populating, because the directory filter reads
        /// m_libraries and population reads WorkspacePath.
        /// </summary>
        public void SetActiveProject(FileLocations fileLocations)
        {
            //Update the local cache
            this.UpdateWorkspacePaths(fileLocations);

            //Populate the UI
            this.PopulateFileLists();
        }


        /// <summary>
        /// Takes the project file paths (e.g. .ipj) provided by Inventor
        /// and couches them as objects that are easier to consume
        /// by our code.
        /// </summary>
        /// <param name="oFileLocations"></param>
        private void UpdateWorkspacePaths(FileLocations oFileLocations)
        {
            m_projectFilePath = null;
            m_workspacePath = null;
            // Both fields share one empty dictionary until the try block replaces them. If the
            // call is skipped or fails, IsLibraryPath matches nothing.
            m_libraries = m_workgroups = new Dictionary<string, DirectoryInfo>();

            // With no FileLocations the workspace stays null, so PopulateFileLists clears the
            // lists and shows nothing.
            if (oFileLocations == null) { 
                //Failsafe for the free version of Inventor
                //which does not have projects
                return; 
            }

            // A failure partway leaves the fields assigned before it in place; later ones keep
            // their reset values.
            try
            {
                m_projectFilePath = new FileInfo(oFileLocations.FileLocationsFile);
                m_workspacePath = new DirectoryInfo(oFileLocations.Workspace);
                m_libraries = oFileLocations.GetProjectLibraries();
                m_workgroups = oFileLocations.GetProjectWorkgroups();
            }
            catch (Exception) {
                //Even if we get an exception, just leave everything
                //unset since we don't really care.
            }
        }

        public DirectoryInfo WorkspacePath
        {
            get { return m_workspacePath; }
        }

        public FileInfo ProjectFilePath
        {
            get { return m_projectFilePath; }
        }


        private DirectoryInfo ContentCenterPath
        {
            get
            {
                DirectoryInfo dirInfo;
                // Returns null when the project has no library with this exact alias.
                if (m_libraries.TryGetValue("Content Center Files", out dirInfo))
                {
                    return dirInfo;
                }

                return null;
            }
        }


        private IDictionary<string, DirectoryInfo> Libraries
        {
            get { return m_libraries; }
        }

        private IDictionary<string, DirectoryInfo> WorkGroups
        {
            get { return m_workgroups; }
        }

        internal bool IsLibraryPath(DirectoryInfo di)
        {
            return this.IsLibraryPath(di.FullName);
        }

        internal bool IsLibraryPath(string path)
        {
            //If the path provided starts with any of the library
            //paths we know of, then return true.
            foreach (DirectoryInfo library in m_libraries.Values)
            {
                // Case-insensitive prefix match: the library folder itself and everything under it
                // are excluded.
                string libraryPath = library.FullName.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                if (path.Equals(libraryPath, StringComparison.OrdinalIgnoreCase)
                    || path.StartsWith(libraryPath + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }


        private void AddRootDirectoryToFileLists(DirectoryInfo rootDir)
        {
            foreach (FileSelectionTreeView list in this.AllFileLists)
            {
                list.SetRootDirectory(rootDir);
            }
        }


        private void BeginUpdateFileLists()
        {
            foreach (FileSelectionTreeView list in this.AllFileLists)
            {
                list.BeginUpdate();
            }
        }

        private void EndUpdateFileLists()
        {
            foreach (FileSelectionTreeView list in this.AllFileLists)
            {
                list.EndUpdate();
            }
        }


        private FileSelectionTreeView GetListForFile(FileInfo fi)
        {
            switch (iCopyUtil.GetInventorFileType(fi))
            {
                case FileTypeEnum.kAssemblyFileType:
                    return this.assemblyFileList;
                case FileTypeEnum.kDrawingFileType:
                // Presentations share the drawing list.
                case FileTypeEnum.kPresentationFileType:
                    return this.drawingFileList;
                case FileTypeEnum.kPartFileType:
                    return this.partFileList;
                default:
                    return this.otherFileList;
            }
        }


        private IEnumerable<FileSelectionTreeView> AllFileLists
        {
            get
            {
                // Inventor lists come first, then the other-files list.
                return this.InventorFileLists.Concat(this.OtherFileLists);
            }
        }


        private IEnumerable<FileSelectionTreeView> InventorFileLists
        {
            get
            {
                // This order sets the order of SelectedInventorFiles: drawings, then assemblies,
                // then parts.
                return new[] { this.drawingFileList, this.assemblyFileList, this.partFileList };
            }
        }


        private IEnumerable<FileSelectionTreeView> OtherFileLists
        {
            get
            {
                return new[] { this.otherFileList };
            }
        }

        #region FileCheckedChanged event

        /// <summary>
        /// Occurs when a file check box has been toggled.
        /// </summary>
        public event EventHandler<FileCheckedEventArgs> FileCheckedChanged;

        /// <summary>
        /// Raises the <see cref="FileCheckedChanged" /> event.
        /// </summary>
        /// <param name="sender">The control raising the <see cref="FileCheckedChanged" /> event.</param>
        /// <param name="e">A <see cref="FileCheckedEventArgs" /> that was provided with the event.</param>
        private void OnFileCheckedChanged(object sender, FileCheckedEventArgs e)
        {
            if (this.FileCheckedChanged != null)
            {
                // The event is raised with this control as sender, not the inner tree that fired
                // it.
                this.FileCheckedChanged(this, e);
            }
        }

        #endregion
    }


    #region Extensions
    static class ProjectExtensions
    {
        internal static Dictionary<string, DirectoryInfo> GetProjectLibraries(this FileLocations oFileLocations)
        {
            //Using this Inventor method which takes a set of parallel arrays, takes care of the type marshalling
            string[] libraryAliases = new string[] { string.Empty };
            // The ref parameters need non-null arrays. Only the first libraryCount entries are
            // read afterwards.
            string[] libraryPaths = new string[] { string.Empty };
            int libraryCount = 0;

            //Fills in the values of the array automagically
            oFileLocations.Libraries(out libraryCount, ref libraryAliases, ref libraryPaths);

            var oLibraries = new Dictionary<string, System.IO.DirectoryInfo>(libraryCount);

            //Using the array of files and directory paths, create DirectoryInfo objects
            //to be used later.
            for (int index = 0; index < libraryCount; index++)
            {
                // A repeated alias overwrites the earlier entry. A count of zero gives an empty
                // dictionary.
                oLibraries[libraryAliases[index]] = new DirectoryInfo(libraryPaths[index]);
            }

            return oLibraries;
        }

        internal static Dictionary<string, DirectoryInfo> GetProjectWorkgroups(this FileLocations oFileLocations)
        {
            //Using this Inventor method which takes a set of parallel arrays, takes care of the type marshalling
            string[] libraryAliases = new string[] { string.Empty };
            string[] libraryPaths = new string[] { string.Empty };
            int libraryCount = 0;

            //Fills in the values of the array automagically
            oFileLocations.Workgroups(out libraryCount, ref libraryAliases, ref libraryPaths);

            // Holds workgroups despite the variable name; duplicate aliases overwrite as above.
            var oLibraries = new Dictionary<string, DirectoryInfo>(libraryCount);

            //Using the array of files and directory paths, create DirectoryInfo objects
            //to be used later.
            for (int index = 0; index < libraryCount; index++)
            {
                oLibraries[libraryAliases[index]] = new DirectoryInfo(libraryPaths[index]);
            }

            return oLibraries;
        }
    }
    #endregion
}
