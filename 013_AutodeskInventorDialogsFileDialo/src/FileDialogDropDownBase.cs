/*
 * Supplies the file dialog's combo boxes: a shared base that turns typed text into autocomplete
 * candidates and routes notify codes to overridable hooks, a selector item, and a generic
 * drop-down tied to a host control by category and id. Autocomplete resolves the typed folder part
 * against Owner.CurrentDir and caches one background listing task per folder-and-prefix key. It
 * then rebuilds each candidate as the folder text the user typed plus the entry's last path
 * segment. The generic drop-down reads its state and items from a BinaryReader in a fixed order
 * and sends user selections back through FileDialogTerm. After a selection it refreshes dependent
 * controls chosen by hard-coded ids.
 */
using Autodesk.UIModel;
using Autodesk.UIModel.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Threading.Tasks;
using Autodesk.Inventor.IPC;
using Path = System.IO.Path;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    public abstract class FileDialogDropDownBase : UIMSelector, UIMCmdTarget
    {
        /// <summary>
        /// Subclasses set this through SubType, and _GetFullList passes it to the autocomplete
        /// worker.
        /// </summary>
        public enum ComboBoxSubType
        {
            eGeneralComboBox = 0,
            eAddressBox = 1,
            eFileNameBox = 2,
        };

        /// <summary>
        /// Keyed by the resolved upper-cased folder and the typed name prefix, so repeating the same
        /// text reuses the first listing task instead of scanning the disk again. Entries are never
        /// removed, so a later change on disk is not seen through a cached key.
        /// </summary>
        private Dictionary<string, Task<string[]>> _AutoCompleteTasks;

        /// <summary>
        /// Owner is assigned once here; its setter is private, so it cannot be changed afterwards.
        /// </summary>
        public FileDialogDropDownBase(FileDialogData data)
        {
            Owner = data;
            VisibleEvenNoChild = true;
            AutomationIdPrefix = "FileDialog";
        }

        public FileDialogData Owner { get; private set; }

        /// <summary>
        /// The control is its own command target, and fire_NotifyEvent below handles its
        /// notifications; sealing stops derived classes from redirecting them.
        /// </summary>
        protected sealed override UIMCmdTarget _GetCmdTargetOverride()
        {
            return this;
        }

        /// <summary>
        /// Returns null when the text is empty or its folder part contains invalid or wildcard
        /// characters, so no listing is started for such input.
        /// </summary>
        protected override async Task<string[]> _GetFullList()
        {
            string input = Value;
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }

            // Splits the text at the last separator: "docs\pa" gives pathSection "docs\" and
            // prefix "pa", while "pa" gives an empty pathSection and the whole text as the prefix.
            int nLastPathSeparator = input.LastIndexOf(Path.DirectorySeparatorChar);
            string pathSection = (nLastPathSeparator == -1) ? string.Empty : input.Substring(0, nLastPathSeparator + 1);
            if (FileDialogUtil.HasInvalidChar(true, pathSection) || FileDialogUtil.HasWildChar(pathSection))
            {
                return null;
            }

            string setOfResolve = pathSection;
            // anything between % will be expanded
            if (!string.IsNullOrEmpty(setOfResolve))
            {
                setOfResolve = Environment.ExpandEnvironmentVariables(setOfResolve);
            }
            // Path.Combine drops CurrentDir when the expanded folder is rooted and appends it
            // otherwise; GetFullPath then collapses segments such as "..".
            setOfResolve = Path.Combine(Owner.CurrentDir, setOfResolve);
            setOfResolve = Path.GetFullPath(setOfResolve);
            setOfResolve = setOfResolve.ToUpper(); // avoid case sensitivity

            if (_AutoCompleteTasks == null)
            {
                _AutoCompleteTasks = new Dictionary<string, Task<string[]>>();
            }

            Task<string[]> task;
            // Only the folder part is upper-cased, so prefixes that differ only in case get
            // separate entries, e.g. "C:\WORK\DOCS\|pa" and "C:\WORK\DOCS\|Pa".
            string cacheKey = setOfResolve + "|" + input.Substring(nLastPathSeparator + 1);
            if (_AutoCompleteTasks.ContainsKey(cacheKey))
            {
                task = _AutoCompleteTasks[cacheKey];
            }
            else
            {
                // The worker receives the full typed text as well as the resolved folder.
                FileDialogAutoCompleteWorker worker = new FileDialogAutoCompleteWorker(SubType, setOfResolve, input);
                task = new Task<string[]>(() => { return worker.GetFullList(); });
                // The task is started and stored before the first await, so a second call with the
                // same key finds it and waits on the same listing.
                task.Start();
                _AutoCompleteTasks[cacheKey] = task;
            }

            string[] candidates = new string[] { };
            try
            {
                // On a timeout or any exception the empty array is returned, and the task stays
                // cached, so a later call with the same key waits on that same task again.
                candidates = await task?.WaitAsync(new TimeSpan(0, 1, 0)); // 1 minute timeout
            }
            catch
            {
                return candidates; // if the it got cancelled
            }

            if (candidates.Any())
            {
                // add pathsection to candidates
                Func<string[], string, string[]> GenerateFullPathList = (allEntries, pathSec) =>
                {
                    string[] fullPathList = new string[candidates.Length];
                    // The cut position comes from the first entry only and is applied to every
                    // entry. For example, "C:\A\B\x.ipt" gives index 6, so the kept part is
                    // "x.ipt", and with pathSection "b\" the result is "b\x.ipt".
                    int lastSlashIndex = allEntries.Any() ? allEntries[0].LastIndexOf(Path.DirectorySeparatorChar) : 0;
                    if (lastSlashIndex == -1)
                    {
                        lastSlashIndex = 0;
                    }
                    for (int i = 0; i < allEntries.Length; ++i)
                    {
                        // An entry whose length is exactly the cut index plus one has nothing
                        // after the cut, so its slot is left null.
                        if (lastSlashIndex != allEntries[i].Length - 1)
                        {
                            fullPathList[i] = pathSec + allEntries[i].Substring(lastSlashIndex + 1);
                        }
                    }
                    return fullPathList;
                };

                // The list is built on its own task with the same one-minute limit; any failure
                // there yields an empty array, never partial results.
                Task<string[]> pathListTask = new Task<string[]>(() => { return GenerateFullPathList(candidates, pathSection); });
                pathListTask.Start();

                try
                {
                    return await pathListTask?.WaitAsync(new TimeSpan(0, 1, 0)); // 1 minute timeout
                }
                catch
                {
                    // if the autocomplete task is time out or cancelled
                    return new string[] { };
                }
            }

            return candidates;
        }

        /// <summary>
        /// Maps four notify codes to the virtual hooks; MouseLeftButtonDown and every other code do
        /// nothing. The item arguments are ignored, and the method always returns true.
        /// </summary>
        public bool fire_NotifyEvent(EUIMNotifyCode code, UIMItem item, UIMItem cmdItem = null, UIMNotifyEventOutputBase output = null)
        {
            switch (code)
            {
                case EUIMNotifyCode.SelectionChanged:
                    _OnSelectionChanged();
                    break;
                case EUIMNotifyCode.ValueChanged:
                    _OnValueChanged();
                    break;
                case EUIMNotifyCode.DropDownOpened:
                    _OnDropDownOpened();
                    break;
                case EUIMNotifyCode.DropDownClosed:
                    _OnDropDownClosed();
                    break;
                case EUIMNotifyCode.MouseLeftButtonDown:
                    break;
            }

            return true;
        }

        /// <summary>
        /// The hooks are empty by default, so subclasses override only the events they react to.
        /// </summary>
        protected virtual void _OnSelectionChanged()
        {
        }

        protected virtual void _OnValueChanged()
        {
        }

        protected virtual void _OnDropDownOpened()
        {
        }

        protected virtual void _OnDropDownClosed()
        {        
        }
        /// <summary>
        /// Left unset it is eGeneralComboBox, the enum's zero value.
        /// </summary>
        public ComboBoxSubType SubType { get; set; }
    }

    /// <summary>
    /// Each item carries either an int or a string value, depending on the constructor used; the
    /// other value keeps its default. A tooltip is set only when one is given.
    /// </summary>
    class FileDialogSelectorItem : UIMSelectorItem
    {
        public FileDialogSelectorItem(string displayText, int value, string toolTip)
        {
            Text = displayText;
            IntValue = value;
            AutomationIdPrefix = "FileDialog";
            if (!string.IsNullOrEmpty(toolTip))
                ToolTip = toolTip;
        }

        public FileDialogSelectorItem(string displayText, string value, string toolTip)
        {
            Text = displayText;
            StringValue = value;
            AutomationIdPrefix = "FileDialog";
            if (!string.IsNullOrEmpty(toolTip))
                ToolTip = toolTip;
        }

        public int IntValue { get; set; }
        public string StringValue { get; set; }
    }

    /// <summary>
    /// A drop-down whose items carry ints or strings, depending on _ValueType, and whose data is
    /// exchanged with the host under _ControlCategory and _ControlId.
    /// </summary>
    internal class FileDialogDropDownCommon : FileDialogDropDownBase
    {
        private FileDialogControlCategory _ControlCategory;
        private Int32 _ControlId;
        private SelectorItemValueType _ValueType;

        public FileDialogDropDownCommon(FileDialogData data, FileDialogControlCategory ctrlCategory, Int32 controlId, SelectorItemValueType eValueType) : base(data)
        {
            _ControlCategory = ctrlCategory;
            _ControlId = controlId;
            _ValueType = eValueType;
        }

        /// <summary>
        /// A null selection, or one that is not a FileDialogSelectorItem, does nothing, including
        /// the cleared selection set by _SetContent. For a value type other than eInt or eString
        /// nothing is sent, but dependent controls are still refreshed.
        /// </summary>
        protected override void _OnSelectionChanged()
        {
            FileDialogSelectorItem selectedItem = SelectedItem as FileDialogSelectorItem;
            if (selectedItem != null)
            {
                if (_ValueType == SelectorItemValueType.eInt)
                {
                    FileDialogTerm.Instance.SetControlDataFromUI(Owner.FileDialogInterface, (Int32)_ControlCategory, _ControlId, selectedItem.IntValue);
                }
                else if (_ValueType == SelectorItemValueType.eString)
                {
                    FileDialogTerm.Instance.SetControlDataFromUI(Owner.FileDialogInterface, (Int32)_ControlCategory, _ControlId, selectedItem.StringValue);
                }
                _NotifySelectionChange();
            }

            return;
        }

        /// <summary>
        /// Only the control with category 0 and id 0 reloads on opening. It fetches the project
        /// list while a DataSetterLock(0, 0) is held, and leaves the list unchanged when the reply
        /// stream is missing or empty.
        /// </summary>
        protected override void _OnDropDownOpened()
        {
            if (_ControlCategory == 0 && _ControlId == 0)
            {
                using (new DataSetterLock(0, 0))
                {
                    FileDialogTerm.Instance.GetProjectsForUI(Owner.FileDialogInterface, out BinaryReader resParam);
                    if ((resParam?.BaseStream?.Length ?? 0) == 0) return;
                    GetControlDataForUI(resParam);
                }
            }
        }

        /// <summary>
        /// Reads in a fixed order: a visibility bool, an enabled bool, the selected value (Int32
        /// for eInt, a string for eString, nothing otherwise), a UInt32 count, then text and value
        /// for each item. For eInt with two items that is bool, bool, int, 2, then (string, int)
        /// twice. A writer out of step makes every later field misread.
        /// </summary>
        public void GetControlDataForUI(BinaryReader resParam)
        {
            Visibility = resParam.ReadBoolean() ? Visibility.Visible : Visibility.Collapsed;
            IsEnabled = resParam.ReadBoolean();
            int selectedIntValue = -1;
            string selectedStringValue = string.Empty;
            switch (_ValueType)
            {
                case SelectorItemValueType.eInt:
                    selectedIntValue = resParam.ReadInt32();
                    break;
                case SelectorItemValueType.eString:
                    selectedStringValue = resParam._ReadString();
                    break;
                default: break;
            }

            // For a value type other than eInt or eString, each item's text is read but its slot
            // stays null, and _SetContent skips it.
            UInt32 sz = resParam.ReadUInt32(); // initialize number
            var dropdownItem = new FileDialogSelectorItem[sz];
            for (int i = 0; i < sz; ++i)
            {
                string text = resParam._ReadString();
                switch (_ValueType)
                {
                    case SelectorItemValueType.eInt:
                        {
                            int itemValue = resParam.ReadInt32();
                            // Item ids are the control Id plus "_" and the index, e.g. Id "_0", Id
                            // "_1".
                            dropdownItem[i] = new FileDialogSelectorItem(text, itemValue, string.Empty) { Id = Id + "_" + i };
                        }
                        break;
                    case SelectorItemValueType.eString:
                        {
                            string itemValue = resParam._ReadString();
                            dropdownItem[i] = new FileDialogSelectorItem(text, itemValue, itemValue) { Id = Id + "_" + i }; // use str from RH as tooltip can help user to verify it
                        }
                        break;
                    default: break;
                }
            }

            // The items are replaced before the selection is restored, so the lookup searches the
            // new list; an unmatched value leaves nothing selected.
            _SetContent(dropdownItem);
            switch (_ValueType)
            {
                case SelectorItemValueType.eInt:
                    _SetSelectedItemWithValue(selectedIntValue);
                    break;
                case SelectorItemValueType.eString:
                    _SetSelectedItemWithValue(selectedStringValue);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Refreshes only the controls that depend on this one. Category 0 with id 0 refreshes
        /// owner controls 5 and 11; other category-0 ids refresh nothing.
        /// </summary>
        void _NotifySelectionChange()
        {
            // fill only the one that really needs
            if (_ControlCategory == 0)
            {
                if (_ControlId == 0)
                {
                    Owner.GetControlDataForUI(0, 5);
                    Owner.GetControlDataForUI(0, 11);
                }
            }
            else if (_ControlCategory == FileDialogControlCategory.eOptionsControl)
            {
                // Options control 7 refreshes options 8, 9 and 10 and control 0/10; 8 refreshes
                // only option 9; any other id refreshes nothing.
                switch (_ControlId)
                {
                    case 7:
                        {
                            Owner.Owner.GetOptionsDataForUI(8);
                            Owner.Owner.GetOptionsDataForUI(9);
                            Owner.Owner.GetOptionsDataForUI(10);
                            Owner.GetControlDataForUI(0, 10);
                        }
                        break;
                    case 8:
                        {
                            Owner.Owner.GetOptionsDataForUI(9);
                        }
                        break;
                }
            }
        }

        void _SetContent(FileDialogSelectorItem[] items)
        {
            // clear items first
            SelectedIndex = -1; // prevent firing selectionChanged event
            Items.Clear();
            foreach (FileDialogSelectorItem item in items)
            {
                // Null slots left by GetControlDataForUI are skipped here.
                if (item != null)
                {
                    Items.Add(item);
                }
            }
        }

        /// <summary>
        /// The first item with a matching IntValue wins; if none matches, the selection is left as
        /// it was.
        /// </summary>
        void _SetSelectedItemWithValue(Int32 value)
        {
            foreach (UIMItem item in Items)
            {
                FileDialogSelectorItem dropdownItem = item as FileDialogSelectorItem;
                if (dropdownItem != null && dropdownItem.IntValue == value)
                {
                    SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Same as the int overload, but the match ignores case.
        /// </summary>
        void _SetSelectedItemWithValue(string value)
        {
            foreach (UIMItem item in Items)
            {
                FileDialogSelectorItem dropdownItem = item as FileDialogSelectorItem;
                if (dropdownItem != null &&
                    string.Compare(dropdownItem.StringValue, value, true) == 0)
                {
                    SelectedItem = item;
                    break;
                }
            }
        }
    }
}
