/*
 * Two subclasses of the check box whose displayed content follows the checked state.
 * UIMToggleButton reads OnToolTip and OffToolTip from a UIMToggleButtonMeta in SetupUI and returns
 * one of them as ToolTip. UIMToggleImageButton works the same way for ImageUri, using OnImage and
 * OffImage, and applies the ToggleImageHeaderButton template. Each overrides _OnIsCheckedChanged
 * to raise a property change for its derived property, so bindings reread that property whenever
 * the state flips.
 */
using System;

namespace Autodesk.UIModel
{
    public class UIMToggleButton : UIMCheckBox
    {
        public UIMToggleButton()
        { }

        public override void SetupUI(UIMItemMeta meta)
        {
            base.SetupUI(meta);

            // If the meta is of another type, both tooltips keep their values after the base
            // setup.
            UIMToggleButtonMeta togglebutton_meta = meta as UIMToggleButtonMeta;
            if (null != togglebutton_meta)
            {
                this.OnToolTip = togglebutton_meta.OnToolTip;
                this.OffToolTip = togglebutton_meta.OffToolTip;
            }
        }

        public override System.Object ToolTip
        {
            get
            {
                // Chosen on every read: a checked item returns OnToolTip and an unchecked one
                // returns OffToolTip.
                return IsChecked.Value ? OnToolTip : OffToolTip;
            }
        }

        protected override void _OnIsCheckedChanged()
        {
            base._OnIsCheckedChanged();

            // ToolTip is computed rather than stored, so nothing else tells bindings it changed
            // when IsChecked does.
            _NotifyPropertyChanged(ToolTipPropertyName);
        }

        public System.Object OnToolTip { get; set; }
        public System.Object OffToolTip { get; set; }

        #region ICloneable Members

        public override UIMItem CopyConstructor()
        {
            return new UIMToggleButton();
        }

        public override void CopyValues(ref UIMItem newItem)
        {
            base.CopyValues(ref newItem);

            UIMToggleButton target = newItem as UIMToggleButton;
            if (null != target)
            {
                target.ToolTip = this.ToolTip;
                target.OffToolTip = this.OffToolTip;
                target.OnToolTip = this.OnToolTip;
            }
        }

        #endregion
    }

    public class UIMToggleImageButton : UIMToggleButton
    {
        public UIMToggleImageButton()
        {
            // This template replaces the ones set by the UIMButton and UIMCheckBox constructors,
            // which run first.
            this.Template = UITemplate.ToggleImageHeaderButton;
        }

        public override void SetupUI(UIMItemMeta meta)
        {
            base.SetupUI(meta);

            UIMToggleImageButtonMeta toggle_button_meta = meta as UIMToggleImageButtonMeta;
            if (null != toggle_button_meta)
            {
                this.OnImage = toggle_button_meta.OnImage;
                this.OffImage = toggle_button_meta.OffImage;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                // Computed from the state on every read; for example, after IsChecked goes from
                // false to true, the next read returns OnImage.
                return IsChecked.Value ? OnImage : OffImage;
            }
        }

        protected override void _OnIsCheckedChanged()
        {
            base._OnIsCheckedChanged();

            _NotifyPropertyChanged(ImageUriPropertyName);
        }

        public Uri OnImage { get; set; }
        public Uri OffImage { get; set; }

        #region ICloneable Members

        public override UIMItem CopyConstructor()
        {
            return new UIMToggleImageButton();
        }

        public override void CopyValues(ref UIMItem newItem)
        {
            base.CopyValues(ref newItem);

            // The base CopyValues already copies the tooltips and the checked state; this adds the
            // two image URIs.
            UIMToggleImageButton target = newItem as UIMToggleImageButton;
            if (null != target)
            {
                target.OnImage = this.OnImage;
                target.OffImage = this.OffImage;
            }
        }

        #endregion
    }
}
