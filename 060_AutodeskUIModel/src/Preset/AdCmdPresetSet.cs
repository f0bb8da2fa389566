/*
 * Keeps a command's presets in an observable list behind a sorted view, tracks which one is
 * selected and whether its values are dirty, and writes settings and user presets to XML.
 * Initialize loads presets from a load result and hooks each preset's PropertyChanged so the
 * sorted view refreshes. It then builds the view, so it must run before selecting, sorting or
 * saving. Indexes from the indexer, FindIndexById and SelectedPresetIndex are positions in the
 * sorted view while a custom sort is active, and positions in the underlying list otherwise.
 * Built-in presets are kept in their own list and copied into or removed from the main list as
 * their visibility changes. Persist writes per-command settings to a settings document handed to a
 * coordinator, and writes user presets to a file in the presets folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Xml;
using Autodesk.UIModel.Util;
using System.Collections.ObjectModel;

namespace Autodesk.UIModel.Preset
{
    /// <summary>
    /// Collection of presets for a command, with selection, sorting and persistence.
    /// </summary>
    public sealed class AdCmdPresetSet : IDisposable, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Maximum size of a preset name.
        /// </summary>
        internal int PresetNamingMaxSize;

        //Constants
        internal const string DefaultPresetIdPropertyName = "DefaultPresetId";
        internal const string PersistablePropertyName = "Persistable";
        private string _DefaultPresetId = string.Empty;
        private bool _Persistable = true;

        /// <summary>
        /// Shared by every preset made through CreatePreset; Dispose disposes each definition and
        /// then drops the list.
        /// </summary>
        private IList<PresetDefinition> _Definitions;

        /// <summary>
        /// While true, SelectedPresetIndex changes do not raise PropertyChanged; it is set only for
        /// the length of the action passed to _NoNotifySelectedIndexChanged.
        /// </summary>
        private bool _IndexChangedInternally;

        internal const string SelectedIndexPropertyName = "SelectedPresetIndex";
        internal const string SelectedNamePropertyName = "SelectedName";
        internal const string SelectedImageUriPropertyName = "SelectedImageUri";
        private Uri _SelectedImageUri;

        internal const string OperationStatePropertyName = "OperationState";
        private EOperationState _operationState;
        private EOperationState _oldOperationState;
        #endregion

        #region Member Variables

        /// <summary>
        /// Stays null until Initialize gets at least one active built-in preset, so
        /// HasBuiltInPresets means "built-ins were loaded" and not "built-ins are shown".
        /// </summary>
        private ObservableCollection<AdCmdPreset> _BuiltInItems = null;
        /// <summary>
        /// Underlying list in insertion order; the sorted view wraps this same collection, and user
        /// presets are saved in this order rather than in view order.
        /// </summary>
        private ObservableCollection<AdCmdPreset> _Items = new ObservableCollection<AdCmdPreset>();
        #endregion

        #region Static methods

        /// <summary>
        /// Prefixed string that used to identify dirty preset item.
        /// </summary>
        public static string DirtyPrefix = "*";

        /// <summary>
        /// Built In Preset Unit
        /// </summary>
        public enum EBuiltInPresetUnits
        {
            eNone,
            eMetric,
            eImperial,
            eDoNotLoad
        }

        public enum EOperationState
        {
            eNone,
            eAdd,
            eRename,
            eSave,
            // The callers' name.
            Adding = eAdd,
        }

        public enum EPersistType
        {
            All,
            SettingOnly,
            UserPresets,
        }

        public enum EPresetState
        {
            eUndefined,
            eNormal,
            eNonApplicable
        }

        public enum EPresetStatus
        {
            NoPreset,
            NoDefaultPreset,
            LastUsedPreset,
            DefaultPreset,
            UseNoPreset,
        }

        /// <summary>
        /// Validation mode for command preset
        /// </summary>
        public enum EPresetValidationMode
        {
            eNever,
            eOnce,
            eAlways,
            eBeforeApply,
            // Names that callers use.
            eNone = eNever,
            eDisabled = eNever,
            OnApply = eBeforeApply,
        }

        public static string MRUPresetName => Module.PresetResource["MRUPresetName"] as string;

        public static string NoPresetName => Module.PresetResource["NoPresetName"] as string;

        public static UIMItem[] PresetMenuItems => Module.PresetResource["PresetSettingMenu"] as UIMItem[];
        #endregion

        #region Methods

        /// <summary>
        /// Only when dirty: puts back the plain selected name, which removes the dirty prefix, and
        /// then clears the flag.
        /// </summary>
        public void ClearDirty(bool bNotify = false)
        {
            if (Dirty)
            {
                RestorePresetName();

                Dirty = false;
            }

        }

        /// <summary>
        /// Marks the selected preset as edited and shows the prefixed name. It does nothing with no
        /// selection, while IgnoreDirty is set, or for the no-preset and sync entries.
        /// </summary>
        public void DirtyPreset()
        {
            if (SelectedPresetIndex == -1)
                return;

            if (IgnoreDirty == true)
                return;

            // The selected index is a view position, so the preset is read through the indexer
            // rather than from _Items.
            AdCmdPreset selectedPreset = this[SelectedPresetIndex];
            if (selectedPreset.IsNoPreset || selectedPreset.IsSyncPreset)
                return;

            // The last-used entry only becomes dirty when it refers to a built-in preset; a
            // missing reference makes the indexer return null for index -1, and the method
            // returns.
            if (selectedPreset.IsLastUsedPreset)
            {
                AdCmdPreset refPreset = this[FindIndexById(LastReferencePresetId)];
                if (refPreset == null || !refPreset.IsBuiltIn)
                    return;
            }

            if (!Dirty)
                Dirty = true;

            // Runs even when Dirty was already true; the name check inside stops a second prefix
            // from being added.
            UpdateSelecteNameThroughDirtyFlag();
        }

        /// <summary>
        /// Resets SelectedName to the selected preset's own name, which drops any dirty prefix
        /// shown in the selector.
        /// </summary>
        public void RestorePresetName()
        {
            if (SelectedPresetIndex == -1)
                return;

            string name = this[SelectedPresetIndex].Name;
            SelectedName = name;
        }

        /// <summary>
        /// Prefixes the shown name only when it still equals the plain preset name, ignoring case.
        /// For example, "Wall" becomes "*Wall", and a second call sees "*Wall" and leaves it
        /// unchanged.
        /// </summary>
        public void UpdateSelecteNameThroughDirtyFlag()
        {
            if (SelectedPresetIndex == -1)
                return;

            AdCmdPreset selectedPreset = this[SelectedPresetIndex];
            if (!Dirty)
                return;

            // Guards against prefixing twice, and against replacing a name that was set while
            // renaming or adding.
            if (!SelectedName.Equals(selectedPreset.Name, StringComparison.CurrentCultureIgnoreCase)) return;

            string name = selectedPreset.Name;
            // For the last-used entry, the shown name is built from the preset it refers to, such
            // as "*Wall" for a reference named "Wall".
            if (selectedPreset.IsLastUsedPreset)
            {
                AdCmdPreset refPreset = this[FindIndexById(LastReferencePresetId)];
                if (refPreset != null)
                    name = refPreset.Name;
            }

            SelectedName = DirtyPrefix + name;
        }

        /// <summary>
        /// Renames the fixed last-used entry after its reference preset. When the reference has
        /// been deleted, it points the entry back at its own id and uses the standard MRU name.
        /// </summary>
        public void UpdateLastUsedPresetName()
        {
            AdCmdPreset last = this[FindIndexById("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4")];
            if (last == null)
                return;

            // Resolved before the branches below, because a missing reference also resets
            // LastReferencePresetId.
            int lastRefIndex = FindIndexById(LastReferencePresetId);
            //original reference preset is deleted and no other reference available
            if (lastRefIndex < 0)
            {
                LastReferencePresetId = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";
                last.Name = AdCmdPresetSet.MRUPresetName;
                return;
            }

            // When the entry refers to itself, no other preset gives it a name, so it keeps the
            // MRU name.
            if (LastReferencePresetId.Equals("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4", StringComparison.CurrentCultureIgnoreCase))
                last.Name = AdCmdPresetSet.MRUPresetName;
            else
            {
                AdCmdPreset lastRef = this[lastRefIndex];
                // Compares setting values rather than identity. If the reference "Wall" differs in
                // any value, the entry is named "*Wall"; otherwise it is named "Wall".
                bool isDirty = !last.ValueEquals(lastRef);
                last.Name = (isDirty ? AdCmdPresetSet.DirtyPrefix : string.Empty) + lastRef.Name;
            }
        }

        /// <summary>
        /// Definition of a preset, includes mapping to real preset setting value
        /// </summary>
        public IList<PresetDefinition> Definitions { get { return _Definitions; } set { _Definitions = value; } }

        /// <summary>
        /// Definitions whose no-preset value lives for the document session.
        /// </summary>
        internal IList<PresetDefinition> DocSessionDefinitions
        {
            get
            {
                // Builds a new filtered list on each read, so changes to the returned list do not
                // reach _Definitions.
                return _Definitions.Where(x => x.NoPresetValueLifeCycle == ENoPresetValueLifeCycle.DocumentSession).ToList();
            }
        }

        /// <summary>
        /// Initialize preset according to the load result
        /// </summary>
        public bool Initialize(int runtimeVersion, AdCmdPresetSetLoadResult loadResult, string namelistArray, int nameMaxSize, EPresetValidationMode ePresetValidationMode, string defaultPresetId, string initialPresetId, bool forceStartWithDefaultPreset)
        {
            RuntimeVersion = runtimeVersion;

            // When no naming list is given, PresetNamingMaxSize keeps its previous value and
            // PresetNamingList becomes null.
            if (!String.IsNullOrEmpty(namelistArray))
            {
                // Removes every whitespace run, including spaces inside a name. For example, "Plan
                // A, Plan B" splits into "PlanA" and "PlanB".
                namelistArray = Regex.Replace(namelistArray, @"\s+", "");  // Remove white space of the comma seperated input.
                PresetNamingList = new List<string>(namelistArray.Split(','));     // Split the comma seperated input and insert to the list.
                PresetNamingMaxSize = nameMaxSize;
            }
            else
            {
                PresetNamingList = null;
            }

            PresetValidationMode = ePresetValidationMode;

            DefaultPresetId = defaultPresetId;

	        InitialPresetId = initialPresetId;

            Dirty = false;

            // With a null load result, only the arguments above are applied, and the view is built
            // over whatever _Items already holds.
            if (loadResult != null)
            {
                HasValidCommandSetting = loadResult.HasValidCommandSetting;

                //command setting saved default preset is coming only if activated/loading same preset file
                if (!String.IsNullOrEmpty(loadResult.DefaultPresetId) && !forceStartWithDefaultPreset)
                    DefaultPresetId = loadResult.DefaultPresetId;

                LastPresetId = loadResult.LastPresetId;

                LastReferencePresetId = loadResult.LastReferencePresetId;

                SortId = loadResult.SortId;

                ShowBuiltInPresets = loadResult.ShowBuiltInPresets;

                _PresetXmlDoc = loadResult.PresetRoot;
                _PresetSettingsDoc = loadResult.PresetSettingsRoot;

                // Load the normal presets
                if (loadResult.Presets != null)
                {
                    // Each loaded preset is hooked before it is added, so later value changes
                    // re-sort the view. Items are appended, and _Items is not cleared first.
                    loadResult.Presets.ForEach(delegate (AdCmdPreset preset)
                    {
                        preset.PropertyChanged += new PropertyChangedEventHandler(PresetPropertyChanged);
                        _Items.Add(preset);
                    });
                }

                // Load the builtin preset if there is any.
                BuiltInPresetUnits = EBuiltInPresetUnits.eNone;
                // Built-in presets always go into _BuiltInItems; they are copied into _Items only
                // while ShowBuiltInPresets is true.
                if (loadResult.ActiveBuiltInPresets != null && loadResult.ActiveBuiltInPresets.Count != 0)
                {
                    if (_BuiltInItems == null)
                        _BuiltInItems = new ObservableCollection<AdCmdPreset>();

                    // double check if forceStartWithDefaultPreset
                    if (forceStartWithDefaultPreset && loadResult.ActiveBuiltInPresets.FirstOrDefault(x => x.PresetId == DefaultPresetId) != null)
                        ShowBuiltInPresets = true;

                    // ShowBuiltInPresets may have just been forced on above, when the default id
                    // belongs to a built-in preset, so a forced default is present in the list.
                    loadResult.ActiveBuiltInPresets.ForEach(delegate (AdCmdPreset preset)
                    {
                        preset.PropertyChanged += new PropertyChangedEventHandler(PresetPropertyChanged);
                        _BuiltInItems.Add(preset);
                        if (ShowBuiltInPresets)
                            _Items.Add(preset);
                    });

                    // Records which units entry of AllBuiltInPresets holds the active built-in
                    // list; the result is saved as an attribute only when it is not eNone.
                    BuiltInPresetUnits = loadResult.AllBuiltInPresets.FirstOrDefault(x => x.Value == loadResult.ActiveBuiltInPresets).Key;

                }
            }

            OperationState = EOperationState.eNone;

            // Built last, so the stored SortId is applied to every preset loaded above.
            _InitPresetsView();

            return true;
        }


        /// <summary>
        /// Releases presets, definitions and both XML documents, and resets selection to -1 with
        /// the no-preset name. The sorted view itself is kept.
        /// </summary>
        public void Dispose()
        {
            if (_BuiltInItems != null)
            {
                foreach (AdCmdPreset preset in _BuiltInItems)
                {
                    preset.DisposeCore();
                }
                _BuiltInItems.Clear();
                _BuiltInItems = null;
            }

            if (Items != null)
            {
                foreach (AdCmdPreset preset in Items)
                {
                    preset.DisposeCore();
                }
                Items.Clear();
            }

            if (_Definitions != null)
            {
                foreach (PresetDefinition definition in _Definitions)
                {
                    definition.DisposeCore();
                }
                _Definitions = null;
            }

            _PresetXmlDoc = null;
            _PresetSettingsDoc = null;


            _SelectedIndex = -1;
            _SelectedName = NoPresetName;

            if (PresetNamingList != null)
                PresetNamingList.Clear();

            PresetNamingList = null;
            PresetNamingMaxSize = 0;
        }

        /// <summary>
        /// Any exception from the save steps is swallowed, and the method returns false. All writes
        /// the settings first and then the user preset file.
        /// </summary>
        public bool Persist(string commandId, EPersistType persistType = EPersistType.All)
        {
            try
            {
                switch (persistType)
                {
                    case EPersistType.All:
                        _SaveXML(commandId);
                        break;

                    case EPersistType.SettingOnly:
                        _SavePresetSettings(commandId);
                        break;

                    case EPersistType.UserPresets:
                        _SaveUserPresets();
                        break;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        public List<string> GetAllPresetNames()
        {
            return Items.Select(x => x.Name).ToList();
        }

        /// <summary>
        /// Collects the numeric "(n)" suffixes already used after presetName, ignoring the
        /// last-used and no-preset entries. For "Wall", the names "Wall(2)" and "wall(10)" give
        /// "(2)" and "(10)".
        /// </summary>
        public List<string> GetPresetNameSuffixes(string presetName)
        {
            var suffixArray = new List<string>();

            // Group 1 is the escaped name anchored at the start, and group 2 is a parenthesised
            // run of digits that must end the string, so a bare "Wall" does not match.
            string regex = String.Format(@"^({0})({1})", Regex.Escape(presetName), @"\(\d*\)$");
            foreach (AdCmdPreset preset in Items)
            {
                if (!preset.IsLastUsedPreset && !preset.IsNoPreset)
                {
                    Match match = Regex.Match(preset.Name, regex, RegexOptions.IgnoreCase);
                    // Suffixes whose digits start with zero, such as "(0)" or "(05)", are skipped.
                    if (match.Success && !match.Groups[2].Value.StartsWith("(0"))
                        suffixArray.Add(match.Groups[2].Value);
                }
            }

            return suffixArray;
        }

        public AdCmdPreset FindByName(string name)
        {
            return Items.FirstOrDefault(x => String.Equals(name, x.Name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Returns a view position when a custom sort is active, matching ids without regard to
        /// case, and -1 when nothing matches.
        /// </summary>
        public int FindIndexById(string presetId)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                if (this[i] != null)
                {
                    string sub_nodeId = this[i].PresetId;
                    if (sub_nodeId.Equals(presetId, StringComparison.CurrentCultureIgnoreCase))
                        return i;
                }
            }
            return -1;
        }

        public AdCmdPreset FindById(string presetId)
        {
            return Items.FirstOrDefault(x => String.Equals(presetId, x.PresetId, StringComparison.CurrentCultureIgnoreCase));
        }

        public bool Contains(string name)
        {
            return FindByName(name) != null;
        }

        /// <summary>
        /// Settings are written before user presets, so an exception in the settings step leaves
        /// the preset file unwritten.
        /// </summary>
        private void _SaveXML(string PanelId)
        {
            _SavePresetSettings(PanelId);
            _SaveUserPresets();
        }

        /// <summary>
        /// Rewrites this command's entry in the settings document: two fixed presets, then the ids,
        /// version, sort key and built-in options. It does nothing when no settings document was
        /// loaded.
        /// </summary>
        private void _SavePresetSettings(string commandId)
        {
            if (_PresetSettingsDoc == null)
                return;

            // Clear the node if preset already exists.
            XmlElement preset = null;
            // XmlElement.RemoveAll drops both the children and the attributes of the matched node,
            // so everything is rewritten below.
            foreach (XmlElement node in _PresetSettingsDoc.DocumentElement.ChildNodes)
            {
                if (commandId.Equals(node.GetAttribute("PanelId"), StringComparison.CurrentCultureIgnoreCase))
                {
                    node.RemoveAll();
                    preset = node;
                    break;
                }
            }

            // When no entry matched, a new element is appended under the document root.
            if (preset == null)
            {
                preset = _PresetSettingsDoc.CreateElement(XML_ROOT_NAME);
                _PresetSettingsDoc.DocumentElement.AppendChild(preset);
            }

            // Empty ids are replaced before writing, so no attribute is saved blank. The default
            // and last ids fall back to the fixed last-used id, and the sort key falls back to
            // MruTime.
            if(string.IsNullOrEmpty(DefaultPresetId))
            {
                SetPresetAsDefault("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4");
            }

            if (string.IsNullOrEmpty(LastPresetId))
                LastPresetId = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";

            if (string.IsNullOrEmpty(SortId))
                SortId = _DefaultSortId;

            if (string.IsNullOrEmpty(LastReferencePresetId))
                LastReferencePresetId = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";


            // Note: not migration as most expecting behavior is to remain unchanged
            MigrateContext context = new MigrateContext(this.RuntimeVersion, this.RuntimeVersion);
            IPersistDepot childDepot = new XmlNodePersistDepot(preset);

            int idx;
            // The id marked as None elsewhere in this class; its preset values go into the
            // settings, while _SavePresets leaves this preset out of the user file.
            idx = FindIndexById("750F72AD-C960-4A64-B60F-623F6301144E");
            if (idx != -1)
            {
                IPersistDepot node = childDepot.CreateChild("Preset");
                this[idx]?.Write(node, context);
                node = null;
            }

            // The last-used preset is saved in the settings too, and is likewise left out of the
            // user preset file.
            idx = FindIndexById("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4");
            if (idx != -1)
            {
                IPersistDepot node = childDepot.CreateChild("Preset");
                this[idx]?.Write(node, context);
                node = null;
            }

            preset.SetAttribute(XML_DEFAULT_ID, DefaultPresetId);
            preset.SetAttribute("Version", RuntimeVersion.ToString());
            preset.SetAttribute(XML_LAST_ID, LastPresetId);
            preset.SetAttribute(XML_SORT_ID, SortId);
            preset.SetAttribute(XML_LASTREF_ID, LastReferencePresetId);
            preset.SetAttribute(XML_SHOWBUILTIN_NAME, ShowBuiltInPresets.ToString());

            // Units are written only when built-ins were loaded with a known units entry.
            if (BuiltInPresetUnits != EBuiltInPresetUnits.eNone)
            {
                preset.SetAttribute(XML_BUILTIN_UNITS, BuiltInPresetUnits.ToString());
            }

            // The filled element is handed to the shared coordinator; this method does not save
            // the settings document to disk itself.
            CmdSettingsCoordinator.Instance.SavePresetsSettings(commandId, preset);
        }

        /// <summary>
        /// Skipped when no preset document was loaded. Otherwise it creates the presets folder if
        /// needed, rebuilds the document and overwrites FileName inside it.
        /// </summary>
        private void _SaveUserPresets()
        {
            if (_PresetXmlDoc == null)
                return;

            if (!Directory.Exists(AdPresetsManager.Instance.PresetFolder))
                Directory.CreateDirectory(AdPresetsManager.Instance.PresetFolder);

            string fileName = Path.Combine(AdPresetsManager.Instance.PresetFolder, FileName);

            _SavePresets();

            _PresetXmlDoc.DocumentElement.SetAttribute("Version", RuntimeVersion.ToString());
            _PresetXmlDoc.Save(fileName);
        }

        private void _SavePresets()
        {
            // The document is emptied first, so presets removed from Items also disappear from the
            // file.
            _PresetXmlDoc.DocumentElement.RemoveAll();

            // Note: not migration as this is not cross version thing
            // This is different than others as itself is already a preset file
            MigrateContext context = new MigrateContext(this.RuntimeVersion, this.RuntimeVersion);
            IPersistDepot rootDepot = new XmlNodePersistDepot(_PresetXmlDoc.DocumentElement);
            // Iterates the underlying list, so the file keeps insertion order whatever the view
            // sort.
            foreach (AdCmdPreset preset in Items)
            {
                // Skip when it is default Last Used preset item.
                if (!preset.IsLastUsedPreset && !preset.IsNoPreset && !preset.IsBuiltIn)
                {
                    IPersistDepot child = rootDepot.CreateChild("Preset");
                    preset.Write(child, context);
                    child = null;
                }
            }
        }

        /// <summary>
        /// Flattens one preset into setting name to value pairs. A null argument means the selected
        /// preset, and with no selection the result is null.
        /// </summary>
        public Dictionary<string, string> GetPresetForValidation(AdCmdPreset preset)
        {
            if (preset == null)
                preset = this[SelectedPresetIndex];

            if (preset == null)
                return null;

            ValidationPersistDepot rootDepot = new ValidationPersistDepot("Preset");
            preset.WriteForValidation(rootDepot);

            var output = new Dictionary<string, string>();

            // Only child depots with a non-empty Value property are kept; Dictionary.Add throws if
            // two children share a depot name.
            foreach (ValidationPersistDepot depot in rootDepot.GetChildren())
            {
                // Filter out unsupported nodes
                string validValue;
                if (depot.GetProperties().TryGetValue("Value", out validValue))
                {
                    if (!string.IsNullOrEmpty(validValue))
                        output.Add(depot.GetDepotName(), validValue);
                }
            }

            return output;
        }

        /// <summary>
        /// Updates preset states and tooltips from validation output
        /// </summary>
        public void RefreshPresetsUIState(List<UIMValidationOutputArg> out_data)
        {
            // Disable refresh internally for performance
            _DeferredPresetsViewRefresh(() =>
            {
                // Batched inside a deferred refresh, so the per-preset PropertyChanged events do
                // not each re-sort the view; it refreshes once at the end. Ids not found are
                // ignored.
                foreach (UIMValidationOutputArg arg in out_data)
                {
                    int idx = FindIndexById(arg.PresetId);
                    if (idx != -1)
                    {
                        AdCmdPreset preset = this[idx];
                        if (arg.Valid)
                            preset.State = EPresetState.eNormal;
                        else
                            preset.State = EPresetState.eNonApplicable;

                        preset.ToolTip = arg.Tooltip;
                    }
                }
            });
        }

        /// <summary>
        /// Suppresses SelectedPresetIndex notifications for the duration of the action; a null
        /// action does nothing.
        /// </summary>
        void _NoNotifySelectedIndexChanged(Action action)
        {
            if (action != null)
            {
                _IndexChangedInternally = true;
                action.Invoke();
                _IndexChangedInternally = false;
            }
        }


        /// <summary>
        /// Creates a new preset, or returns the existing one with the same name.
        /// </summary>
        /// <param name="presetName">The preset name.</param>
        /// <returns>The preset instance</returns>
        public AdCmdPreset CreatePreset(string presetName)
        {
            // Lookup by name ignores case, so "wall" returns an existing "Wall" rather than
            // creating a duplicate.
            if (Contains(presetName))
                return FindByName(presetName);

            // The new preset is not added to the set; callers pass it to AddPreset. Both
            // timestamps get the same UTC time, so it sorts as newest under either time sort.
            AdCmdPreset newPreset = new AdCmdPreset(_Definitions, presetName);
            newPreset.MrmTime = DateTime.UtcNow;
            newPreset.MruTime = newPreset.MrmTime;

            newPreset.PropertyChanged += new PropertyChangedEventHandler(PresetPropertyChanged);

            return newPreset;
        }

        /// <summary>
        /// Adds the preset to the preset collection.
        /// </summary>
        /// <param name="preset">The added preset.</param>
        public void AddPreset(AdCmdPreset preset)
        {
            if (preset == null || _Items == null)
                return;

            // Position rules: the no-preset entry goes to index 0, and the last-used entry goes
            // right after it (index 1), or to 0 when there is no no-preset entry. All others are
            // appended.
            _NoNotifySelectedIndexChanged(() =>
            {
                if (preset.IsNoPreset)
                    _Items.Insert(0, preset);
                else if (preset.IsLastUsedPreset)
                {
                    if(_Items.Any(x => x.IsNoPreset))
                        _Items.Insert(1, preset);
                    else
                        _Items.Insert(0, preset);

                }
                else
                {
                    _Items.Add(preset);
                }
            });
        }

        /// <summary>
        /// Remove the preset in the preset collection.
        /// </summary>
        /// <param name="preset">The preset to remove.</param>
        public void RemovePreset(AdCmdPreset preset)
        {
            if (preset == null)
                return;

            // Only removes the preset from the list; SelectedPresetIndex keeps its value and may
            // then refer to another preset.
            Items.Remove(preset);
        }

        /// <summary>
        /// Checks whether the preset exists in the preset collection.
        /// </summary>
        /// <param name="presetName">The name of the preset.</param>
        public bool UpdatePreset(string presetName)
        {
            // Despite its name, this only reports whether a preset with this name exists (ignoring
            // case) and changes nothing.
            AdCmdPreset itemInItems = this.FindByName(presetName);
            if (itemInItems == null)
                return false;

            return true;
        }

        public void SetPresetAsDefault(string presetId)
        {
            DefaultPresetId = presetId;
        }

        /// <summary>
        /// Shows or hides the built-in presets in the main list, renames the last-used entry to
        /// match, keeps or moves the selection, and then saves the settings for PresetId.
        /// </summary>
        public void UpdateBuiltInPresetsVisibility(string PresetId, bool bShow)
        {
            if (_BuiltInItems == null)
                return;

            // The list is only changed when visibility actually flips; the flag is stored and
            // settings are saved either way.
            if (ShowBuiltInPresets != bShow)
            {
                // Stays -1 unless the last-used reference is a built-in preset, because only then
                // is the last-used entry affected by the flip.
                int lastUsedIndex = -1;
                if (LastReferencePresetId != null)
                {
                    // find the referenced preset among the built in presets
                    AdCmdPreset lastRefPreset = _BuiltInItems.FirstOrDefault(x => String.Equals(LastReferencePresetId, x.PresetId, StringComparison.CurrentCultureIgnoreCase));
                    if (lastRefPreset != null)
                    {
                        lastUsedIndex = FindIndexById("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4");
                        AdCmdPreset lastUsedPreset = this[lastUsedIndex];
                        if (lastUsedPreset != null)
                        {
                            if (bShow)
                            {
                                bool isDirty = !lastUsedPreset.ValueEquals(lastRefPreset);
                                lastUsedPreset.Name = (isDirty ? DirtyPrefix : string.Empty) + lastRefPreset.Name;
                            }
                            else
                                lastUsedPreset.Name = MRUPresetName;
                        }
                    }
                }

                // Whether selection moves to the default is decided before built-ins are added or
                // removed below; the default index is looked up after. While lastUsedIndex is
                // still -1, an empty selection also takes this branch.
                bool isSelectedPresetBuiltIn = SelectedPresetIndex >= 0 && this[SelectedPresetIndex].IsBuiltIn;
                bool moveSelectionToDefault = SelectedPresetIndex == lastUsedIndex || (isSelectedPresetBuiltIn);
                // Captured before the list changes, so the same preset can be found again at its
                // new view position below.
                AdCmdPreset selectedPreset = this[SelectedPresetIndex];

                // Built-ins are appended when shown and removed by reference when hidden; a sorted
                // view then places them by the active sort.
                foreach (var item in _BuiltInItems)
                {
                    if (bShow)
                        _Items.Add(item);
                    else
                        _Items.Remove(item);
                }

                if (moveSelectionToDefault)
                {
                    int defaultPresetIndex = this.FindIndexById(DefaultPresetId);
                    // in case that the default preset has been deleted.
                    if (defaultPresetIndex == -1)
                        defaultPresetIndex = FindIndexById("750F72AD-C960-4A64-B60F-623F6301144E");  // None

                    SelectedPresetIndex = defaultPresetIndex;
                }
                else if (selectedPreset != null && FindIndexById(selectedPreset.PresetId) != SelectedPresetIndex)
                {
                    // the selected preset stays selected at its new position.
                    SelectedPresetIndex = FindIndexById(selectedPreset.PresetId);
                    UpdateSelecteNameThroughDirtyFlag();
                }
            }

            // The stored flag is saved below, and on the next Initialize it decides whether
            // built-ins start in the list.
            ShowBuiltInPresets = bShow;

            Persist(PresetId, EPersistType.SettingOnly);
        }

        /// <summary>
        /// Works out whether the preset file can be written: it can when the file does not exist
        /// yet or is not read-only. Any exception while checking means it cannot.
        /// </summary>
        internal void PresetsPersistable()
        {
            bool persistable = false;
            try
            {
                FileInfo fileInfo = new FileInfo(Path.Combine(AdPresetsManager.Instance.PresetFolder, FileName));
                persistable = !fileInfo.Exists || !fileInfo.IsReadOnly;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                persistable = false;
            }

            Persistable = persistable;
        }

        #endregion

        #region Notification
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property
        /// </summary>
        /// <param name="propertyName">The name of property changed</param>
        private void _NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        #endregion

        #region Selection And Sorting

        /// <summary>
        /// Orders presets with the no-preset entry first and the last-used entry second, then by
        /// CompareBy. Non-preset objects and unknown keys compare equal.
        /// </summary>
        private class FastSorter : System.Collections.IComparer
        {
            #region Constructor
            public FastSorter(string compareBy)
            {
                CompareBy = compareBy;
            }
            #endregion

            #region Class methods;
            public string CompareBy { get; set; }

            public int Compare(object x, object y)
            {
                int result = 0;

                AdCmdPreset first = x as AdCmdPreset;
                AdCmdPreset second = y as AdCmdPreset;

                if (first == null || second == null)
                    return result;

                bool lastUsedFirst = first.IsLastUsedPreset;
                bool lastUsedSecond = second.IsLastUsedPreset;

                bool noPresetFirst = first.IsNoPreset;
                bool noPresetSecond = second.IsNoPreset;

                // Special entries are checked before the sort key, so they stay at the top in
                // every sort order.
                if (noPresetFirst && noPresetSecond)
                    return result;
                else if (noPresetFirst)
                    return -1;
                else if (noPresetSecond)
                    return 1;

                if (lastUsedFirst && lastUsedSecond)
                    return result;
                else if (lastUsedFirst)
                    return -1;
                else if (lastUsedSecond)
                    return 1;


                switch (CompareBy)
                {
                    case "Name":
                        // Ordinal-culture string comparison, ascending: "Beam" sorts before
                        // "Wall".
                        result = first.Name.CompareTo(second.Name);
                        break;
                    case _DefaultSortId: // Default sorting is by last used time.
                        // Negated so the most recent comes first: a preset used at 11:00 sorts
                        // ahead of one used at 10:00.
                        result = first.MruTime.CompareTo(second.MruTime);
                        result *= -1;
                        break;
                    case "MrmTime":
                        result = first.MrmTime.CompareTo(second.MrmTime);
                        result *= -1;
                        break;
                }

                return result;
            }
            #endregion
        }

        /// <summary>
        /// Default sort key; it also serves as the switch case for last-used time and as the
        /// fallback stored when SortId is empty.
        /// </summary>
        private const string _DefaultSortId = "MruTime";
        /// <summary>
        /// Selecting this key removes the custom sort, so the view shows insertion order and the
        /// indexer reads _Items directly.
        /// </summary>
        private const string _CreatedSortId = "Created";
        private System.Windows.Data.ListCollectionView _PresetsView;

        /// <summary>
        /// Applies a sort key to the view and stores it in SortId. Empty means MruTime, "Created"
        /// means no sorter, and any other key installs a sorter unless that key is already active.
        /// </summary>
        public void SortPresets(string sortBy)
        {
            if (String.IsNullOrEmpty(sortBy))
            {
                SortId = _DefaultSortId;
                _PresetsView.CustomSort = new FastSorter(_DefaultSortId);
                return;
            }

            if (sortBy.Equals(_CreatedSortId, StringComparison.CurrentCulture))
            {
                _PresetsView.CustomSort = null;
                SortId = _CreatedSortId;
                return;
            }

            // Replacing CustomSort makes the view re-sort, so a new sorter is made only when none
            // is set or the key differs.
            if (_PresetsView.CustomSort == null || !sortBy.Equals(SortId, StringComparison.CurrentCulture))
            {
                _PresetsView.CustomSort = new FastSorter(sortBy);
                SortId = sortBy;
            }
        }

        public System.ComponentModel.ICollectionView PresetsView
        {
            get
            {
                return _PresetsView;
            }
        }

        /// called in CmdPresetSet.Initialize
        private void _InitPresetsView()
        {
            // The default view of the collection is created once and reused on later Initialize
            // calls.
            if (_PresetsView == null)
                _PresetsView = CollectionViewSource.GetDefaultView(Items) as ListCollectionView;

            SortPresets(SortId);
        }

        /// <summary>
        /// called in preset collection(items) changed
        /// </summary>
        private void _RefreshPresetsView()
        {
            // Manual refresh is needed because edits to a preset's sort fields do not move it in
            // the view by themselves. Refresh is skipped with no custom sort or inside a deferred
            // batch.
            if (_PresetsView != null && _PresetsView.CustomSort != null && !_DeferViewRefresh)
                _NoNotifySelectedIndexChanged(() => _PresetsView.Refresh());
        }

        private bool _DeferViewRefresh;
        /// <summary>
        /// The flag is reset after the action and one refresh follows, so a batch of preset edits
        /// re-sorts the view once.
        /// </summary>
        private void _DeferredPresetsViewRefresh(Action action)
        {
            _DeferViewRefresh = true;
            action.Invoke();
            _DeferViewRefresh = false;

            _RefreshPresetsView();
        }

        /// <summary>
        /// called in preset item changed
        /// </summary>
        private void PresetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _RefreshPresetsView();
        }
        #endregion

        #region Reflection
        /// <summary>
        /// Used to send specified state to UI
        /// </summary>
        /// <returns></returns>
        public EPresetStatus GetPresetStatus()
        {
            // An empty list gives NoPreset; otherwise the result depends on whether the default id
            // is present and whether it is one of the two fixed ids.
            EPresetStatus status = EPresetStatus.NoPreset;
            if (_Items.Count == 0)
                return status;

            if (FindIndexById(DefaultPresetId) <= -1)
                status = EPresetStatus.NoDefaultPreset;
            else if (DefaultPresetId.Equals("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4", StringComparison.CurrentCultureIgnoreCase))
                status = EPresetStatus.LastUsedPreset;
            else if (DefaultPresetId.Equals("750F72AD-C960-4A64-B60F-623F6301144E", StringComparison.CurrentCultureIgnoreCase))
                status = EPresetStatus.UseNoPreset;
            else
                status = EPresetStatus.DefaultPreset;

            return status;
        }

        /// <summary>
        /// Default Id to use
        /// </summary>
        public string DefaultPresetId { get { return _DefaultPresetId; } set { _DefaultPresetId = value; _NotifyPropertyChanged(DefaultPresetIdPropertyName); } }

        public string InitialPresetId { get; set; } = string.Empty;

        public bool HasValidCommandSetting { get; internal set; } = false;

        /// <summary>
        /// Able to write to binded files
        /// </summary>
        public bool Persistable
        {
            get { return _Persistable; }
            set
            {
                if (_Persistable != value)
                {
                    _Persistable = value;

                    // The new state is recorded against the root control of the first preset menu
                    // item before listeners are notified.
                    ADPUtil.PP_Preset_RecordFileReadOnly(PresetMenuItems[0].GetRootControl() as CmdPanel, value);

                    _NotifyPropertyChanged(PersistablePropertyName);
                }
            }
        }

        /// <summary>
        /// Whether show builtin presets
        /// </summary>
        public bool ShowBuiltInPresets { get; set; } = true;

        /// <summary>
        /// Last used preset Id
        /// </summary>
        public string LastPresetId { get; set; }

        public string LastReferencePresetId { get; set; }

        private EBuiltInPresetUnits BuiltInPresetUnits { get; set; }

        public bool HasBuiltInPresets => _BuiltInItems != null;

        /// <summary>
        /// Sorting ID to store/retrieve between sessions
        /// </summary>
        public string SortId { get; set; }

        public int RuntimeVersion { get; private set; }
        #endregion

        #region Preset naming and validation

        internal List<string> PresetNamingList { get; private set; }

        /// <summary>
        /// Get or set new default name for preset to use.
        /// </summary>
        public string PresetsNewDefault { get; set; }

        /// <summary>
        /// Get or set default Preset name.
        /// </summary>
        public string PresetDefaultName { get; set; }

        /// <summary>
        /// Get or set preset validation mode.
        /// </summary>
        public EPresetValidationMode PresetValidationMode { get; private set; }
        #endregion

        #region Perset dirty flag
        public bool Dirty { get; private set; }
        public bool IgnoreDirty { get; set; } = false;

        #endregion

        #region Main properties

        // operation fields
        public int SelectedPresetIndex
        {
            get { return _SelectedIndex; }
            set
            {
                // Notifies only on a real change made outside _NoNotifySelectedIndexChanged.
                if (_SelectedIndex != value)
                {
                    _SelectedIndex = value;

                    if (!_IndexChangedInternally)
                        _NotifyPropertyChanged(SelectedIndexPropertyName);
                }
                // Runs even when the index is unchanged, so re-setting the same index also clears
                // a dirty prefix from SelectedName. An index of -1 or one past the end shows the
                // no-preset name and no image.
                if (_SelectedIndex >= 0 && _SelectedIndex < Items.Count)
                {
                    SelectedName = this[_SelectedIndex].Name;
                    SelectedImageUri = this[_SelectedIndex].ImageUri;
                }
                else
                {
                    SelectedName = NoPresetName;
                    SelectedImageUri = null;
                }
            }
        }

        public AdCmdPreset SelectedPreset { get { return this[SelectedPresetIndex]; } }

        //collection of settings
        public string SelectedName
        {
            get
            {
                return _SelectedName;
            }
            set
            {
                // The comparison ignores case, so changing only the case of the shown name does
                // not update it or notify.
                if (!_SelectedName.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                {
                    _SelectedName = value;
                    _NotifyPropertyChanged(SelectedNamePropertyName);
                }
            }
        }

        public Uri SelectedImageUri
        {
            get
            {
                return _SelectedImageUri;
            }
            set
            {
                if (_SelectedImageUri != value)
                {
                    _SelectedImageUri = value;
                    _NotifyPropertyChanged(SelectedImageUriPropertyName);
                }
            }
        }

        public EOperationState OperationState
        {
            get
            {
                return _operationState;
            }
            set
            {

                // The previous state is recorded only on a real change, so OldOperationState is
                // always the state before the last transition.
                if (_operationState != value)
                {
                    _oldOperationState = _operationState;
                    _operationState = value;

                    _NotifyPropertyChanged(OperationStatePropertyName);
                }
            }
        }

        public EOperationState OldOperationState
        {
            get
            {
                return _oldOperationState;
            }
        }

        #endregion

        #region Properties

        public ICollection<AdCmdPreset> Items
        {
            get
            {
                return _Items;
            }
        }

        /// <summary>
        /// The AdCmdPreset item.
        /// </summary>
        public AdCmdPreset this[int index]
        {
            get
            {
                // Out-of-range indexes, including -1 from a failed FindIndexById, return null
                // instead of throwing.
                if (index < 0 || index >= Items.Count)
                    return null;

                // With a custom sort active, the index is a position in the sorted view rather
                // than in _Items.
                if (_PresetsView != null && _PresetsView.CustomSort != null)
                    return _PresetsView.GetItemAt(index) as AdCmdPreset;

                return (Items as ObservableCollection<AdCmdPreset>)?[index];
            }
        }
        #endregion

        #region File Path where to pick up this preset setting file
        //Constants
        public const string XML_ROOT_NAME = "Presets";
        public const string XML_DEFAULT_ID = "DefaultPreset";
        public const string XML_LAST_ID = "LastID";
        public const string XML_SORT_ID = "SortID";

        //Constants
        public const string XML_PRESETSETTINGS_ROOT_NAME = "PresetSettings";
        public const string XML_LASTREF_ID = "LastRefID";
        public const string XML_SHOWBUILTIN_NAME = "ShowBuiltIn";
        public const string XML_BUILTIN_UNITS = "BuiltInUnits";

        /// <summary>
        /// Filename with all corresponding presets.
        /// </summary>
        public string FileName { get; set; }
        #endregion

        /// <summary>
        /// -1 means nothing is selected; Dispose and the SelectedPresetIndex setter rely on this
        /// value.
        /// </summary>
        private int _SelectedIndex = -1;
        private string _SelectedName = NoPresetName;

        private XmlDocument _PresetXmlDoc;
        private XmlDocument _PresetSettingsDoc;
    }
}
