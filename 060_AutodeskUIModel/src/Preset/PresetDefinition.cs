using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.UIModel.Preset
{
    // Base class for all kinds controls
    [ContentProperty("Migrators")]
    public abstract class PresetDefinition
    {
        protected UIMItem _Item;

        public string PersistKey       { get; set; } = string.Empty;
        // Control property, e.g.
        // .IsChecked = preset.IsChecked;
        public string PropertyName     { get; protected set; } = string.Empty;

        // If design contains some default value for special use case or it is very rare for user set one value as None through our UI.
        public bool ApplyEvenDisabled   { get; set; } = true;

        /// <summary>
        /// Control if the preset property will apply to uia if the item is invisible in UI
        /// If it is set to false ,the preset will not be applied to the uia in case of the item is not available in UI
        /// </summary>
        public bool ApplyEvenInvisible  { get; set; } = false;

        /// <summary>
        /// Determines the life cycle of "No Preset" values,
        /// Different control has different behavior for "No Preset" values.
        /// 1. "None" for labels columns on tight toolbar 
        /// 2. "Empty" for editors on boolean'combobox on tight toolbar
        /// 3. "Empty" for labels columns on loose toolbar
        /// 4. "Current" for editors on boolean'combobox. 
        /// </summary>
        public ENoPresetValueLifeCycle NoPresetValueLifeCycle { get; set; }

        internal void SetTargetItem(UIMItem item)
        {
            _Item = item;
        }
        /// <summary>
        /// Indicate if the items is available to store value
        /// </summary>
        /// <returns></returns>
        public virtual bool IsValueValid()
        {
            // A definition without a bound item never stores or applies a value.
            if(_Item == null)
            {
                return false;
            }

            if(!ApplyEvenInvisible)
            {
                if (!_Item.IsAvailableInUI())
                {
                    return false;
                }
            }

            if(!ApplyEvenDisabled)
            {
                if(!_Item.IsEnabled)
                {
                    return false;
                }
            }

            return true;
        }

        // Implementation
        public void DisposeCore()
        {
            if (_Item != null)
            {
                _Item = null;
            }

            _Migrators?.Clear();
        }

        // Ask each presetDefinition to migrate current control value to the preset value and then through the depot save to the disk
        internal virtual bool  ApplyToControl(PresetItem item)
        {
            // An item that cannot take a value, or a preset value that was not read correctly, is
            // skipped, and true is returned so the apply continues.
            if (!IsValueValid())
            {
                return true;
            }

            if (item.Status != PresetItem.ItemStatus.Valid)
            {
                return true;
            }

            return ApplyCore(item);
        }

        // Ask each presetDefinition to compare whether preset value is the same to the current control value
        internal bool CompareToControl(PresetItem item)
        {
            // Entries that cannot be compared count as equal, so they never make a preset dirty.
            if (!IsValueValid())
            {
                return true;
            }

            if(item.Status != PresetItem.ItemStatus.Valid)
            {
                return true;
            }

            return CompareCore(item);
        }

        // Ask each presetDefinition to migrate current control value back into the preset value
        internal bool SaveToPreset(PresetItem item)
        {
            if(!IsValueValid())
            {
                return false;
            }
            // Returns false when the item cannot hold a value, leaving the preset entry unchanged.
            SaveToPresetCore(item);
            return true;
        }

        public  List<MigratorBase> Migrators
        {
            get
            {
                if (_Migrators == null)
                {
                    _Migrators = new List<MigratorBase>();
                }
                return _Migrators;
            }
        }

        private List<MigratorBase> _Migrators;

        internal abstract PresetItem CreatePresetItem();
        internal abstract bool  ApplyCore(PresetItem item);
        internal abstract bool CompareCore(PresetItem item);
        internal abstract void SaveToPresetCore(PresetItem item);
    }
}
