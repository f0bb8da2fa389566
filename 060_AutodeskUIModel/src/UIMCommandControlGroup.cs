/*
 * Groups a panel's OK, Cancel and Apply buttons under the fixed id that
 * UIMCmdPanel.CommandControlGroup looks up. Each button setter swaps the button within Items and
 * labels the new one from shared module resources. GetControlState and EmulateClick dispatch on
 * UIMCommandControlEnum to the matching button, and the group supplies no search content of its
 * own.
 */
namespace Autodesk.UIModel
{
    [System.Windows.Markup.ContentProperty(nameof(Items))]
    public class UIMCommandControlGroup : UIMComplexItem, ISearchTarget, ISearchContentProvider
    {
        public UIMCommandControlGroup()
        {
            Template = UITemplate.CommandGroupDefault;
            // This id must equal the key UIMCmdPanel.CommandControlGroup uses to find the group in
            // its Items.
            base.Id = "UIMCommandControlGroupId";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _OKButton?.Dispose();
                _CancelButton?.Dispose();
                _ApplyButton?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The old button is removed from Items before the new one is stored. A new button's Text
        /// is replaced by the CmdPanel_OK resource string, which is null when that resource is
        /// missing or not a string. Assigning null removes the button, and there is no equality
        /// check, so reassigning the same button removes it and adds it again. Cancel and Apply
        /// follow the same pattern.
        /// </summary>
        public UIMButton OKButton
        {
            get { return _OKButton; }
            set
            {
                if (_OKButton != null) { Items.Remove(_OKButton); }
                _OKButton = value;
                if (_OKButton != null)
                {
                    System.Windows.ResourceDictionary resource = Module.CommonModuleResources;
                    _OKButton.Text = resource["CmdPanel_OK"] as string;
                    Items.Add(_OKButton);
                }
            }
        }

        public UIMButton CancelButton
        {
            get { return _CancelButton; }
            set
            {
                if (_CancelButton != null) { Items.Remove(_CancelButton); }
                _CancelButton = value;
                if (_CancelButton != null)
                {
                    System.Windows.ResourceDictionary resource = Module.CommonModuleResources;
                    _CancelButton.Text = resource["CmdPanel_Cancel"] as string;
                    Items.Add(_CancelButton);
                }
            }
        }

        public UIMButton ApplyButton
        {
            get { return _ApplyButton; }
            set
            {
                if (_ApplyButton != null) { Items.Remove(_ApplyButton); }
                _ApplyButton = value;
                if (_ApplyButton != null)
                {
                    System.Windows.ResourceDictionary resource = Module.CommonModuleResources;
                    // The Apply button takes its label from the CmdPanel_CreateNew resource key.
                    _ApplyButton.Text = resource["CmdPanel_CreateNew"] as string; ;
                    Items.Add(_ApplyButton);
                }
            }
        }

        /// <summary>
        /// Values other than OK, Cancel and Apply, such as Continue, report None.
        /// </summary>
        internal UIMCommandControlStateEnum GetControlState(UIMCommandControlEnum ctrl)
        {
            switch (ctrl)
            {
                case UIMCommandControlEnum.OK:
                    return _GetControlState(_OKButton);
                case UIMCommandControlEnum.Cancel:
                    return _GetControlState(_CancelButton);
                case UIMCommandControlEnum.Apply:
                    return _GetControlState(_ApplyButton);
                default:
                    return UIMCommandControlStateEnum.None;
            }
        }

        /// <summary>
        /// A missing button or one that is not Visible reports None even if it is disabled; a
        /// visible but disabled button reports Disabled; otherwise Available.
        /// </summary>
        private UIMCommandControlStateEnum _GetControlState(UIMButton btn)
        {
            if (btn == null) { return UIMCommandControlStateEnum.None; }
            if (btn.Visibility != System.Windows.Visibility.Visible) { return UIMCommandControlStateEnum.None; }
            if (!btn.IsEnabled) { return UIMCommandControlStateEnum.Disabled; }
            return UIMCommandControlStateEnum.Available;
        }

        /// <summary>
        /// Unmatched enum values and missing buttons are ignored; the button's state is not checked
        /// before the click is emulated.
        /// </summary>
        internal void EmulateClick(UIMCommandControlEnum ctrl)
        {
            switch (ctrl)
            {
                case UIMCommandControlEnum.OK:
                    _EmulateClick(_OKButton);
                    break;
                case UIMCommandControlEnum.Cancel:
                    _EmulateClick(_CancelButton);
                    break;
                case UIMCommandControlEnum.Apply:
                    _EmulateClick(_ApplyButton);
                    break;
            }
        }

        private void _EmulateClick(UIMButton btn)
        {
            if (btn != null)
            {
                btn.EmulateClick();
            }
        }

        private string Id { get; set; }

        #region Search
        /// <summary>
        /// Returning null gives this group no searchable content of its own.
        /// </summary>
        protected override SearchableContent BuildSearchContent() { return null; }

        #endregion

        private UIMButton _OKButton;
        private UIMButton _CancelButton;
        private UIMButton _ApplyButton;
    }
}
