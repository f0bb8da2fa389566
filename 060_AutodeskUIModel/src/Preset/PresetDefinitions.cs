/*
 * Binds three kinds of preset definition to their controls: check boxes store a boolean, editors
 * store a string, and RVEC controls store a string value plus tolerance settings. Each definition
 * casts the attached item to its control type, creates the matching PresetItem, and implements
 * apply, compare and save. The base class calls these only when IsValueValid allows it. RvecPreset
 * stores numbers in a fixed en-US format and converts them to and from the current culture at each
 * boundary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;

namespace Autodesk.UIModel.Preset
{
    // base for CheckBox and  ProgCheckBox
    [ContentProperty("Migrators")]
    public class CheckBoxPreset : PresetDefinition
    {
        public CheckBoxPreset()
        {
            PropertyName = nameof(UIMCheckBox.IsChecked);
        }

        internal override PresetItem CreatePresetItem()
        {
            return new PresetItem_Boolean(this);
        }
        /// <summary>
        /// After IsChecked is set, the click command runs when it can execute, so applying a preset
        /// has the same effect as a user click. An item that is not a UIMCheckBox is skipped.
        /// </summary>
        internal override bool  ApplyCore(PresetItem item)
        {
            var bItem = (PresetItem_Boolean)item;
            var ccrlog = _Item as UIMCheckBox;
            if (ccrlog != null)
            {
                ccrlog.IsChecked = bItem.Value;
                if (ccrlog.ClickCommand != null && ccrlog.ClickCommand.CanExecute(null))
                {
                    ccrlog.ClickCommand.Execute(null);
                }
            }
            return true;
        }

        /// <summary>
        /// An indeterminate (null) control value never matches the preset value.
        /// </summary>
        internal override bool CompareCore(PresetItem item)
        {
            var itemValue = (PresetItem_Boolean)item;
            var ccrlog = (UIMCheckBox)_Item;

            var controlValue = ccrlog.IsChecked;
            var presetValue = itemValue.Value;
            return controlValue == presetValue && controlValue.HasValue;
        }

        /// <summary>
        /// Also rejects the indeterminate state, which ensures IsChecked.Value can be read when
        /// SaveToPresetCore is reached through SaveToPreset.
        /// </summary>
        public override bool IsValueValid()
        {
            if (!base.IsValueValid())
            {
                return false;
            }

            var ccrlog = (UIMCheckBox)_Item;
            if (ccrlog.IsChecked == null)
            {
                return false;
            }

            return true;
        }

        internal override void SaveToPresetCore(PresetItem item)
        {
            var itemBool = (PresetItem_Boolean)item;
            var ccrlog = (UIMCheckBox)_Item;
            itemBool.Value =  ccrlog.IsChecked.Value;
        }
    }

    // base for RvecPreset and ComboEditorPreset
    [ContentProperty("Migrators")]
    public class EditorPreset : PresetDefinition
    {
        public EditorPreset()
        {
            PropertyName = "Value";
        }

        internal override PresetItem CreatePresetItem()
        {
            return new PresetItem_String(this);
        }
        internal override bool  ApplyCore(PresetItem item)
        {
            var comboItem    = (PresetItem_String)item;
            var control    = (UIMEditor)_Item;
            control.Value    = comboItem.Value;
            return true;
        }

        /// <summary>
        /// Strings that differ in form but hold the same decimal count as equal: "1" and "1.0" both
        /// parse to 1 in the current culture and match.
        /// </summary>
        internal override bool CompareCore(PresetItem item)
        {
            var controValue = ((UIMEditor)_Item).Value;
            var presetValue = ((PresetItem_String)item).Value;

            if (controValue == presetValue)
            {
                return true;
            }

            //UIM-37344
            //Comparing the real numbers, differences in zero presentation need to be eliminate, 
            //example 1 and 1.0 have the same decimal presentation, but their string presentation aren't equal, NEXTGENDEV-9
            var dc = 0.0m;
            var dp = 0.0m;
            // Edge case: Data may lost precision if confortomg string to decimal, latest version is good, ignore it
            if(decimal.TryParse(controValue, out dc) && decimal.TryParse(presetValue, out dp) && decimal.Equals(dc,dp))
            {
                return true;
            }

            return false;
        }

        internal override void SaveToPresetCore(PresetItem item)
        {
            var prop = item as PresetItem_String;
            var control = _Item as UIMEditor;
            prop.Value = control.Value;
        }
    }

    [ContentProperty("Migrators")]
    public class RvecPreset : PresetDefinition
    {
        /// <summary>
        /// Convert the decimal point format
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sourceCulture"></param>
        /// <param name="targetCulture"></param>
        /// <returns></returns>
        private string ConvertDecimalFormat(string source, CultureInfo sourceCulture, CultureInfo targetCulture)
        {
            // No conversion for empty string or same culture
            if (string.IsNullOrEmpty(source)
                || sourceCulture.NumberFormat.NumberDecimalSeparator == targetCulture.NumberFormat.NumberDecimalSeparator)
            {
                // Returns early when the separators already agree, so en-US to en-GB leaves the
                // string as it is.
                return source;
            }

            var result = source;

            // Find the latest index of 0 - 9
            var lastDigitalCharIndex = source.LastIndexOfAny(_DigitalChar);
            
            var temp = 0M;
            // Only the part up to the last digit is parsed, and the rest is kept as a suffix.
            // Example from de-DE to en-US: in "1,5 mm" the last digit is at index 2, "1,5" parses
            // to 1.5, and the result is "1.5 mm". No digit, a last digit at index 0, or a prefix
            // that fails to parse returns the source unchanged.
            if (lastDigitalCharIndex <= 0 || !decimal.TryParse(source.Substring(0, lastDigitalCharIndex + 1), NumberStyles.Float,
                    sourceCulture, out temp))
            {
                // Avoid NaN
                return result;
            }

            result = temp.ToString(targetCulture) + source.Substring(lastDigitalCharIndex + 1);

            return result;
        }

        public RvecPreset()
        {
            PropertyName = "Value";
        }

        internal override PresetItem CreatePresetItem()
        {
            return new PresetItem_RVEC(this);
        }
        /// <summary>
        /// A null Value, which SaveToPresetCore writes for driven or erroneous controls, leaves the
        /// control untouched. Otherwise applying clears the driven state, sets the tolerance flag,
        /// and loads the tolerance values, each converted from the file culture.
        /// </summary>
        internal override bool  ApplyCore(PresetItem item)
        {
            var rvecItem = item as PresetItem_RVEC;
            if (rvecItem.Value != null)
            {
                var control = _Item as UIMRvec;                
                control.SetValueWithoutDelay(this.ConvertDecimalFormat(rvecItem.Value, _FileCulture, CultureInfo.CurrentCulture));
                control.DrivenRawValue = string.Empty;
                control.IsValueDriven = false;

                control.Toleranced = rvecItem.Toleranced;
                control.SetRVECIsToleranced();
                if (control.Toleranced)
                {
                    var sources = rvecItem.SetToleranceValuesToCollection();
                    ICollection<string> targets = new List<string>();
                    foreach (var source in sources)
                    {
                        // Tolerance values are converted from the file culture to the current
                        // culture, the same direction as the main value.
                        targets.Add(this.ConvertDecimalFormat(source, _FileCulture, CultureInfo.CurrentCulture));
                    }

                    control.ToleranceValues = targets;
                    control.LoadRVECToleranceValue();
                }
            }

            return true;
        }

        /// <summary>
        /// A driven control always counts as matching. Otherwise the value is compared after
        /// converting the preset value into the current culture, then the tolerance flag, then each
        /// tolerance value in order.
        /// </summary>
        internal override bool CompareCore(PresetItem item)
        {
            var control = _Item as UIMRvec;
            var presetValue = item as PresetItem_RVEC;

            if (control.IsValueDriven)
            {
                return true;
            }

            if (control.GetFullValue() != this.ConvertDecimalFormat(presetValue.Value, _FileCulture, CultureInfo.CurrentCulture) ||
                control.IsValueToleranced() != presetValue.Toleranced)
            {
                return false;
            }

            if (control.Toleranced)
            {
                control.GetRVECToleranceValue();
                
                var sources = presetValue.SetToleranceValuesToCollection();
                ICollection<string> targets = new List<string>();
                foreach (var source in sources)
                {
                   targets.Add(this.ConvertDecimalFormat(source, _FileCulture, CultureInfo.CurrentCulture));
                }

                return control.ToleranceValues.SequenceEqual(targets);
            }
            return true;
        }

        /// <summary>
        /// An erroneous control saving into the no-preset item leaves that item as it is. A driven
        /// or erroneous control stores null, so ApplyCore later skips it. Otherwise the value and
        /// tolerances are converted from the current culture to the file culture.
        /// </summary>
        internal override void SaveToPresetCore(PresetItem item)
        {
            var control = _Item as UIMRvec;
            var preset = item as PresetItem_RVEC;
            // Save no preset state
            if (_Item.GetErrorState() != UIMItem.UIMErrorState.Normal && item.IsNoPreset)
            {
                return;
            }
            if (control.IsValueDriven || control.State != UIMItem.UIMErrorState.Normal)
            {
                preset.Value = null;
                return;
            }

            preset.Value = this.ConvertDecimalFormat(control.GetFullValue(), CultureInfo.CurrentCulture, _FileCulture);

            preset.Toleranced = control.IsValueToleranced();
            if (preset.Toleranced)
            {
                control.GetRVECToleranceValue();
                var sources = control.ToleranceValues;
                ICollection<string> targets = new List<string>();
                foreach (var source in sources)
                {
                    targets.Add(this.ConvertDecimalFormat(source, CultureInfo.CurrentCulture, _FileCulture));
                }

                preset.SetToleranceValues(targets);
            }
        }
        /// <summary>
        /// Uses the base check rather than the override, so a preset can still be applied to a
        /// value-driven control and replace its driven value.
        /// </summary>
        internal override bool ApplyToControl(PresetItem item)
        {
            if (!base.IsValueValid())
            {
                return true;
            }

            if (item.Status != PresetItem.ItemStatus.Valid)
            {
                return true;
            }

            return ApplyCore(item);
        }

        /// <summary>
        /// Rejecting driven controls stops SaveToPreset from storing a driven value; ApplyToControl
        /// bypasses this check.
        /// </summary>
        public override bool IsValueValid()
        {
            if (!base.IsValueValid())
            {
                return false;
            }

            var uimRvec = (this._Item as UIMRvec);
            if (uimRvec.IsValueDriven)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Preset values are stored with en-US separators, so a file reads back the same under any
        /// UI culture.
        /// </summary>
        static readonly CultureInfo _FileCulture = new CultureInfo("en-US");
        static readonly char[] _DigitalChar = new[]
        {
            '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
        };
    }
}
