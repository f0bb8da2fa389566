using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Autodesk.UIModel.Util
{
    /// <summary>
    /// Holds one in-memory copy of the settings file, laid out as CommandSettings &gt;
    /// SharedOptions and Commands &gt; Command[PanelId] &gt; presets, dropdown options and
    /// Customizations. Changes collect in the pending fields and reach disk only through
    /// _SaveAllCommandSettings.
    /// </summary>
    public class CmdSettingsCoordinator // Singleton of class
    {
        #region Fields
        private static CmdSettingsCoordinator _instance;
        /// <summary>
        /// Cache for command settings - presets and list of dropdown menu items for a
        /// single command. Properties of menu items and presets are updated when user
        /// close a command. During the process, new child elements may be appended into
        /// _PendingPresetSettingNode and _PendingDropdownSettingNode.
        /// </summary>
        private XmlElement _PendingPresetSettingNode;
        private XmlElement _PendingDropdownSettingNode;
        /// <summary>
        /// Children of a separately generated element, imported into _XmlDocument at save time.
        /// Null means the saved SharedOptions are left untouched.
        /// </summary>
        private XmlNodeList _PendingSharedSettingNodes;

        private const string XML_ROOT_NAME               = "CommandSettings";
        private const string XML_2LEVEL_COMMANDS_NAME    = "Commands";
        private const string XML_2LEVEL_SHARED_NAME      = "SharedOptions";
        private const string XML_3LEVEL_COMMAND_NAME     = "Command";
        public  const string XML_PANEL_ID                = "PanelId";
        private const string XML_PRESETS                 = "Presets";
        public  const string XML_OPTIONS                 = "Options";
        public  const string XML_OPTIONS_VALUE           = "Value";
        public  const string XML_DROPDOWN_MENU_ROOT      = "DROPDOWN_ROOT";
        public  const string XML_VERSION                 = nameof(Version);
        public  const string XML_CUSTOMIZATIONS          = "Customizations";
        private const string MIGRATION_BAK_FILENAME_SUFFIX = ".2019bak";

        /// <summary>
        /// The Synchronized getter lets only one thread run it at a time, so the instance is
        /// created once.
        /// </summary>
        public static CmdSettingsCoordinator Instance
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (_instance == null)
                {
                    _instance = new CmdSettingsCoordinator();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Serialises LoadCmdSettings with LoadAndAppendPresetsSettingsTo. Other members read
        /// _XmlDocument without it.
        /// </summary>
        private readonly object _xmlDocLoadLock = new object();
        #endregion

        #region Constructor
        private CmdSettingsCoordinator()
        {
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Rereads the file on every call and replaces the in-memory document. Pending cached nodes
        /// are kept. A missing or unparseable file yields a fresh empty structure and still returns
        /// true.
        /// </summary>
        public bool LoadCmdSettings()
        {
            lock (_xmlDocLoadLock)
            {
                try
                {
                    // Try to load setting file, otherwise start with an empty document
                    if (!_LoadXML())
                    {
                        _XmlDocument = _CreateEmptyXmlFile();
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Load xml content in destination file in to XmlDocument
        /// </summary>
        /// <returns>Returns fail if destination is not valid</returns>
        private bool _LoadXML()
        {
            try
            {
                // Do nothing if settings file doesn't exist
                if (!File.Exists(AdUIConfig.CommandSettingsFile))
                {
                    return false;
                }

                // Assigned before Load, so a parse failure leaves a new empty document here, which
                // the caller then replaces.
                _XmlDocument = new XmlDocument();
                _XmlDocument.Load(AdUIConfig.CommandSettingsFile);

                // Files without SharedOptions get the default block added in memory. It reaches
                // disk with the next save.
                if (_GetRootElement(XML_2LEVEL_SHARED_NAME) == null)
                {
                    if (_XmlDocument.DocumentElement != null)
                    {
                        CreateSharedElement(_XmlDocument);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        private XmlDocument _CreateEmptyXmlFile()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement root = xmlDocument.CreateElement(XML_ROOT_NAME);
            // The root must be in place first, because CreateSharedElement prepends to
            // DocumentElement. The result is SharedOptions followed by Commands, not yet written
            // to disk.
            xmlDocument.AppendChild(root);

            CreateSharedElement(xmlDocument);
            XmlElement commands = xmlDocument.CreateElement(XML_2LEVEL_COMMANDS_NAME);
            root.AppendChild(commands);

            return xmlDocument;
        }

        private XmlDocument _XmlDocument { get; set; }

        /// <summary>
        /// Caches the dropdown state, then writes everything pending plus commandCustomizations to
        /// disk. Presets are included only if they were already cached through SavePresetsSettings.
        /// </summary>
        public bool SaveAllCommandSettings(UIMCmdPanel panel, string commandCustomizations)
        {
            if (panel == null || string.IsNullOrEmpty(panel.CommandId))
            {
                return false;
            }

            // Append new entries into to cache
            _CacheDropdownMenuSettings(panel);

            return _SaveAllCommandSettings(panel.CommandId, commandCustomizations, true);
        }

        /// <summary>
        /// With persist false the document changes only in memory. Migration uses this so it can
        /// write once after many commands.
        /// </summary>
        private bool _SaveAllCommandSettings(string commandId, string commandCustomizations, bool persist)
        {
            if (string.IsNullOrEmpty(commandId))
            {
                return false;
            }

            if (_XmlDocument == null)
            {
                return false;
            }

            XmlElement sharedSettings = _GetRootElement(XML_2LEVEL_SHARED_NAME);
            // Shared options are replaced wholesale, never merged.
            if (sharedSettings != null && _PendingSharedSettingNodes != null)
            {
                sharedSettings.RemoveAll();
                foreach (XmlElement childNode in _PendingSharedSettingNodes)
                {
                    // Pending nodes belong to other documents, and AppendChild throws
                    // ArgumentException for a node owned elsewhere, hence ImportNode.
                    if (_XmlDocument.ImportNode(childNode, true) is XmlElement newNode)
                    {
                        sharedSettings.AppendChild(newNode);
                    }
                }
            }

            XmlElement commandXml = _GetCommandElement(commandId);
            if (commandXml != null)
            {
                // If the command setting exists, append/update the preset and
                // dropdown menu nodes onto the specified node. Existing child nodes
                // under the specified node may be removed from the node if the type
                // of the new node is the same as the old one.
                XmlNodeList childNodes = commandXml.ChildNodes;
                List<XmlElement> replacingChildNodes = new List<XmlElement>() { _PendingPresetSettingNode, _PendingDropdownSettingNode };
                foreach (XmlElement replacingChildNode in replacingChildNodes)
                {
                    if (replacingChildNode == null)
                    {
                        continue;
                    }

                    string nodeName = replacingChildNode.Name;

                    // Remove the node if there already exists a node with the
                    // same name
                    foreach (XmlNode childNode in childNodes)
                    {
                        // Names compare case-insensitively and only the first match is removed.
                        // The replacement is appended at the end, so it moves after the other
                        // children.
                        if (childNode is XmlElement elementNode
                            && string.Equals(nodeName, elementNode.Name, StringComparison.CurrentCultureIgnoreCase))
                        {
                            commandXml.RemoveChild(childNode);
                            break;
                        }
                    }

                    // Insert the new node
                    if (_XmlDocument.ImportNode(replacingChildNode, true) is XmlElement newNode)
                    {
                        commandXml.AppendChild(newNode);
                    }
                }
            }
            else
            {
                // If the command setting doesn't exists, create a new node for
                // {commandId}, and append the preset and dropdown node onto the
                // created node. The new created node get appended onto the
                // command list
                XmlElement commandList = _GetRootElement(XML_2LEVEL_COMMANDS_NAME);
                if (commandList == null)
                {
                    // Returns before the cache is cleared, so pending nodes survive for a later
                    // call.
                    return false;
                }

                XmlElement newCommandNode = _XmlDocument.CreateElement(XML_3LEVEL_COMMAND_NAME);
                newCommandNode.SetAttribute(XML_PANEL_ID, commandId);
                commandList.AppendChild(newCommandNode);

                List<XmlElement> replacingChildNodes = new List<XmlElement>() { _PendingPresetSettingNode, _PendingDropdownSettingNode };
                foreach (XmlElement replacingChildNode in replacingChildNodes)
                {
                    if (replacingChildNode == null)
                    {
                        continue;
                    }
                    if (_XmlDocument.ImportNode(replacingChildNode, true) is XmlElement newNode)
                    {
                        newCommandNode.AppendChild(newNode);
                    }
                }

                commandXml = newCommandNode;
            }

            // A malformed customizations string throws from LoadXml. The exception leaves this
            // method before the cache is cleared.
            _EmbedCommandCustomizations(commandXml, commandCustomizations);

            // Clear cache
            _PendingPresetSettingNode = null;
            _PendingDropdownSettingNode = null;
            _PendingSharedSettingNodes = null;

            // Save to destination if necessary
            if (persist)
            {
                try
                {
                    // The cache is already cleared, so a failed save returns false and the changes
                    // exist only in memory.
                    _XmlDocument.Save(AdUIConfig.CommandSettingsFile);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes only the first Customizations child. The string's root element is appended as it
        /// is, so it must be named Customizations for RetrieveCommandCustomizations to find it
        /// again. Null or empty input just removes the old element.
        /// </summary>
        private void _EmbedCommandCustomizations(XmlElement commandXml, string commandCustomizations)
        {
            // Remove the node if there already exists a node with the
            // same name
            XmlElement oldNode = commandXml[XML_CUSTOMIZATIONS];
            if (oldNode != null)
            {
                commandXml.RemoveChild(oldNode);
            }

            if (!string.IsNullOrEmpty(commandCustomizations))
            {
                XmlDocument insertMe = new XmlDocument();
                insertMe.LoadXml(commandCustomizations);
                var oldNode_ = insertMe.DocumentElement;
                var imported = _XmlDocument.ImportNode(oldNode_, true);
                commandXml.AppendChild(imported);
            }
        }

        /// <summary>
        /// Requires LoadCmdSettings to have run and panelId to be non-null. The returned OuterXml
        /// is the form SaveAllCommandSettings takes back.
        /// </summary>
        public string RetrieveCommandCustomizations(string panelId)
        {
            {
                XmlElement item = _GetCommandElement(panelId);
                if (item == null) return null;

                // No customizations exist
                XmlElement customizations = item[XML_CUSTOMIZATIONS];
                if (customizations == null) return null;

                return customizations.OuterXml;
            }
        }

        /// <summary>
        /// Cache dropdown menu settings for the specified panel. The caching
        /// will append or update cache if corresponding setting exists
        /// </summary>
        private bool _CacheDropdownMenuSettings(UIMCmdPanel panel)
        {
            if (_XmlDocument == null || panel == null || panel.DropdownMenuGroup == null)
            {
                return false;
            }

            // 1. Update cache
            _PendingDropdownSettingNode = panel.DropdownMenuGroup.GenerateXmlElement(false);
            if (_PendingDropdownSettingNode == null)
            {
                return false;
            }
            // Records OptionVersion alongside the cached options.
            _PendingDropdownSettingNode.SetAttribute(XML_VERSION, panel.OptionVersion.ToString());

            // The true argument yields the shared options. When it returns null,
            // _PendingSharedSettingNodes keeps its previous value.
            XmlElement item = panel.DropdownMenuGroup.GenerateXmlElement(true);
            if (item != null)
            {
                _PendingSharedSettingNodes = item.ChildNodes;
            }
            return true;
        }

        /// <summary>
        /// Load all dropdown menu items into xmlNode, any custom added item won't be loaded
        /// </summary>
        public bool LoadDropdownMenuSettings(string commandId, XmlElement rootNode)
        {
            // Returns true even on null input or an unknown command, so callers still go on to the
            // shared options. Only the first Options child is copied.
            if (_XmlDocument == null || commandId == null || rootNode == null)
            {
                return true;
            }

            XmlElement child = _GetCommandElement(commandId);
            if (child == null)
            {
                return true;
            }
            foreach (XmlElement childNode in child.ChildNodes)
            {
                if (XML_OPTIONS.Equals(childNode.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (rootNode.OwnerDocument.ImportNode(childNode, true) is XmlElement importedChild)
                    {
                        rootNode.AppendChild(importedChild);
                    }
                    break;
                }
            }
            return true;
        }

        private void _LoadGlobalDropdownMenuSettings(XmlElement rootNode)
        {
            // Shared options are appended after the command's own options, under the same root.
            XmlElement item = _GetRootElement(XML_2LEVEL_SHARED_NAME);
            if (item != null)
            {
                foreach (XmlElement childNode in item.ChildNodes)
                {
                    if (rootNode.OwnerDocument.ImportNode(childNode, true) is XmlElement importedChild)
                    {
                        rootNode.AppendChild(importedChild);
                    }
                }
            }
        }

        /// <summary>
        /// Load states of checkable context menu items from XmlStore
        /// </summary>
        public bool LoadCheckStateFromXml(UIMCmdPanel panel)
        {
            UIMContextMenuGroup menuGroup = panel.DropdownMenuGroup;
            if (menuGroup == null)
            {
                return false; // this panel doesn't have context menu
            }

            // Rereads the settings file from disk on every call.
            if (!LoadCmdSettings())
            {
                return false;
            }

            XmlDocument xmlDocument = new XmlDocument();
            XmlElement rootNode = xmlDocument.CreateElement(XML_DROPDOWN_MENU_ROOT);

            if (LoadDropdownMenuSettings(panel.CommandId, rootNode))
            {
                // Shared options come after the command's options, and the walk applies them in
                // document order. So a shared entry with the same name as a command option wins.
                _LoadGlobalDropdownMenuSettings(rootNode);

                _LoadCheckStateFromXml(rootNode, menuGroup);
            }

            return true;
        }

        /// <summary>
        /// Only items directly in menuGroup.Items are matched, comparing element name to Id
        /// case-insensitively. Value "True" in any case checks the item. Any other text, such as
        /// "1", unchecks it.
        /// </summary>
        private void _LoadCheckStateFromXml(XmlElement xmlElement, UIMContextMenuGroup menuGroup)
        {
            // Check to see if #xmlElement presents an item (UIMItem) in #menuGroup. If so, update it's check state
            if (xmlElement.HasAttribute(XML_OPTIONS_VALUE))
            {
                var item = menuGroup.Items.FirstOrDefault(x => string.Equals(xmlElement.Name, x.Id, StringComparison.CurrentCultureIgnoreCase)) as UIMContextMenuItem;
                if (item != null && item.IsCheckable)
                {
                    string s = xmlElement.GetAttribute(XML_OPTIONS_VALUE);
                    item.IsChecked = string.Equals(s, "True", StringComparison.CurrentCultureIgnoreCase);
                }
            }

            // Continue searching child elements until no child node exists
            foreach (var childNode in xmlElement.ChildNodes)
            {
                if (childNode is XmlElement childElement)
                {
                    _LoadCheckStateFromXml(childElement, menuGroup);
                }
            }
        }

        /// <summary>
        /// Appends/replaces preset element with { panelId } to presets container
        /// </summary>
        public bool SavePresetsSettings(string panelId, XmlElement rootNode)
        {
            if (_XmlDocument == null || panelId == null || rootNode == null)
            {
                return false;
            }

            // Copies into a throwaway document so later edits to the caller's node do not alter
            // the cache. Nothing is written here, and a second call replaces the pending preset.
            if (new XmlDocument().ImportNode(rootNode, true) is XmlElement newNode)
            {
                if (newNode.HasAttribute(XML_PANEL_ID))
                {
                    // Remove panel id, which is no longer needed in the setting file
                    newNode.RemoveAttribute(XML_PANEL_ID);
                }

                _PendingPresetSettingNode = newNode;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Load preset setting for { panelId } and append into #rootNode
        /// </summary>
        public bool LoadAndAppendPresetsSettingsTo(XmlElement rootNode, string commandId)
        {
            // Returns true only when a Presets child was found and appended. Only the first one is
            // used.
            lock (_xmlDocLoadLock)
            {
                if (_XmlDocument == null || commandId == null || rootNode == null)
                {
                    return false;
                }

                XmlElement child = _GetCommandElement(commandId);
                if (child == null)
                {
                    return false;
                }
                foreach (XmlElement childNode in child.ChildNodes)
                {
                    if (XML_PRESETS.Equals(childNode.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Append new node
                        if (rootNode.OwnerDocument.ImportNode(childNode, true) is XmlElement importedChild)
                        {
                            // Add panel id to the element to help load preset from the setting file.
                            // Reason of adding panel id to each panel, not to any panel container is that
                            // many panels are not nested into any container
                            importedChild.SetAttribute(XML_PANEL_ID, commandId);

                            rootNode.AppendChild(importedChild);
                            return true;
                        }
                        break;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Migrate legacy settings files (same file before 2019) in Appdata folder into current 
        /// configuration file
        /// </summary>
        /// <param name="xmlDocument"> Source to copy </param>
        internal bool MigratePresetsSettings(XmlDocument xmlDocument)
        {
            // Returns false only for a null document or a missing legacy file. Any later exception
            // is swallowed and true is returned.
            if (xmlDocument == null || !File.Exists(AdUIConfig.PresetSettingsFile))
            {
                return false;
            }

            try
            {
                // 1. Import legacy setting into current setting files
                foreach (XmlElement item in xmlDocument.DocumentElement.ChildNodes)
                {
                    // Only process elements with attribute specified
                    if (item == null || !item.HasAttribute(XML_PANEL_ID) || item.GetAttribute(XML_PANEL_ID).Length == 0)
                    {
                        continue;
                    }

                    // Force overwriting since 2019 release. Presets setting files at 
                    // AppData can be customized by user, which may override default
                    // preset setting file distributed with each software package
                    string commandId = item.GetAttribute(XML_PANEL_ID);
                    // The whole existing Command element is dropped, including its options and
                    // customizations, not only its presets.
                    XmlElement oldNode = _GetRootElement(XML_2LEVEL_COMMANDS_NAME);
                    // Removing a child during this loop works only because of the break right
                    // after it.
                    foreach (XmlElement childNode in oldNode.ChildNodes)
                    {
                        if (childNode != null && childNode.HasAttribute(XML_PANEL_ID)
                            && string.Equals(commandId, childNode.GetAttribute(XML_PANEL_ID), StringComparison.CurrentCultureIgnoreCase))
                        {
                            oldNode.RemoveChild(childNode);
                            break;
                        }
                    }

                    // Save preset onto the in-mem xml doc. No file IO will be taken place
                    SavePresetsSettings(commandId, item);
                    // With persist false, the disk write happens once after the loop.
                    _SaveAllCommandSettings(commandId, null, false);
                }

                // Write in-mem xml document to the hard drive before proceeding
                if (_XmlDocument != null)
                {
                    // If this save throws, the backup and delete below are skipped and the legacy
                    // file stays, so migration runs again next time.
                    _XmlDocument.Save(AdUIConfig.CommandSettingsFile);
                }

                // 2. Backup and delete old file
                string bakFileName = Path.GetFileName(AdUIConfig.PresetSettingsFile) + MIGRATION_BAK_FILENAME_SUFFIX;
                string dstDir      = Path.GetDirectoryName(AdUIConfig.PresetSettingsFile);
                // Overwrites any existing backup. The legacy file is deleted only after the copy
                // succeeds.
                File.Copy(AdUIConfig.PresetSettingsFile, Path.Combine(dstDir, bakFileName), true);
                File.Delete(AdUIConfig.PresetSettingsFile);
            }
            catch
            {
                // Ignore this exception
            }
            return true;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Uses an exact, case-sensitive name match, unlike the case-insensitive PanelId lookup.
        /// _XmlDocument must be non-null. Every child of the root must be an element, or the
        /// foreach cast throws InvalidCastException.
        /// </summary>
        private XmlElement _GetRootElement(string elementName)
        {
            if (_XmlDocument.DocumentElement == null)
            {
                return null;
            }

            XmlNodeList childNodes = _XmlDocument.DocumentElement.ChildNodes;

            if (childNodes.Count == 0)
            {
                return null;
            }

            foreach (XmlElement x in childNodes)
            {
                if (x.Name == elementName)
                {
                    return x;
                }
            }
            return null;
        }

        /// <summary>
        /// The first Command whose PanelId matches case-insensitively wins. commandId must be
        /// non-null.
        /// </summary>
        private XmlElement _GetCommandElement(string commandId)
        {
            XmlElement commandList = _GetRootElement(XML_2LEVEL_COMMANDS_NAME);
            if (commandList == null)
            {
                return null;
            }

            XmlElement result = null;

            foreach (XmlElement child in commandList.ChildNodes)
            {
                if (child.HasAttribute(XML_PANEL_ID)
                    && commandId.Equals(child.GetAttribute(XML_PANEL_ID), StringComparison.CurrentCultureIgnoreCase))
                {
                    result = child;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the default ENTER_COMMITS_COMMAND with Value "True". PrependChild keeps
        /// SharedOptions ahead of Commands, and doc must already have a root element.
        /// </summary>
        private void CreateSharedElement(XmlDocument doc)
        {
            var rootNode = doc.CreateElement(XML_2LEVEL_SHARED_NAME);

            // Save default option value
            var enterCommitsCommandNode = doc.CreateElement("ENTER_COMMITS_COMMAND");
            rootNode.AppendChild(enterCommitsCommandNode);

            enterCommitsCommandNode.SetAttribute(XML_OPTIONS_VALUE, true.ToString());

            doc.DocumentElement.PrependChild(rootNode);
        }
        #endregion
    }
}
