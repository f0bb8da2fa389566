/*
 * Multi-binding converter that picks a preset ComboBox tooltip from three values: the selected
 * index, a fixed tip and the preset set. A negative index shows the fixed tip; otherwise the
 * preset's name is shown, prefixed with the MRU preset name in parentheses when the set's selected
 * preset is the last used one.
 */
using Autodesk.UIModel.Preset;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Convert index and presetlist into tooltip strings which are shown next to combobox.
    /// </summary>
    public class PresetTooltipConverter : IMultiValueConverter
    {
        #region Interface ImultiValueConverter's Implementation

        public object Convert(object[] values, Type targetType, object parameter
            , CultureInfo culture)
        {
            // Any missing, null or unset input, common before every binding resolves, yields an
            // empty tooltip.
            if (values.Length != 3 || values[0] == null || values[0] == DependencyProperty.UnsetValue
                || values[1] == null || values[1] == DependencyProperty.UnsetValue
                || values[2] == null || values[2] == DependencyProperty.UnsetValue)
                return "";

            int inputIndex = (int)values[0];
            string staticTip = values[1] as string;
            AdCmdPresetSet presetList = values[2] as AdCmdPresetSet;
            if (presetList == null)
                return "";

            // A negative index, as a ComboBox reports with nothing selected, falls back to the
            // fixed tip.
            if (inputIndex < 0)
                return staticTip;

            string tooltip = presetList[inputIndex].Name;
            return (presetList.SelectedPresetIndex >= 0 && presetList
                [presetList.SelectedPresetIndex].IsLastUsedPreset)
                ? "(" + AdCmdPresetSet.MRUPresetName + ") " + tooltip : tooltip;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter
            , CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion Interface ImultiValueConverter's Implementation
    }
}
