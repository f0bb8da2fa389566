/*
 * Builds an automation ID for a preset entry in a ComboBox by joining the owning ComboBox's
 * AutomationId and the preset's PresetId with a dot; in every other case it returns an empty
 * string.
 */
using Autodesk.UIModel.Preset;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Generate automation IDs for preset items inside presetcomboboxes.
    /// </summary>
    public class PresetAutomationIdConverter : IValueConverter
    {
        #region Interface IValueConverter's Implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ComboBoxItem comboItem = value as ComboBoxItem;
            if (comboItem != null)
            {
                AdCmdPreset preset = comboItem.DataContext as AdCmdPreset;
                if (preset != null)
                {
                    // Finds the ComboBox that generated this container; the result is null when
                    // the item is not such a container.
                    ComboBox cb = ItemsControl.ItemsControlFromItemContainer(comboItem) as ComboBox;
                    if (cb != null)
                    {
                        string automationId = AutomationProperties.GetAutomationId(cb);
                        // Example: a ComboBox with AutomationId Presets and a preset whose
                        // PresetId is P1 gives Presets.P1.
                        if (!string.IsNullOrEmpty(automationId))
                            return automationId + "." + preset.PresetId;
                    }
                }
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion Interface IValueConverter's Implementation
    }
}
