// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the items of a combo box.
namespace DevExpress.XtraEditors.Controls
{
    using System.Collections.ObjectModel;

    public class ComboBoxItemCollection : Collection<object>
    {
        public void AddRange(object[] items)
        {
            foreach (object item in items)
                Add(item);
        }

        // The list is read when it drops down: there is nothing to hold back while it changes.
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}
