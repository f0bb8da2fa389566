// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a value that an editor refused, and what to do about it.
namespace DevExpress.XtraEditors.Controls
{
    using System;

    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, object value)
        {
            ErrorText = errorText;
            Value = value;
        }

        public string ErrorText { get; set; }
        public object Value { get; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }
}
