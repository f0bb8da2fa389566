// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the value that a closed popup gives its editor.
namespace DevExpress.XtraEditors.Controls
{
    using System;

    public class QueryResultValueEventArgs : EventArgs
    {
        public QueryResultValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }
}
