/*
 * Two preset definitions for selector controls. SelectorPreset_Index keeps the selected position
 * as an int item, and SelectorPreset_Id keeps the selected entry's Id as a string item. Apply
 * changes the selection only when the stored entry exists and passes the ApplyEvenInvisible and
 * ApplyEvenDisabled checks, yet reports success either way. Compare treats an entry that cannot be
 * applied as a match, so such entries never count as a difference from the preset.
 */
using System.Windows.Markup;

namespace Autodesk.UIModel.Preset
{
    [ContentProperty("Migrators")]
    public class SelectorPreset_Index : PresetDefinition
    {
        public SelectorPreset_Index() : base()
        {
            PropertyName = "SelectedIndex";
        }

        internal override PresetItem CreatePresetItem()
        {
            return new PresetItem_Int(this);
        }

        internal override bool ApplyCore(PresetItem item)
        {
            // An entry that is out of range, null, hidden or disabled is skipped silently, and
            // true is returned in every case.
            if (_IsSelectorItemApplicableForPreset(_Item as UIMSelector, ((PresetItem_Int)item).Value))
            {
                ((UIMSelector)_Item).SelectedIndex = ((PresetItem_Int)item).Value;
            }
            return true;
        }

        internal override bool CompareCore(PresetItem item)
        {
            // A stored index that could not be applied is treated as matching the control.
            if (!_IsSelectorItemApplicableForPreset(_Item as UIMSelector, ((PresetItem_Int)item).Value))
            {
                return true;
            }
            return ((UIMSelector)_Item).SelectedIndex == ((PresetItem_Int)item).Value;
        }

        internal override void SaveToPresetCore(PresetItem item)
        {
            ((PresetItem_Int)item).Value = ((UIMSelector)_Item).SelectedIndex;
        }

        /// <summary>
        /// Example: with three entries, index 3 or -1 fails the range check. Index 1 still needs a
        /// non-null entry that is available in the UI, unless ApplyEvenInvisible is set, and
        /// enabled, unless ApplyEvenDisabled is set.
        /// </summary>
        private bool _IsSelectorItemApplicableForPreset(UIMSelector selector, int index)
        {
            if (index < 0 || index >= selector.Items.Count)
            {
                return false;
            }
            UIMItem uIMItem = selector.Items[index];
            if (uIMItem == null)
            {
                return false;
            }
            if (!ApplyEvenInvisible && !uIMItem.IsAvailableInUI())
            {
                return false;
            }
            if (!ApplyEvenDisabled && !uIMItem.IsEnabled)
            {
                return false;
            }
            return true;
        }
    }

    [ContentProperty("Migrators")]
    public class SelectorPreset_Id : PresetDefinition
    {
        public SelectorPreset_Id() : base()
        {
            PropertyName = "SelectedIndex";
        }

        internal override PresetItem CreatePresetItem()
        {
            return new PresetItem_String(this);
        }

        internal override bool ApplyCore(PresetItem item)
        {
            UIMSelector uIMSelector = (UIMSelector)_Item;
            if (((PresetItem_String)item).Value == null)
                return true;
            // Looks the entry up by the stored id string; a null result means nothing is applied.
            UIMItem uIMItem = uIMSelector.Items[((PresetItem_String)item).Value];
            if (uIMItem == null)
                return true;
            if (_IsSelectorItemApplicableForPreset(uIMItem))
            {
                uIMSelector.SelectedItem = uIMItem;
            }
            return true;
        }

        internal override bool CompareCore(PresetItem item)
        {
            UIMSelector uIMSelector = (UIMSelector)_Item;
            if (((PresetItem_String)item).Value == null)
                return true;
            UIMItem uIMItem = uIMSelector.Items[((PresetItem_String)item).Value];
            // Checks whether the currently selected entry can be applied, not the stored one. If
            // the current selection is hidden, disabled or absent, it counts as matching.
            return
                _IsSelectorItemApplicableForPreset(uIMSelector.SelectedItem) ?
                uIMSelector.SelectedItem == uIMItem :
                true;
        }

        internal override void SaveToPresetCore(PresetItem item)
        {
            UIMSelector uIMSelector = (UIMSelector)_Item;
            UIMItem uIMItem = uIMSelector.SelectedItem;
            // A selection stores its Id. With no selection, a no-preset item falls back to the
            // first entry's Id, and any other item stores an empty string.
            if (uIMItem != null)
            {
                ((PresetItem_String)item).Value = uIMItem.Id;
            }
            else if (item.IsNoPreset && uIMSelector.Items.Count > 0)
            {
                // In <No preset> case, apply the item at 0 index in control selector.
                ((PresetItem_String)item).Value = ((UIMSelector)_Item).Items[0].Id;
            }
            else
            {
                ((PresetItem_String)item).Value = "";
            }
        }

        private bool _IsSelectorItemApplicableForPreset(UIMItem item)
        {
            if (item == null) return false;
            if (!ApplyEvenInvisible && !item.IsAvailableInUI())
            {
                return false;
            }
            if (!ApplyEvenDisabled && !item.IsEnabled)
            {
                return false;
            }
            return true;
        }
    }
}
