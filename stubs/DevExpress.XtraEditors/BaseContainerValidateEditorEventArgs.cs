// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an edited value to check: a handler may change it, or refuse it with an error text.
namespace DevExpress.XtraEditors.Controls
{
    using System;

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
}
