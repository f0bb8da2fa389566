/*
 * Keeps one Inventor button definition per external rule file and keeps that set in step with
 * file-system events. Buttons live in a case-insensitive map paired with a root. The key is the
 * rule path relative to its standard root folder, or the path as given with an empty root for
 * manually added rules. The lazily created singleton subscribes to rule and icon events in its
 * constructor, and CreateCommands performs the first full build once. After that, the handlers
 * add, remove and recreate entries and refresh icons, while icon changes are mapped back to a rule
 * through ButtonIconLoader's suffix scheme and forwarded to the browser dialog when open.
 * ImagingHelper separately turns an image into single-image ICO data with a PNG payload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.CommonUI.UI;
using iLogic.ExternalRules;
using iLogic.Resources;
using Inventor;
using stdole;
using Autodesk.InventorAddins.Common;
using File = System.IO.File;
using Path = System.IO.Path;

namespace iLogic.CustomButtonDefinition
{
    /// <summary>
    /// Pairs a button with the root folder that its map key is relative to. RootPath is settable,
    /// so an entry can move to a new root without the button being recreated.
    /// </summary>
    internal class ButtonDefinitionWithRootPath
    {
        internal string RootPath { get; set; }
        internal ButtonDefinition ButtonDefinition { get; }

        internal ButtonDefinitionWithRootPath(string rootPath, ButtonDefinition buttonDefinition)
        {
            RootPath = rootPath;
            ButtonDefinition = buttonDefinition;
        }
    }

    internal partial class ExternalRulesButtonManager
    {
        private static ExternalRulesButtonManager _instance;

        /// <summary>
        /// Set after the first build so that later CreateCommands calls do nothing; after that,
        /// changes arrive only through events.
        /// </summary>
        private bool _doneCreate;
        private IPictureDisp _defaultSmallIcon;
        private IPictureDisp _defaultLargeIcon;
        private int _totalCommandCount;

        /// <summary>
        /// Created on first access, and the constructor hooks all event handlers, so no updates are
        /// handled before then.
        /// </summary>
        internal static ExternalRulesButtonManager Instance => _instance ?? (_instance = new ExternalRulesButtonManager());

        /// <summary>
        /// Keys compare case-insensitively, so rule paths that differ only in case share one
        /// button.
        /// </summary>
        private readonly Dictionary<string, ButtonDefinitionWithRootPath> _buttonDefinitionMap =
            new Dictionary<string, ButtonDefinitionWithRootPath>(StringComparer.OrdinalIgnoreCase);

        private ExternalRulesButtonManager()
        {
            SetDefaultIcons();

            ExternalRuleFilesEvents.RuleAdded += OnRuleAdded;
            ExternalRuleFilesEvents.RuleRemoved += OnRuleRemoved;
            ExternalRuleFilesEvents.RuleRenamed += OnRuleRenamed;
            ExternalRuleFilesEvents.DirectoryRemoved += OnDirectoryRemoved;
            ExternalRuleFilesEvents.DirectoryRenamed += OnDirectoryRenamed;
            ExternalRuleFilesEvents.RulesReloaded += OnRulesReloaded;

            ButtonIconFilesEvents.RulesInstance.IconFileAdded += OnIconFileChange;
            ButtonIconFilesEvents.RulesInstance.IconFileRemoved += OnIconFileChange;
            ButtonIconFilesEvents.RulesInstance.IconFileModified += OnIconFileChange;
        }

        internal void CreateCommands()
        {
            if (_doneCreate)
            {
                return;
            }

            // When there are no rule files nothing is built, but the manager is still marked done.
            if (ExternalRuleFilesTree.ContainsFiles)
            {
                // Reset before the initial build.
                _totalCommandCount = 0;
                ExternalRuleFlatLists flatLists = ExternalRulesList.GetFlatLists();
                CreateCommands(flatLists);
            }

            _doneCreate = true;
        }

        /// <summary>
        /// Shared by the first build and by OnRulesReloaded.
        /// </summary>
        private void CreateCommands(ExternalRuleFlatLists flatLists)
        {
            foreach (var folder in flatLists.StandardFolders)
            {
                foreach (var fullPath in folder.FilePaths)
                {
                    // Standard-folder rules are keyed by ExtractRelativePath against their root,
                    // and that root is stored beside the button.
                    var relativePath = ExternalParsedRuleName.ExtractRelativePath(fullPath, folder.RootPath);
                    CreateRuleCommand(relativePath, folder.RootPath);
                }
            }

            foreach (var filePath in flatLists.ManuallyAdded)
            {
                // Manually added rules keep their path as given, with an empty root. Path.Combine
                // with an empty first part returns the path unchanged, so later lookups still
                // reach the file.
                CreateRuleCommand(filePath, string.Empty);
            }
        }

        /// <summary>
        /// Loads the built-in fallback pictures for the current theme; it runs again on every
        /// UpdateAllIcons so that a theme change is picked up.
        /// </summary>
        private void SetDefaultIcons()
        {
            if (!ThemeState.IsDarkTheme)
            {
                _defaultSmallIcon = PictureDispConverter.ToIPictureDisp(LightImages.addRule__Light_BG_);
                _defaultLargeIcon = PictureDispConverter.ToIPictureDisp(LightImages.addRule_32__Light_BG_);
                return;
            }

            _defaultSmallIcon = PictureDispConverter.ToIPictureDisp(DarkImages.addRule__Dark_BG_);
            _defaultLargeIcon = PictureDispConverter.ToIPictureDisp(DarkImages.addRule_32__Dark_BG_);
        }

        /// <summary>
        /// Starts from the defaults and replaces each size that has a custom file. Because
        /// GetOneSizeImage rescales whatever file it finds, a single file such as a.light.small.png
        /// fills both sizes. The defaults therefore remain only when no candidate file loads.
        /// </summary>
        private SmallAndLargeIcons GetIcons(string filePath, string rootPath)
        {
            var smallIcon = _defaultSmallIcon;
            var largeIcon = _defaultLargeIcon;

            var icons = ButtonIconLoader.GetAssociatedIcons(Path.Combine(rootPath, filePath), ThemeState.IsDarkTheme);
            if (icons.SmallIcon != null)
            {
                smallIcon = icons.SmallIcon;
            }

            if (icons.LargeIcon != null)
            {
                largeIcon = icons.LargeIcon;
            }

            return new SmallAndLargeIcons(smallIcon, largeIcon);
        }

        /// <summary>
        /// Defaults are reloaded before the loop so that buttons without custom icons also switch
        /// theme.
        /// </summary>
        internal void UpdateAllIcons()
        {
            SetDefaultIcons();

            foreach (var filePath in _buttonDefinitionMap.Keys)
            {
                UpdateButtonIcons(filePath);
            }
        }

        private void UpdateButtonIcons(string filePath)
        {
            if (_buttonDefinitionMap.TryGetValue(filePath, out var info))
            {
                var icons = GetIcons(filePath, info.RootPath);
                ButtonManagerUtils.UpdateButtonIcons(info.ButtonDefinition, icons);
            }
        }

        /// <summary>
        /// Prefixes the map key; for example, Sub\a.iLogicVb becomes iLogic.Rule:Sub\a.iLogicVb.
        /// </summary>
        private static string GetCommandInternalName(string filePath)
        {
            return "iLogic.Rule:" + filePath;
        }

        /// <summary>
        /// Deletes the Inventor definition before dropping the map entry. Unknown paths are
        /// ignored, so a second removal does nothing.
        /// </summary>
        private void RemoveButton(string filePath)
        {
            if (_buttonDefinitionMap.TryGetValue(filePath, out var info))
            {
                info.ButtonDefinition.Delete();
                _buttonDefinitionMap.Remove(filePath);
            }
        }

        private void OnRuleAdded(object sender, FileWatcherEventArgs e)
        {
            CreateRuleCommand(e.Path, e.RootPath);
        }

        private void OnRuleRemoved(object sender, FileWatcherEventArgs e)
        {
            RemoveButton(e.Path);
        }

        /// <summary>
        /// A rename is handled as removal of the old key followed by creation under the new one.
        /// </summary>
        private void OnRuleRenamed(object sender, FileWatcherRenameEventArgs e)
        {
            RemoveButton(e.Path);
            CreateRuleCommand(e.NewPath, e.RootPath);
        }

        private void OnDirectoryRenamed(object sender, FileWatcherRenameEventArgs e)
        {
            var folderPath = e.Path;
            // The folder gets a trailing separator (Sub becomes Sub\) before each key is tested
            // with IsUnderFolder.
            var separator = Path.DirectorySeparatorChar.ToString();
            if (!folderPath.EndsWith(separator))
            {
                folderPath += separator;
            }

            // Matches are collected first because RemoveButton changes the dictionary, and
            // changing it while its keys are being enumerated would throw.
            var affected = new List<string>();
            foreach (var filePath in _buttonDefinitionMap.Keys)
            {
                if (ExternalParsedRuleName.IsUnderFolder(filePath, folderPath))
                {
                    affected.Add(filePath);
                }
            }

            foreach (var filePath in affected)
            {
                RemoveButton(filePath);
                var oldFullPath = Path.Combine(e.RootPath, filePath);
                var oldFolder = Path.Combine(e.RootPath, e.Path);
                var newFolder = Path.Combine(e.RootPath, e.NewPath);
                // Rebuilds the key. With root C:\R, folder Old renamed to New and key
                // Old\a.iLogicVb, the path C:\R\Old\a.iLogicVb becomes C:\R\New\a.iLogicVb and is
                // then made relative to the root again.
                var newRelativePath = ExternalParsedRuleName.ExtractRelativePath(oldFullPath.Replace(oldFolder, newFolder), e.RootPath);
                CreateRuleCommand(newRelativePath, e.RootPath);
            }
        }

        private void OnDirectoryRemoved(object sender, FileWatcherEventArgs e)
        {
            var folderPath = e.Path;
            var separator = Path.DirectorySeparatorChar.ToString();
            if (!folderPath.EndsWith(separator))
            {
                folderPath += separator;
            }

            // Matches are collected first for the same reason as in OnDirectoryRenamed.
            var affected = new List<string>();
            foreach (var filePath in _buttonDefinitionMap.Keys)
            {
                if (ExternalParsedRuleName.IsUnderFolder(filePath, folderPath))
                {
                    affected.Add(filePath);
                }
            }

            foreach (var filePath in affected)
            {
                RemoveButton(filePath);
            }
        }

        /// <summary>
        /// Reconciles the map with a fresh rule list. It builds key-to-root pairs for all current
        /// rules and deletes buttons whose key is no longer listed. It then runs the same creation
        /// pass as the initial build over the whole list.
        /// </summary>
        private void OnRulesReloaded(object sender, EventArgs e)
        {
            ExternalRuleFlatLists flatLists = ExternalRulesList.GetFlatLists();
            var ruleRoots = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var folder in flatLists.StandardFolders)
            {
                foreach (var fullPath in folder.FilePaths)
                {
                    var relativePath = ExternalParsedRuleName.ExtractRelativePath(fullPath, folder.RootPath);
                    ruleRoots[relativePath] = folder.RootPath;
                }
            }

            foreach (var filePath in flatLists.ManuallyAdded)
            {
                // Manually added entries use an empty root, matching CreateCommands; a later
                // duplicate key overwrites the earlier root.
                ruleRoots[filePath] = string.Empty;
            }

            var deleted = new List<string>();
            foreach (var filePath in _buttonDefinitionMap.Keys)
            {
                if (!ruleRoots.TryGetValue(filePath, out _))
                {
                    deleted.Add(filePath);
                }
            }

            foreach (var filePath in deleted)
            {
                RemoveButton(filePath);
            }

            CreateCommands(flatLists);
        }

        /// <summary>
        /// An absolute path with no root is first translated to a map key. For each standard folder
        /// reported as containing the file, the text after the folder and its separator is tried;
        /// folder C:\R and C:\R\Sub\a.iLogicVb give Sub\a.iLogicVb. The first such key present in
        /// the map is adopted with that folder as root; otherwise the absolute path itself is used
        /// as the key.
        /// </summary>
        internal void UpdateButtonAndBrowserIcons(string rulePath, string rootPath)
        {
            if (string.IsNullOrEmpty(rootPath) && Path.IsPathRooted(rulePath))
            {
                var fullPath = Path.GetFullPath(rulePath);
                foreach (var folder in ExternalRuleTree.GetStandardFoldersThatContainFile(rulePath))
                {
                    if (fullPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                    {
                        var relativePath = fullPath.Substring(folder.Length + 1);
                        if (_buttonDefinitionMap.ContainsKey(relativePath))
                        {
                            rulePath = relativePath;
                            rootPath = folder;
                            break;
                        }
                    }
                }
            }

            // Refreshes the button, then passes the browser dialog, if it is open, the full path
            // formed from the root and the key.
            UpdateButtonIcons(rulePath);

            IlogicBrowserTreeEditDialog browserDialog = iLogicBrowserDialogUtils.GetBrowserDialog();
            if (browserDialog != null)
            {
                if (!string.IsNullOrEmpty(rootPath))
                {
                    rulePath = Path.Combine(rootPath, rulePath);
                }

                browserDialog.UpdateCustomIcon(rulePath);
            }
        }

        /// <summary>
        /// When set to a full rule path, ShouldIgnoreEvent skips icon events for that rule.
        /// </summary>
        internal string RulePathToIgnore { get; set; }

        /// <summary>
        /// Rebuilds the full path from the root and the key and compares it case-insensitively; an
        /// empty RulePathToIgnore ignores nothing.
        /// </summary>
        private bool ShouldIgnoreEvent(string rulePath, string rootPath)
        {
            if (!string.IsNullOrEmpty(RulePathToIgnore))
            {
                if (!string.IsNullOrEmpty(rootPath))
                {
                    rulePath = Path.Combine(rootPath, rulePath);
                }

                if (string.Equals(rulePath, RulePathToIgnore, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private void OnIconFileChange(object sender, FileWatcherEventArgs e)
        {
            // Icon events with no matching rule, or for the ignored rule, change nothing.
            var rulePath = FindRulePath(e.Path, e.RootPath);
            if (rulePath != null && !ShouldIgnoreEvent(rulePath, e.RootPath))
            {
                UpdateButtonAndBrowserIcons(rulePath, e.RootPath);
            }
        }

        /// <summary>
        /// Returns the key of the rule whose directory equals the icon's directory and whose name
        /// matches with a theme and size suffix. The directory comparison is ordinal and
        /// case-sensitive. The search stops at the first such key, and if that entry's root differs
        /// from the event's root, null is returned.
        /// </summary>
        private string FindRulePath(string iconPath, string rootPath)
        {
            var iconDirectory = Path.GetDirectoryName(iconPath);
            var iconFileNameNoExtension = Path.GetFileNameWithoutExtension(iconPath);
            foreach (var filePath in _buttonDefinitionMap.Keys)
            {
                var ruleDirectory = Path.GetDirectoryName(filePath);
                if (string.Equals(iconDirectory, ruleDirectory) &&
                    ButtonIconLoader.MatchesFileName(Path.GetFileNameWithoutExtension(filePath), iconFileNameNoExtension))
                {
                    return string.Equals(_buttonDefinitionMap[filePath].RootPath, rootPath) ? filePath : null;
                }
            }

            return null;
        }

        /// <summary>
        /// Unknown keys do nothing. A warning is shown when the rule file no longer exists, and the
        /// full path and the active edit document are then passed to ExternalRuleRunner.
        /// </summary>
        private void ExecuteRule(string filePath)
        {
            if (!_buttonDefinitionMap.TryGetValue(filePath, out var info))
            {
                return;
            }

            var fullPath = Path.Combine(info.RootPath, filePath);
            var document = ButtonManagerUtils.GetActiveEditDocument();
            if (!File.Exists(fullPath))
            {
                MessageUtil.ShowWarningMessage(string.Format(CultureInfo.CurrentCulture, Autodesk.iLogic.Core.Resources.ExceptionMsgs.RunExternalRuleCannotFindTheRuleFile, string.Empty, fullPath));
            }

            ExternalRuleRunner.RunRule(fullPath, document);
        }
    }

    /// <summary>
    /// Converts an image into ICO data containing one entry, with the resized image stored as PNG.
    /// </summary>
    public static class ImagingHelper
    {
        /// <summary>
        /// Scales to size x size, or, with preserveAspectRatio, to width size and a height scaled
        /// by integer division; a 64x32 image at size 16 becomes 16x8. The PNG bytes follow a
        /// 6-byte header and one 16-byte directory entry, which gives the data offset of 22.
        /// Returns true once the data has been flushed to output.
        /// </summary>
        public static bool ConvertToIcon(Stream input, Stream output, int size = 16, bool preserveAspectRatio = false)
        {
            var inputBitmap = (Bitmap)Image.FromStream(input);
            if (inputBitmap != null)
            {
                // resize to the size we want
                int newWidth, newHeight;

                if (preserveAspectRatio)
                {
                    newWidth = size;
                    newHeight = inputBitmap.Height * size / inputBitmap.Width;
                }
                else
                {
                    newWidth = newHeight = size;
                }

                var newBitmap = new Bitmap(inputBitmap, new Size(newWidth, newHeight));
                if (newBitmap != null)
                {
                    // save the resized png into a memory stream for future use
                    using (var pngStream = new MemoryStream())
                    {
                        newBitmap.Save(pngStream, System.Drawing.Imaging.ImageFormat.Png);

                        // write the .ico file into the memory stream using BinaryWriter.
                        // see https://en.wikipedia.org/wiki/ICO_(file_format)
                        var iconWriter = new BinaryWriter(output);
                        if (output != null && iconWriter != null)
                        {
                            // 0-1 reserved, 0
                            iconWriter.Write((byte)0);
                            iconWriter.Write((byte)0);

                            // 2-3 image type, 1 = ico, 2 = cur
                            iconWriter.Write((short)1);

                            // 4-5 number of images
                            iconWriter.Write((short)1);

                            // image entry 1
                            // 0 image width
                            iconWriter.Write((byte)newWidth);
                            // 1 image height
                            iconWriter.Write((byte)newHeight);

                            // 2 number of colors
                            iconWriter.Write((byte)0);

                            // 3 reserved
                            iconWriter.Write((byte)0);

                            // 4-5 color planes
                            iconWriter.Write((short)0);

                            // 6-7 bits per pixel
                            iconWriter.Write((short)32);

                            // 8-11 size of image data
                            iconWriter.Write((int)pngStream.Length);

                            // 12-15 offset of image data
                            iconWriter.Write(6 + 16);

                            // write image data
                            // png data must contain the whole png data file
                            iconWriter.Write(pngStream.ToArray());

                            // The writer is flushed but not disposed, which leaves output open for
                            // the caller.
                            iconWriter.Flush();

                            return true;
                        }
                    }
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Opens the input with FileShare.ReadWrite so that a file still open for writing elsewhere
        /// can be read.
        /// </summary>
        public static bool ConvertToIcon(string inputPath, string outputPath, int size = 16, bool preserveAspectRatio = false)
        {
            using (FileStream inputStream = new FileStream(inputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (FileStream outputStream = new FileStream(outputPath, FileMode.OpenOrCreate))
            {
                return ConvertToIcon(inputStream, outputStream, size, preserveAspectRatio);
            }
        }

        /// <summary>
        /// Builds the ICO data in memory and rewinds it before constructing the Icon, since writing
        /// leaves the position at the end. Returns null when the conversion reports failure.
        /// </summary>
        public static System.Drawing.Icon ConvertToIcon(string inputPath, int size = 16, bool preserveAspectRatio = false)
        {
            using (FileStream inputStream = new FileStream(inputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var outputStream = new MemoryStream())
            {
                bool success = ConvertToIcon(inputStream, outputStream, size, preserveAspectRatio);
                outputStream.Seek(0, SeekOrigin.Begin);
                if (success)
                {
                    return new System.Drawing.Icon(outputStream);
                }
            }

            return null;
        }
    }
}
