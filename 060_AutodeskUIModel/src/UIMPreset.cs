/*
 * Links a panel's preset picker to a preset set (AdCmdPresetSet) and drives selecting, adding,
 * renaming, saving, removing, sorting and choosing the default preset. SetupUI looks up the set by
 * the root's PresetFileName and subscribes to its PropertyChanged. Selection changes then apply
 * the chosen preset's values to the panel, and OperationState changes become begin/end
 * notifications sent to the root. The public operations change OperationState, preset contents and
 * selection, then persist the set. BuildPresetSettingMenu rebuilds the settings menu's enabled,
 * checked and visible states from the current selection and default-preset status each time the
 * menu is built.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using Autodesk.UIModel.Util;
using Autodesk.UIModel.Preset;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Holds the preset set in Presets, which stays null until SetupUI finds one. Most operations
    /// index Presets[Presets.SelectedPresetIndex], so they assume SetupUI has run and found a set.
    /// </summary>
    [Class(Name = "UIMPreset")]
    public class UIMPreset : UIMComplexItem
    {
        /// <summary>
        /// Result of CheckNewPresetName for a name typed or suggested for a new or renamed preset.
        /// </summary>
        public enum EPresetNameMatchResult
        {
            /// <summary>
            /// The name is non-blank and matches no existing preset or the reserved last-used name.
            /// </summary>
            Good,
            /// <summary>
            /// The name is taken, and CheckNewPresetName returns a suffix that would make it
            /// unique.
            /// </summary>
            Duplicated,
            /// <summary>
            /// The name is null, empty or whitespace only.
            /// </summary>
            Empty
        }

        /// <summary>
        /// Groups the settings menu items by GroupId. It is rebuilt on every BuildPresetSettingMenu
        /// call and read by BuildSortOrderMenu and BuildNewCommandMenu, so those two only see data
        /// from the latest build.
        /// </summary>
        private Dictionary<string, List<UIMContextMenuItem>> _MenuItemsGroups;
 
        /// <summary>
        /// Starts collapsed and with InPreset false. It sits in Items so it is laid out with the
        /// preset row, and IsEyeDropperVisible toggles it.
        /// </summary>
        public UIMToggleButton EyeDropperButton { get; private set; } = new UIMToggleButton()
        {
            Id = "EyeDropperButtonId",
            Visibility = Visibility.Collapsed,
            InPreset = false
        };

        /// <summary>
        /// Builds the fixed child layout and fills PresetSettingMenuItems from the shared
        /// AdCmdPresetSet.PresetMenuItems, so the settings menu has its entries before any set is
        /// attached.
        /// </summary>
        public UIMPreset()
        {
            // Preset member does't need fadding. Otherwise, The flyout will shrink, and cause mouse leave movement
            VisibleEvenNoChild = true;
            // Add hiden items to Presets.Items list.
            // EyeDropperButton will be visibility based on menu in root.
            Items.Add(EyeDropperButton);
            // The template is set after the eye-dropper button has been added to Items.
            Template = UITemplate.PresetDefault;

            // ADP-9457: turn on calculate new highlight for popup menu
            PresetSettingMenuItems = new UIMComplexItem();
            // Enabled on the container before its items are added.
            PresetSettingMenuItems.CalculateHighlightNew = true;

            foreach (var item in AdCmdPresetSet.PresetMenuItems)
            {
                // The menu items in AdCmdPresetSet are set to visibility as the initial value,
                // which should be setting to shown in presetsetting menu
                // ADP-12563, ADP-12563, ADP-12545, ADP-12541, ADP-12525
                item.Visibility = Visibility.Visible;
                // Each item is made visible first and then added to this instance's settings menu
                // container.
                PresetSettingMenuItems.Items.Add(item);                 
            }   
        }

        #region EyeDropper Button Visibility
        /// <summary>
        /// Maps visibility to a bool: true gives Visible, false gives Collapsed. Reading returns
        /// false for both Collapsed and Hidden.
        /// </summary>
        public bool IsEyeDropperVisible
        {
            get { return EyeDropperButton.Visibility == Visibility.Visible; }
            set { EyeDropperButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
        #endregion

        #region PresetSetting
        /// <summary>
        /// Container whose Items form the preset settings menu. BuildPresetSettingMenu updates
        /// these items and returns them.
        /// </summary>
        public UIMComplexItem PresetSettingMenuItems { get; set; }
        #endregion

        #region Override members from UIMItem/UIMComplexItem ==================================

        /// <summary>
        /// Runs the base setup first, then attaches to the preset set whose file name the root
        /// panel declares.
        /// </summary>
        public override void SetupUI(UIMItemMeta meta)
        {
            base.SetupUI(meta);

            // Without a presets manager the item stays with Presets null, and no selection or
            // operation events are received.
            if (AdPresetsManager.Instance == null)
            {
                return;
            }

            var file = UIMItem_Extensions.GetRoot(this).PresetFileName;
            // Find may return null when no set matches the file. In that case no handler is
            // attached.
            Presets = AdPresetsManager.Instance.Presets.Find(file);

            if (Presets != null)
            {
                // The handler needs this subscription to follow selection and operation-state
                // changes. Dispose removes it.
                Presets.PropertyChanged += OnUIMPresetSelectionChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Repeat calls return at once, so the handler is not removed twice and base disposal
            // runs only once.
            if (disposed)
            {
                return;
            }

            if (Presets != null)
            {
                // Detaching before clearing Presets stops the set from keeping this item alive
                // through the delegate.
                Presets.PropertyChanged -= OnUIMPresetSelectionChanged;
                Presets = null;
            }
            base.Dispose(disposing);
        }

       
        #endregion         


        /// <summary>
        /// Returns a new list holding the settings menu items, so callers can recalculate highlight
        /// for them too. Returns null when there is no menu container.
        /// </summary>
        public override List<UIMItem> GetAditionlItemsForHighlightUpdate()
        {
            // The constructor always assigns this, but the property has a public setter, so it may
            // be set to null later.
            if (PresetSettingMenuItems == null)
            {
                return null;
            }

            return PresetSettingMenuItems.Items.ToList();
        }


        #region Trace the user logs

        /// <summary>
        /// Records the kind of the newly selected preset for usage tracing. The checks run in
        /// order, so a preset with more than one flag gets the first matching label, for example
        /// "No Preset" wins over "Built-in Preset".
        /// </summary>
        private void _ADPRecordPresetSelectionChanged(AdCmdPreset selectedPreset)
        {
            // Panel is null when the root control is not a CmdPanel. The value is passed through
            // as is.
            var panel = UIMItem_Extensions.GetRootControl(this) as CmdPanel;

            if (selectedPreset.IsNoPreset)
            {
                ADPUtil.PP_Preset_RecordSelectedSwitched(panel, "No Preset");
            }
            else if (selectedPreset.IsLastUsedPreset)
            {
                ADPUtil.PP_Preset_RecordSelectedSwitched(panel, "Last Used");
            }
            else if (selectedPreset.IsBuiltIn)
            {
                ADPUtil.PP_Preset_RecordSelectedSwitched(panel, "Built-in Preset");
            }
            else
            {
                ADPUtil.PP_Preset_RecordSelectedSwitched(panel, "Custom");
            }
        }
        #endregion

        #region Change event handlier

        /// <summary>
        /// Reacts to two property names from the preset set and ignores every other change.
        /// </summary>
        private void OnUIMPresetSelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Applies the new selection to the panel's properties, then clears the dirty flag. The
            // values now match the preset exactly, so the order matters: clearing first would
            // leave a stale dirty state if applying changed anything.
            if (e.PropertyName == "SelectedPresetIndex")
            {
                // The indexer result is null-checked, so an index with no preset, such as one left
                // after a removal, just returns.
                AdCmdPreset selectedPreset = Presets[Presets.SelectedPresetIndex];
                if (selectedPreset == null)
                {
                    return;
                }
                UIMCmdPanel root = UIMItem_Extensions.GetRoot(this);
                // Pushes the preset's stored values into the panel's properties, starting from the
                // root.
                UIModel_Extensions.ApplyPresetToProperties(root, selectedPreset);

                // Update DirtyState
                Presets.ClearDirty(false);

                // trace the user log ADP-6226
                _ADPRecordPresetSelectionChanged(selectedPreset);
            }
            else if (e.PropertyName == "OperationState")
            {
                // On a return to eNone, the old state tells which edit ended: eSave ends saving
                // and any other state ends name editing. A change into eSave begins saving, and
                // any other non-none state (add or rename) begins name editing.
                if (Presets.OperationState == AdCmdPresetSet.EOperationState.eNone)
                {
                    // when the editing of name and saving properties finish,
                    // we will send notify to  panel to save the the current property values to preset again.
                    if (AdCmdPresetSet.EOperationState.eSave == Presets.OldOperationState)
                    {
                        // Tells the root that saving has ended, so the panel can store its current
                        // values into the preset again.
                        root_Fire_NotifyEvent(EUIMNotifyCode.EndPresetSaving, null, null);
                    }
                    else
                    {
                        root_Fire_NotifyEvent(EUIMNotifyCode.EndPresetNameEditing, null, null);
                    }
                }
                else if (AdCmdPresetSet.EOperationState.eSave == Presets.OperationState)
                {
                    root_Fire_NotifyEvent(EUIMNotifyCode.BeginPresetSaving, null, null);
                }
                else
                {
                    root_Fire_NotifyEvent(EUIMNotifyCode.BeginPresetNameEditing, null, null);
                }
            }
        }

        #endregion

        /// <summary>
        /// Classifies a candidate preset name and, when it is taken, gives a suffix that makes it
        /// unique. For any other result the suffix is an empty string. A name is taken if a preset
        /// with that name exists or if it equals the last-used name, ignoring case.
        /// </summary>
        public EPresetNameMatchResult CheckNewPresetName(string newPresetName, out string nameSuffix)
        {
            EPresetNameMatchResult matchResult = EPresetNameMatchResult.Good;
            nameSuffix = string.Empty;

            // Whitespace-only input counts as empty, so it gets no suffix.
            if (string.IsNullOrWhiteSpace(newPresetName))
            {
                return EPresetNameMatchResult.Empty;
            }

            // The existing-name lookup comes from FindByName, while the reserved last-used name is
            // compared here with current-culture case folding.
            if (Presets.FindByName(newPresetName) != null
            // Reserved names, we don't allow user to access them.
            || AdCmdPresetSet.MRUPresetName.Equals(newPresetName, StringComparison.CurrentCultureIgnoreCase))
            {
                // For example, "Preset" with "Preset(1)" and "Preset(2)" already present gives
                // "(3)".
                nameSuffix = ReviseDuplicatedPresetName(newPresetName);
                matchResult = EPresetNameMatchResult.Duplicated;
            }
            else
            {
                // The Good path returns with an empty suffix.
                return matchResult;
            }

            return matchResult;
        }

        /// <summary>
        /// Finds the smallest positive number n whose "(n)" suffix is not yet used for this base
        /// name. It returns "(1)" when no usable number exists.
        /// </summary>
        private string ReviseDuplicatedPresetName(string presetName)
        {
            // The returned strings are expected to look like "(n)". Each one is stripped of
            // parentheses below before parsing.
            List<string> existIndices = Presets.GetPresetNameSuffixes(presetName);
            //ADP-5757: if the presets list doesn't contain any preset beginning with the name,
            // don't return any empty string
            if (existIndices.Count == 0)
            {
                return "(1)";
            }

            int index = 1;
            List<int> indexNumbers = new List<int>();
            foreach (var indexString in existIndices)
            {
                // Entries that don't parse as integers after trimming, such as "(abc)", are
                // skipped.
                if (int.TryParse(indexString.TrimStart('(').TrimEnd(')'), out index))
                {
                    indexNumbers.Add(index);
                }
            }

            // Every suffix was non-numeric, so number 1 is free.
            if (indexNumbers.Count == 0)
            {
                return "(1)";
            }

            // Sorting makes the gap scan below find the lowest free number in one pass.
            indexNumbers.Sort();
            int newIndex = 0;
            int first = 1;

            // first counts up while the sorted numbers match 1, 2, 3, and so on. The first
            // mismatch is a gap. Example: [1, 2, 4] stops at 4 with first = 3, so newIndex = 3.
            foreach (int n in indexNumbers)
            {
                if (first == n)
                {
                    first++;
                    continue;
                }

                newIndex = first;
                break;
            }

            string suffix = string.Empty;
            // newIndex stays 0 when the numbers run from 1 with no gap, for example [1, 2, 3].
            // Then first has moved past the last one, giving "(4)".
            if (newIndex > 0)
            {
                suffix = string.Format("({0})", newIndex);
            }
            else
            {
                suffix = string.Format("({0})", first);
            }

            return suffix;
        }


        /// <summary>
        /// The preset set for this panel. It is assigned in SetupUI and cleared in Dispose.
        /// </summary>
        public AdCmdPresetSet Presets { get; set; }


        #region Operations ======================


        /// <summary>
        /// When click 'Save preset properties' items in the '#Presets' menu
        /// </summary>
        public void SaveCurrentPreset()
        {
            // Setting eSave first lets the set's change notification reach
            // OnUIMPresetSelectionChanged, which sends BeginPresetSaving before the values are
            // written.
            Presets.OperationState = AdCmdPresetSet.EOperationState.eSave;

            // Dirty is cleared because the preset is about to take the panel's current values.
            Presets.ClearDirty(false);
            AdCmdPreset selectPreset = Presets[Presets.SelectedPresetIndex];
            // With no selected preset this returns early, and OperationState stays at eSave.
            if (selectPreset == null)
            {
                return;
            }

            // Copies the panel's current property values into the selected preset.
            UIModel_Extensions.SavePropertiesToPreset(selectPreset);

            // ADP-7940, Update stored name of MRU if necessary
            if (selectPreset.PresetId == Presets.LastPresetId)
            {
                // If the saved preset is the one the last-used entry refers to, the stored
                // last-used name is refreshed as well.
                Presets.UpdateLastUsedPresetName();
            }

            // Only user presets are written, keyed by the saved preset's id.
            Presets.Persist(selectPreset.PresetId, AdCmdPresetSet.EPersistType.UserPresets);

            // reset preset operation state
            Presets.OperationState = AdCmdPresetSet.EOperationState.eNone;
        }

        /// <summary>
        /// Remove current selected preset.
        /// </summary>
        public void RemoveCurrentPreset()
        {
            // Clears dirty state first, so the removal runs without a pending-change mark.
            Presets.ClearDirty(false);
            // Looks up the preset with this fixed id. The indexer result is null-checked, so a
            // missing entry is skipped.
            var mruItemIndex1 = Presets.FindIndexById("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4");

            // auto save the properties to MRU if MRU is the current selection
            AdCmdPreset mruPreset = Presets[mruItemIndex1];
            if (mruPreset != null)
            {
                // Stores the current panel values into that fixed-id preset before anything is
                // removed.
                mruPreset.SaveToPreset();
            }

            // if removed preset is default preset, set MRU as default.
            int index2 = Presets.FindIndexById(Presets.DefaultPresetId);
            // When the preset being removed is the default, the default moves to the fixed id
            // before the removal, so it never points at a removed preset.
            if (index2 == Presets.SelectedPresetIndex)
            {
                Presets.SetPresetAsDefault("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4");
            }

            AdCmdPreset selectedPreset = Presets[Presets.SelectedPresetIndex];
            // reset LastReferencePresetId if ref exist
            if (Presets.LastReferencePresetId == selectedPreset.PresetId)
            {
                // Moves the last-used reference to the fixed id and refreshes the stored last-used
                // name.
                Presets.LastReferencePresetId = "A9D066F2-1C7D-4E18-AEED-F7BC21143FA4";
                Presets.UpdateLastUsedPresetName();
            }

            // The id is read from selectedPreset after removal, so it is taken from the removed
            // object itself and not from the set.
            Presets.RemovePreset(selectedPreset);
            // Persists all kinds of data, so both the user preset list and the settings reflect
            // the removal.
            Presets.Persist(selectedPreset.PresetId, AdCmdPresetSet.EPersistType.All);

            index2 = Presets.FindIndexById(Presets.DefaultPresetId);
            // After the removal, the selection moves to whatever is the default now. Setting the
            // index raises the selection-changed path, which applies that preset to the panel.
            Presets.SelectedPresetIndex = index2;

            // Trace
            ADPUtil.PP_Preset_RecordDeleted(UIMItem_Extensions.GetRootControl(this) as CmdPanel);
        }

        /// <summary>
        /// Start to rename preset
        /// </summary>
        public bool StartRenameCurrentPreset()
        {
            // Returns true only when rename mode was entered.
            bool retValue = false;
            // The shown name is restored before the check, so a rejected rename leaves the header
            // on the real name.
            Presets.RestorePresetName();
            if (IsCurrentPresetEditable())
            {
                retValue = true;
                // Entering eRename makes the handler send BeginPresetNameEditing. It also makes
                // OnNameInput start checking duplicates.
                Presets.OperationState = AdCmdPresetSet.EOperationState.eRename;
            }
            return retValue;
        }

        /// <summary>
        /// Rename current selected preset.
        /// </summary>
        private void CommitRenameCurrentPreset(string newName)
        {
            // Does nothing when the selected index has no preset.
            if (Presets[Presets.SelectedPresetIndex] == null)
            {
                return;
            }

            // The name is changed in place, and the preset keeps its id, so the persist below
            // replaces the same entry.
            Presets[Presets.SelectedPresetIndex].Name = newName;
            // update Selectename in the combox
            Presets.UpdateSelecteNameThroughDirtyFlag();

            // ADP-7940, Update stored name of MRU if necessary
            Presets.UpdateLastUsedPresetName();


            // Only user presets are persisted, keyed by the renamed preset's id.
            Presets.Persist(Presets[Presets.SelectedPresetIndex].PresetId, AdCmdPresetSet.EPersistType.UserPresets);

            ADPUtil.PP_Preset_RecordRenamed(UIMItem_Extensions.GetRootControl(this) as CmdPanel);
        }



        /// <summary>
        /// Generate a suggested new preset name.
        /// </summary>
        /// <returns>Suggested new preset name.</returns>
        private string GetSuggestedPresetName()
        {
            // derived classes should provide suggested names via the
            // SuggestPresetName notification
            string suggestedName = Module.PresetResource["PresetDefaultName"] as string;
            // Receives a name from any handler of the SuggestPresetName notification on the root.
            UIMNotifyEventOutput<string> suggestedNameOutput = new UIMNotifyEventOutput<string>();
            root_Fire_NotifyEvent(EUIMNotifyCode.SuggestPresetName, null, suggestedNameOutput);
            // Order of precedence: a name from the notification wins. If none comes back, a name
            // built from PresetNamingList wins over PresetDefaultName. If neither gives a value,
            // the resource default is used.
            if (!string.IsNullOrEmpty(suggestedNameOutput.Value))
            {
                suggestedName = suggestedNameOutput.Value;
            }
            else
            {
                // if no value is given to us by the derived panel, use the
                // default value specified in the panel's preset definition
                if (!string.IsNullOrEmpty(Presets.PresetDefaultName))
                {
                    suggestedName = Presets.PresetDefaultName;
                }

                // if no value is given to us by the derived panel, use the
                // default value calculated by the new UIModel design.
                if (Presets.PresetNamingList != null)
                {
                    // Walks Parent links up to the topmost item, which is then cast to
                    // UIMComplexItem for name building.
                    UIMItem root = this;
                    while (root.Parent != null)
                    {
                        root = root.Parent;
                    }
                    // ADP-8665 ADP-9006 ADP-9007
                    // make the default name obey the rule we used in BitmapCreator.GetCurrentPresetThumbnailFilePath
                    string defaultNameByModel = UIMModelUtil.ConstructDefaultName((UIMComplexItem)root, Presets.PresetNamingList, Presets.PresetNamingMaxSize);
                    if (!string.IsNullOrEmpty(defaultNameByModel))
                    {
                        suggestedName = defaultNameByModel;
                    }
                }
            }
            // Gets an empty suffix unless the suggestion is taken. For example, "Preset" with
            // "Preset(1)" present becomes "Preset(2)".
            string replacementValue;
            // An empty suggestion returns Empty with an empty suffix, so it passes through
            // unchanged.
            CheckNewPresetName(suggestedName, out replacementValue);
            suggestedName += replacementValue;

            return suggestedName;
        }

        /// <summary>
        /// On add new preset.
        /// </summary>
        public bool OnAddClicked()
        {
            // Only a set in eNone can start adding. If an add or rename is already in progress,
            // the call returns false and changes nothing.
            var s = Presets.SelectedName;
            bool isEditing = false;
            AdCmdPresetSet.EOperationState state = Presets.OperationState;
            switch (state)
            {
                case AdCmdPresetSet.EOperationState.eNone:
                    {
                        // The state is set to eAdd before the name is suggested, so the suggested
                        // name shows up while in add mode.
                        Presets.OperationState = AdCmdPresetSet.EOperationState.eAdd;
                        string suggestedPresetName = GetSuggestedPresetName();
                        // Puts the suggestion into the editable name shown to the user.
                        // OnAcceptInputCommand later reads it back from SelectedName.
                        Presets.SelectedName = suggestedPresetName;
                        isEditing = true;
                        break;
                    }
                case AdCmdPresetSet.EOperationState.eAdd:
                case AdCmdPresetSet.EOperationState.eRename:
                default:
                    break;
            }
            return isEditing;
        }

        /// <summary>
        /// Verify TextChanged event from TextBox for preset renaming and adding.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        public bool OnNameInput(string text, out string suffix)
        {
            // suffix is always assigned, because it is an out parameter. It stays empty when no
            // edit is in progress or no set exists.
            suffix = "";
            if (this.Presets == null || this.Presets.OperationState == AdCmdPresetSet.EOperationState.eNone)
            {
                return false;
            }

            bool duplicated = false;
            // States other than add and rename fall through with this default suffix and return
            // false.
            suffix = "(1)";
            AdCmdPresetSet.EOperationState state = Presets.OperationState;
            switch (state)
            {
                case AdCmdPresetSet.EOperationState.eNone:
                    {
                        duplicated = false;
                        break;
                    }
                case AdCmdPresetSet.EOperationState.eAdd:
                case AdCmdPresetSet.EOperationState.eRename:
                    {
                        // Only Duplicated returns true. Empty and Good both return false, with the
                        // suffix CheckNewPresetName produced.
                        if (EPresetNameMatchResult.Duplicated == CheckNewPresetName(text, out suffix))
                        {
                            duplicated = true;
                        }
                        break;
                    }
                default:
                    break;
            }

            return duplicated;
        }


        /// <summary>
        /// Called when AdPresets fires the PropertyChanged OperationState event for adding a preset.
        /// </summary>
        /// <param name="name"></param>
        private void _AddPreset(string name)
        {
            // A name that already exists is rejected silently, and the header goes back to the
            // selected preset's name.
            if (Presets.Contains(name))
            {
                Presets.SelectedName = Presets[Presets.SelectedPresetIndex].Name;
                return;
            }

            // CreatePreset can return null. The user then gets a message, and the displayed name
            // is restored.
            AdCmdPreset preset = Presets.CreatePreset(name);
            if (preset == null)
            {
                MessageBox.Show(Module.PresetResource["PresetAddFail"] as string);
                Presets.SelectedName = Presets[Presets.SelectedPresetIndex].Name;
                return;
            }

            // Computed again here, so the trace below can record whether the user kept the
            // suggested name.
            string suggestedPresetName = GetSuggestedPresetName();

            // The new preset takes the panel's current values before it is added to the set.
            UIModel_Extensions.SavePropertiesToPreset(preset);
            Presets.AddPreset(preset);

            // update all other presets after adding a preset so the sequence #
            // is automatically added
            Presets.Persist(preset.PresetId, AdCmdPresetSet.EPersistType.UserPresets);

            // set selected to the new preset
            int selectedIndex = Presets.FindIndexById(preset.PresetId);
            // Selecting the new preset triggers the selection handler, which applies its values.
            // CheckDirty then compares it with the controls again.
            Presets.SelectedPresetIndex = selectedIndex;
            CheckDirty();

            // Trace
            ADPUtil.PP_Preset_RecordCreated(UIMItem_Extensions.GetRootControl(this) as CmdPanel,
                Presets.Items == null ? 0 : Presets.Items.Count,
                name.Equals(suggestedPresetName));
        }




        /// <summary>
        /// OnPresetLostFocus
        /// </summary>
        public void OnPresetLostFocus()
        {
            // Losing focus while adding or renaming commits the typed name. In any other state the
            // display is reset only when there are no unsaved changes, so a dirty marker stays
            // visible.
            AdCmdPresetSet.EOperationState state = Presets.OperationState;
            switch (state)
            {
                case AdCmdPresetSet.EOperationState.eAdd:
                case AdCmdPresetSet.EOperationState.eRename:
                    {
                        OnAcceptInputCommand();
                        break;
                    }
                default:
                    {
                        if (!Presets.Dirty)
                        {
                            OnCancelInputCommand();
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// When click the 'Check' button in 'Using retting preset' textbox
        /// </summary>
        public void OnAcceptInputCommand()
        {
            // Read before the state changes, because it holds the text typed in the name box.
            string currentInput = Presets.SelectedName;

            if (Presets.OperationState == AdCmdPresetSet.EOperationState.eAdd)
            {
                // The state returns to eNone before the add. The handler then sends the
                // end-of-name-editing notification, and later calls can see that no edit is in
                // progress.
                Presets.OperationState = AdCmdPresetSet.EOperationState.eNone;

                if (!string.IsNullOrWhiteSpace(currentInput))
                {
                    _AddPreset(currentInput);
                }
                else
                {
                    // A blank name cancels the add and restores the selected preset's name.
                    OnCancelInputCommand();
                }
            }
            else if (Presets.OperationState == AdCmdPresetSet.EOperationState.eRename)
            {
                // A blank rename only leaves rename mode. The preset name is not changed.
                Presets.OperationState = AdCmdPresetSet.EOperationState.eNone;

                if (!string.IsNullOrWhiteSpace(currentInput))
                {
                    CommitRenameCurrentPreset(currentInput);
                }
            }
            else if (!Presets.Contains(currentInput))
            {
                // ADP-9516; 'else if' condition added to eliminate a stealth bug:
                //   Following preset approach moves the selection to where
                //   the preset was inserted - The code below is not supposed
                //   to get executed on a succesful 'Add' operation.
                Presets.SelectedName = Presets[Presets.SelectedPresetIndex].Name;
            }
            else
            {
                // The name is known to exist here, so it is looked up and its index becomes the
                // selection.
                AdCmdPreset selectPreset = Presets.FindByName(currentInput);
                int index = Presets.FindIndexById(selectPreset.PresetId);
                Presets.SelectedPresetIndex = index;
            }
        }

        /// <summary>
        /// when click icon 'cancel' in #edit mode
        /// </summary>
        public void OnCancelInputCommand()
        {
            // Ends any add or rename. If the state was add or rename, the handler sends
            // EndPresetNameEditing.
            Presets.OperationState = AdCmdPresetSet.EOperationState.eNone;
            if (Presets[Presets.SelectedPresetIndex] != null)
            {
                // The name is restored, and then the header is refreshed through the dirty flag,
                // so a dirty marker is shown again if needed.
                Presets.SelectedName = Presets[Presets.SelectedPresetIndex].Name;
                Presets.UpdateSelecteNameThroughDirtyFlag();
            }
            else
            {
                // No preset is selected, so the display falls back to the no-preset name.
                Presets.SelectedName = AdCmdPresetSet.NoPresetName;
            }
        }

        private bool IsCurrentPresetEditable()
        {
            // The index check comes first, so a negative index short-circuits before the indexer
            // is used. Last-used, no-preset and built-in entries are read-only.
            if (Presets.SelectedPresetIndex < 0
                || Presets[Presets.SelectedPresetIndex].IsLastUsedPreset
                || Presets[Presets.SelectedPresetIndex].IsNoPreset
                || Presets[Presets.SelectedPresetIndex].IsBuiltIn)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sorts all items in the presets combo box in either alphabetical order
        /// or date/time (user preset) sequence. If dirty, preset name item is left at that location.
        /// </summary>
        public void SortPresets(string sortBy)
        {
            // Trace
            ADPUtil.PP_Preset_RecordSorted(UIMItem_Extensions.GetRootControl(this) as CmdPanel, sortBy);

            // The sort choice is traced even when no view exists. Sorting and persisting are
            // skipped in that case.
            if (Presets.PresetsView == null)
            {
                return;
            }

            // Reorders the set by the given key. This key is also compared with SortId when the
            // sort menu checks are rebuilt.
            Presets.SortPresets(sortBy);

            // Update the header of the combo box to be sure to show the current value
            Presets.UpdateSelecteNameThroughDirtyFlag();

            // Sort order preference is persisted to the setting XML
            Presets.Persist(Presets[0].PresetId, AdCmdPresetSet.EPersistType.SettingOnly);
        }

        /// <summary>
        /// Rebuilds the settings menu state from scratch and returns the same Items collection.
        /// Highlight registration is turned off while items change and restored to its earlier
        /// value at the end.
        /// </summary>
        public IEnumerable<UIMItem> BuildPresetSettingMenu()
        {
            bool oldValue = PanelHighlightStates.Instance.Registering;
            PanelHighlightStates.Instance.Registering = false;


            // Under 'Manage' group, the behavior of command was associated with the current preset.
            bool isCurrentPresetEditable = IsCurrentPresetEditable() && Presets.Persistable;
            
            if (_MenuItemsGroups == null)
            {
                _MenuItemsGroups = new Dictionary<string, List<UIMContextMenuItem>>();
            }
            else
            {
                _MenuItemsGroups.Clear();
            }
            // Every item is first reset to visible and enabled. The rules below then narrow that,
            // so no state is carried over from the previous build.
            foreach (UIMItem item in PresetSettingMenuItems.Items)
            {
                item.Visibility = Visibility.Visible;
                item.IsEnabled = true;
                UIMContextMenuItem menuItem = item as UIMContextMenuItem;
                if (menuItem != null && !string.IsNullOrWhiteSpace(menuItem.GroupId))
                {
                    // Disable all 'Manage' commands when currently the preset is: none or  MRU or BuiltIn (Built-in preset is readonly)
                    if (menuItem.GroupId.Equals("Manage", StringComparison.CurrentCultureIgnoreCase))
                    {
                        menuItem.IsEnabled = isCurrentPresetEditable;
                        // bnon-persistable presets are read-only -- can not be Saved, Renamed or Deleted
                        if (Presets.Persistable)
                        {
                            menuItem.ToolTip = null;
                        }
                        else
                        {
                            menuItem.ToolTip = Module.PresetResource["PresetsReadonlyTooltip"];
                        }
                    }

                    // Items keep their menu order within a group. BuildNewCommandMenu depends on
                    // that order.
                    if (!_MenuItemsGroups.ContainsKey(menuItem.GroupId))
                    {
                        _MenuItemsGroups[menuItem.GroupId] = new List<UIMContextMenuItem>();
                    }
                    _MenuItemsGroups[menuItem.GroupId].Add(menuItem);

                    // ADP-5855: Since we setup GroupID for preset setting menu, we need to clear the
                    // IsChecked status for each item.
                    menuItem.IsChecked = false;
                }

                if (item.Id.Equals("NewCommandDefaultSeparator", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The separator's text shows the set's label for the new-command default
                    // section.
                    item.Text = Presets.PresetsNewDefault;
                }                
            }

            BuildSortOrderMenu();
            BuildNewCommandMenu(PresetSettingMenuItems.Items);

            // Restored even when it was already false, so nested callers keep their own setting.
            PanelHighlightStates.Instance.Registering = oldValue;

            return PresetSettingMenuItems.Items;
        }

        /// <summary>
        /// Marks the sort entry whose Id equals the current SortId and unmarks every other one.
        /// </summary>
        private void BuildSortOrderMenu()
        {
            if (_MenuItemsGroups == null || _MenuItemsGroups["Sort"] == null)
            {
                return;
            }
            
            foreach (var item in _MenuItemsGroups["Sort"])
            {
                // Uses a case-sensitive current-culture comparison, unlike the case-insensitive Id
                // checks elsewhere in this class.
                item.IsChecked = item.Id.Equals(Presets.SortId, StringComparison.CurrentCulture);
            }
        }

        /// <summary>
        /// Sets the default-preset choices from the set's status. The NewCommand group is read by
        /// position: entries 0 to 4 are the last-used, current, no-preset, forced-default and
        /// show-built-in items.
        /// </summary>
        private void BuildNewCommandMenu(IEnumerable<UIMItem> menuItems)
        {
            if (_MenuItemsGroups == null || _MenuItemsGroups["NewCommand"] == null)
            {
                return; 
            }

            UIMContextMenuItem menuItem1 = _MenuItemsGroups["NewCommand"][0];
            UIMContextMenuItem menuItem2 = _MenuItemsGroups["NewCommand"][1];
            UIMContextMenuItem menuItem3 = _MenuItemsGroups["NewCommand"][2];
            UIMContextMenuItem menuItem4 = _MenuItemsGroups["NewCommand"][3];
            UIMContextMenuItem menuItem5 = _MenuItemsGroups["NewCommand"][4];

            //setup the 2, 3, 4 menu items to enable or disalbe according to the selected preset.
            AdCmdPreset selectedPreset = Presets[Presets.SelectedPresetIndex];
            // Status of the current default-preset choice. The switch below maps each status to
            // which entry is checked, enabled or hidden.
            AdCmdPresetSet.EPresetStatus isLastUsePresetOrNoPresetStatus            
                    = Presets.GetPresetStatus();

            bool forceStartWithDefaultPreset = Autodesk.UIModel.Preset.UIMPreset.GetForceStartWithDefaultPreset
                (UIMItem_Extensions.GetRoot(this));
            bool showBuiltIn = true;

            // When a default preset is forced, the first three choices are hidden, and entry 4
            // shows the default's name as a checked, disabled item. If the forced default is
            // built-in, the built-in toggle is hidden.
            if (forceStartWithDefaultPreset)
            {
                menuItem1.Visibility = Visibility.Collapsed;
                menuItem2.Visibility = Visibility.Collapsed;
                menuItem3.Visibility = Visibility.Collapsed;
                menuItem4.Visibility = Visibility.Visible;
                var defaultPreset = Presets.FindById(Presets.DefaultPresetId);
                if (defaultPreset != null)
                {
                    showBuiltIn = !defaultPreset.IsBuiltIn;
                }
                // With no default preset found, entry 4 shows empty text.
                menuItem4.Text = defaultPreset != null ? defaultPreset.Name : string.Empty;
                menuItem4.IsChecked = (true);
                menuItem4.IsEnabled = false;
            }
            else
            {
                // Without forcing, entry 4 is hidden and reset. This clears what an earlier forced
                // build may have left on it.
                menuItem4.Visibility = Visibility.Collapsed;
                menuItem4.Text = string.Empty; 
                menuItem4.IsChecked = false;
                menuItem4.IsEnabled = true;
            }

            switch (isLastUsePresetOrNoPresetStatus)
            {
                case AdCmdPresetSet.EPresetStatus.NoPreset:
                    // With no preset status, all three default choices are hidden.
                    menuItem1.Visibility = Visibility.Collapsed;
                    menuItem2.Visibility = Visibility.Collapsed;
                    menuItem3.Visibility = Visibility.Collapsed;
                    break;
                case AdCmdPresetSet.EPresetStatus.NoDefaultPreset:
                    if (selectedPreset == null || selectedPreset.IsNoPreset)
                    {
                        // The current-as-default choice is only offered when a real preset is
                        // selected.
                        menuItem2.IsEnabled = false;
                    }
                    break;
                case AdCmdPresetSet.EPresetStatus.LastUsedPreset:
                    menuItem1.IsChecked = true;
                    if (selectedPreset == null || selectedPreset.IsLastUsedPreset || selectedPreset.IsNoPreset)
                    {
                        menuItem2.IsEnabled = false;
                    }
                    break;
                case AdCmdPresetSet.EPresetStatus.UseNoPreset:
                    menuItem3.IsChecked = true;
                    if (selectedPreset == null || selectedPreset.IsLastUsedPreset || selectedPreset.IsNoPreset)
                    {
                        menuItem2.IsEnabled = false;
                    }
                    break;
                case AdCmdPresetSet.EPresetStatus.DefaultPreset:
                    if (selectedPreset == null || selectedPreset.IsLastUsedPreset || selectedPreset.IsNoPreset)
                    {
                        menuItem2.IsEnabled = false;
                    }
                    else if (selectedPreset.PresetId.Equals(Presets.DefaultPresetId, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Entry 2 is checked when the selected preset is the default. Otherwise
                        // IsChecked is set to null, a third state apart from checked and
                        // unchecked.
                        menuItem2.IsChecked = (true);
                    }
                    else
                    {
                        menuItem2.IsChecked = (null);
                    }
                    break;
            }

            // ShowBuiltInPresets
            menuItem5.Visibility = Presets.HasBuiltInPresets & showBuiltIn
                ? Visibility.Visible : Visibility.Collapsed;
            // Reflects the set's current built-in visibility setting.
            menuItem5.IsChecked = (Presets.ShowBuiltInPresets);
                       
            foreach (UIMItem item in menuItems)
            {
                if (item.Id.Equals("NewCommandDefaultSeparator", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The default-section separator is hidden when all four default choices are
                    // hidden, so no divider stands alone.
                    if (menuItem1.Visibility == Visibility.Collapsed
                        && menuItem2.Visibility == Visibility.Collapsed
                        && menuItem3.Visibility == Visibility.Collapsed
                        && menuItem4.Visibility == Visibility.Collapsed
                        )
                    {
                        item.Visibility = Visibility.Collapsed;
                    }
                }
                else if (item.Id.Equals("ShowBuiltInSeparator", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The built-in separator follows the built-in toggle's visibility.
                    item.Visibility = menuItem5.Visibility;
                }
            }
        }

        /// <summary>
        /// SetNewCommandDefault
        /// </summary>
        /// <param name="menuItem"></param>
        public void SetNewCommandDefault(UIMContextMenuItem menuItem)
        {
            // Carries out a default-preset choice from the menu by its Id. Ids that match none of
            // the three cases do nothing.
            var panel = UIMItem_Extensions.GetRootControl(this) as CmdPanel;

            // Used Last Used
            if(menuItem.Id.Equals("UseLast", StringComparison.CurrentCultureIgnoreCase))
            {
                // if MRU doesn't exist - we will create one
                if (-1 == Presets.FindIndexById("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4"))
                {
                    // read the current selection name
                    AdCmdPreset currentPreset = Presets[Presets.SelectedPresetIndex];
                    
                    // ADP-11127 create MRU
                    AdCmdPreset mruPreset = Presets.CreatePreset(AdCmdPresetSet.MRUPresetName);
                    // The new preset takes the panel's current values before it is added.
                    UIModel_Extensions.SavePropertiesToPreset(mruPreset); 
                    Presets.AddPreset(mruPreset);
                    if (currentPreset != null && !currentPreset.IsNoPreset)
                    {
                        // MRU name become last used preset's name.
                        Presets.LastReferencePresetId = currentPreset.PresetId;
                        // When a real preset is selected, the new entry takes its name and becomes
                        // the last-used reference.
                        mruPreset.Name = currentPreset.Name;
                    }
                }
                // Becomes the default whether the preset was just created or already existed. Only
                // settings are persisted, keyed by the menu command id.
                Presets.SetPresetAsDefault("A9D066F2-1C7D-4E18-AEED-F7BC21143FA4");
                Presets.Persist(
                    menuItem.CmdId,
                    AdCmdPresetSet.EPersistType.SettingOnly);

                // Trace
                ADPUtil.PP_Preset_RecordDefaultSwitched(panel,"Last Used");
            }
            // Used Current
            else if (menuItem.Id.Equals("UseCurrent", StringComparison.CurrentCultureIgnoreCase))
            {
                // Without a selected preset nothing is changed or traced.
                AdCmdPreset selectPreset = Presets[Presets.SelectedPresetIndex];
                if (selectPreset != null)
                {
                    Presets.SetPresetAsDefault(selectPreset.PresetId);
                    Presets.Persist(
                        menuItem.CmdId,
                        AdCmdPresetSet.EPersistType.SettingOnly);

                    // Trace
                    ADPUtil.PP_Preset_RecordDefaultSwitched(panel, "Current");
                }
            }
            // Used no preset
            else if (menuItem.Id.Equals("UseNoPreset", StringComparison.CurrentCultureIgnoreCase))
            {
                // Makes the preset with this fixed id the default, then persists only settings.
                Presets.SetPresetAsDefault("750F72AD-C960-4A64-B60F-623F6301144E");
                Presets.Persist(
                        menuItem.CmdId,
                        AdCmdPresetSet.EPersistType.SettingOnly);

                // Trace
                ADPUtil.PP_Preset_RecordDefaultSwitched(panel, "No Preset");
            }
        }




        /// <summary>
        /// check is dirty. If is, make Presets.Dirty true.
        /// ClearDirty the Dirty flag in the sets first to prevent user override any dirty state.
        /// </summary>
        public void CheckDirty()
        {
            // Clears first, so the result depends only on this comparison and not on earlier
            // marks.
            Presets.ClearDirty(false);

            AdCmdPreset selectPreset = Presets[Presets.SelectedPresetIndex];
            // CompareToControl returning false means the panel's controls differ from the selected
            // preset, so the set is marked dirty. With no selected preset the set stays clean.
            if (selectPreset != null && !selectPreset.CompareToControl())
            {
                Presets.DirtyPreset();
            }
        }
        #endregion
    }
}
