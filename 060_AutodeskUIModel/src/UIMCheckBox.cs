/*
 * Adds a nullable checked state to the button model, starting at false and marked InPreset.
 * Setting IsChecked to a different value stores it, raises a property change, calls the
 * _OnIsCheckedChanged hook that subclasses override, then fires CheckBoxIsCheckedChanged.
 * NeedNotifyContainer reports that code as the only one the container should be told about. The
 * state is saved to and restored from a persist depot as a string under the "IsChecked" key, and
 * it is copied to clones.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using Autodesk.UIModel.Preset;
using Autodesk.UiaSupport;

namespace Autodesk.UIModel
{
    public class UIMCheckBox : UIMButton, ICheckableItem
    {
        public UIMCheckBox()
        {
            Template = UITemplate.CheckBoxDefault;
            InPreset = true;
        }

        public const String IsCheckedPropertyName = "IsChecked";
        private Nullable<Boolean> _IsChecked = false;
        public Nullable<Boolean> IsChecked
        {
            get { return _IsChecked; }
            set
            {
                Nullable<Boolean> oldValue = _IsChecked, newValue = value;
                // Assigning the current value does nothing: no property change, hook call or
                // notification.
                if (oldValue != newValue)
                {
                    _IsChecked = value;

                    _NotifyPropertyChanged(IsCheckedPropertyName);
                    _OnIsCheckedChanged();

                    root_Fire_NotifyEvent(EUIMNotifyCode.CheckBoxIsCheckedChanged, null, null);
                }
            }
        }

        protected virtual void _OnIsCheckedChanged()
        {
        }

        #region IPersistable implement

        public override PresetDefinition CreatePresetDefinition()
        {
            return new CheckBoxPreset();
        }

        public override void GetUIStates(IPersistDepot depot)
        {
            // When GetPersistable returns true, no state is written.
            if (depot.GetPersistable())
                return;
            // Nullable ToString gives "True" or "False", or an empty string when the value is
            // null; SetUIStates skips an empty value on restore.
            depot.SetProperty(IsCheckedPropertyName, IsChecked.ToString());
        }

        public override void SetUIStates(IPersistDepot depot)
        {
            String value = depot.GetProperty(IsCheckedPropertyName);
            if (String.IsNullOrEmpty(value))
                return;

            try
            {
                // Boolean.Parse accepts "True" or "False" in any letter case; any other text
                // throws, the exception is swallowed, and the current state is kept.
                IsChecked = Boolean.Parse(value);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        public override UIMItem CopyConstructor()
        {
            return new UIMCheckBox();
        }

        public override void CopyValues(ref UIMItem newItem)
        {
            base.CopyValues(ref newItem);

            UIMCheckBox target = newItem as UIMCheckBox;
            if (null != target)
            {
                target.IsChecked = IsChecked;
            }
        }

        public override bool NeedNotifyContainer(EUIMNotifyCode code)
        {
            return code == EUIMNotifyCode.CheckBoxIsCheckedChanged;
        }
    }
}
