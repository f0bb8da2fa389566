// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an editor's value about to change; cancel keeps the old one.
namespace DevExpress.XtraEditors.Controls
{
    using System.ComponentModel;

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; set; }
    }
}
