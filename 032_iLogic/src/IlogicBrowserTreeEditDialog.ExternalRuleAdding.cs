/*
 * Adds external rule files to the external rules tree, either by choosing existing files or by
 * creating a new empty one. Both start in the directory of the selected tree node. Files are
 * recorded through AddAdditionalExternalRule, which puts them under the manually added root,
 * raises the rule-added event and saves the path in the shared options. A file created inside a
 * configured rule directory is left to the directory watchers.
 */
namespace iLogic
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Autodesk.iLogic.Common.Utility;
    using DevExpress.XtraTreeList.Nodes;
    using iLogic.ExternalRules;
    using iLogic.My.Resources;

    internal partial class IlogicBrowserTreeEditDialog
    {
        /// <summary>
        /// Extension set in the shared options; it decides which file type the dialogs list first.
        /// </summary>
        private string DefaultFileExtension
        {
            get { return StandardAddInServer.Instance.ShareableOptionsManager.Options.ExternalRuleDefaultExtension; }
        }

        /// <summary>
        /// Maps the default extension to a filter whose first entry matches it. Example: empty or
        /// ".iLogicVb" gives the iLogicVb-first filter, ".vb" the Vb-first one, and any other value
        /// the text-first one.
        /// </summary>
        private string FileFilter(string defaultExt)
        {
            if (string.IsNullOrEmpty(defaultExt) || defaultExt == ".iLogicVb")
            {
                return StringsA1.ExternalRuleFileFilter_iLogicVbFirst;
            }

            if (defaultExt == ".vb")
            {
                return StringsA1.ExternalRuleFileFilter_VbFirst;
            }

            return StringsA1.ExternalRulefileFilter_TxtFirst;
        }

        /// <summary>
        /// Uses the Inventor file dialog with multi-select. FilterIndex 1 picks the filter's first
        /// entry, which is the default extension.
        /// </summary>
        private void ChooseAndAddExternalRule()
        {
            string selectedDirectory = GetSelectedDirectory();

            Inventor.FileDialog fileDialog;
            StandardAddInServer.Instance.Application.CreateFileDialog(out fileDialog);
            fileDialog.DialogTitle = StringsA1.ExternalRuleFileSelectPrompt;
            fileDialog.Filter = FileFilter(DefaultFileExtension);
            fileDialog.FilterIndex = 1;
            fileDialog.FileName = string.Empty;
            fileDialog.InsertMode = false;
            fileDialog.MultiSelectEnabled = true;
            if (!string.IsNullOrEmpty(selectedDirectory))
            {
                fileDialog.InitialDirectory = selectedDirectory;
            }

            try
            {
                fileDialog.ShowOpen();
                // An empty FileName after the dialog also ends without adding anything.
                if (string.IsNullOrEmpty(fileDialog.FileName))
                {
                    return;
                }
            }
            catch (COMException)
            {
                // The dialog was canceled.
                return;
            }

            // With several files chosen, FileName holds their paths joined by '|'; each one is
            // added separately.
            foreach (string fileName in fileDialog.FileName.Split('|', StringSplitOptions.None))
            {
                AddAdditionalExternalRule(fileName);
            }

            // Setting the sort order again re-sorts the tree with the new nodes.
            TreeViewExternal.Columns[0].SortOrder = SortOrder.Ascending;
        }

        /// <summary>
        /// Returns the path picked in a save dialog, or null when canceled or empty. The dialog
        /// starts in the old file's folder if it is writable, else in the selected tree directory,
        /// else in the last used external rule directory.
        /// </summary>
        internal string GetNewRuleFilePath(string oldFilePath)
        {
            string initialDirectory;
            if (!string.IsNullOrWhiteSpace(oldFilePath))
            {
                string oldDirectory = new FileInfo(oldFilePath).DirectoryName;
                if (FileUtility.HaveWriteAccessToFolder(oldDirectory))
                {
                    initialDirectory = oldDirectory;
                }
                else
                {
                    initialDirectory = GetSelectedDirectory();
                }
            }
            else
            {
                initialDirectory = GetSelectedDirectory();
            }

            string newFilePath;
            using (var saveDialog = new SaveFileDialog())
            {
                saveDialog.Title = StringsA1.ExternalRuleFileCreatePrompt;
                saveDialog.Filter = FileFilter(DefaultFileExtension);
                saveDialog.FilterIndex = 1;
                if (!string.IsNullOrEmpty(initialDirectory))
                {
                    saveDialog.InitialDirectory = initialDirectory;
                }
                else if (!string.IsNullOrEmpty(Properties.Settings.Default.ExternalRuleCurrentDir))
                {
                    saveDialog.InitialDirectory = Properties.Settings.Default.ExternalRuleCurrentDir;
                }

                if (saveDialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                newFilePath = saveDialog.FileName;
                if (string.IsNullOrEmpty(newFilePath))
                {
                    return null;
                }
            }

            return newFilePath;
        }

        /// <summary>
        /// Creates a new rule file at a chosen path and shows it in the tree, or does nothing if no
        /// path is chosen.
        /// </summary>
        private void CreateExternalRule()
        {
            string filePath = GetNewRuleFilePath(null);
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            // Files in the watched directories are added to the tree by the watchers.
            bool isWatched = ExternalRuleTree.FileIsUnderExternalRuleDirectories(filePath);
            if (isWatched)
            {
                // EditOnCreate is set before the file is written, so the flag is in place when the
                // watchers react to the new file.
                directoryWatchers.EditOnCreate = true;
            }

            // An existing file picked in the save dialog is kept as it is.
            if (!File.Exists(filePath))
            {
                File.WriteAllText(filePath, string.Empty, Encoding.UTF8);
            }

            // Outside the configured directories, the file is added by hand and opened for editing
            // straight away.
            if (!isWatched)
            {
                TreeListNode ruleNode = AddAdditionalExternalRule(filePath);
                if (ruleNode is not null)
                {
                    SelectAndEditExternalRule(ruleNode);
                }

                TreeViewExternal.Columns[0].SortOrder = SortOrder.Ascending;
            }
        }

        /// <summary>
        /// Selects the node and opens the rule; the watchers call this for files created with
        /// EditOnCreate.
        /// </summary>
        private void SelectAndEditExternalRule(TreeListNode ruleTreeNode)
        {
            TreeViewExternal.SelectNode(ruleTreeNode);
            EditExternalRule(ruleTreeNode);
        }

        /// <summary>
        /// Returns null with no changes if the path is already in the saved list (exact string
        /// match). Otherwise it adds the node under its folder, raises OnRuleAdded with an empty
        /// directory, appends the path and saves the options. The last used directory is updated
        /// even for duplicates.
        /// </summary>
        internal TreeListNode AddAdditionalExternalRule(string fileName)
        {
            Properties.Settings.Default.ExternalRuleCurrentDir = Path.GetDirectoryName(fileName);

            var optionsManager = StandardAddInServer.Instance.ShareableOptionsManager;
            if (optionsManager.Options.ExternalRuleFilenames.Contains(fileName))
            {
                return null;
            }

            TreeListNode ruleNode = AddAdditionalRuleWithDirectory(AdditionalFilesRoot, fileName, true);
            ExternalRuleFilesEvents.OnRuleAdded(fileName, string.Empty);

            optionsManager.Options.ExternalRuleFilenames.Add(fileName);
            optionsManager.Save();
            return ruleNode;
        }
    }
}
