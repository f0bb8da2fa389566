/*
 * Models a clickable item whose click is exposed as ICommand objects for binding. ClickCommand
 * goes through _OnButtonClicked, which calls RegisterClick(false) and then the overridable
 * _OnClicked. The base _OnClicked passes UIASupport.Invoke a callback that fires the ButtonClicked
 * notification, along with the item's Id. When the runtime type also implements ICheckableItem, a
 * second command flips the check state and then takes the same path. EmulateClick enters that path
 * directly. CopyConstructor and CopyValues together produce a copy that carries IsDefault and
 * IsCancel.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.UIModel.Preset;
using Autodesk.UiaSupport;

namespace Autodesk.UIModel
{
    public class UIMButton : UIMItem, ISearchTarget, ISearchContentProvider
    {
        public UIMButton()
        {
            Template = UITemplate.ButtonIconOnly;
            IsDefault = false;
            IsCancel = false;
            ClickCommand = new UIMRelayCommand(_OnButtonClicked);

            // The cast tests the runtime type, so it succeeds for subclasses such as UIMCheckBox
            // that implement ICheckableItem even though UIMButton does not; for a plain button
            // ClickLabelCommand stays null.
            var checkableItem = this as ICheckableItem;
            if (checkableItem != null)
            {
                ClickLabelCommand = new UIMRelayCommand((object parameter) =>
                {
                    // True becomes false and false becomes true, while a null state stays null;
                    // the state changes before the click is reported.
                    checkableItem.IsChecked = checkableItem.IsChecked != null ? !checkableItem.IsChecked.Value : null;
                    _OnButtonClicked(parameter);
                });
            }
        }

        public ICommand ClickCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Special command for check box parser.
        /// </summary>
        public ICommand ClickLabelCommand
        {
            get;
            private set;
        }

        public Boolean IsDefault
        {
            get;
            set;
        }

        public Boolean IsCancel
        {
            get;
            set;
        }

        private void _OnButtonClicked(Object parameter)
        {
            RegisterClick(false);
            _OnClicked(parameter);
        }

        protected virtual void _OnClicked(Object parameter)
        {
            Autodesk.UiaSupport.UIASupport.Invoke(() =>
            {
                root_Fire_NotifyEvent(EUIMNotifyCode.ButtonClicked, null, null);
            }
            , this.Id);
        }

        internal void EmulateClick()
        {
            // A hidden, collapsed or disabled item ignores emulated clicks, so no click is
            // registered and no notification is fired.
            if (this.Visibility != Visibility.Visible || !this.IsEnabled)
            {
                return;
            }

            _OnButtonClicked(this);
        }

        public override UIMItem CopyConstructor()
        {
            return new UIMButton();
        }

        public override void CopyValues(ref UIMItem newItem)
        {
            base.CopyValues(ref newItem);

            UIMButton target = newItem as UIMButton;
            if (null != target)
            {
                target.IsDefault = IsDefault;
                target.IsCancel = IsCancel;
            }
        }
    }
}
