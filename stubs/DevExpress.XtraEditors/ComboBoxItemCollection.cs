// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the items of a combo box.
namespace DevExpress.XtraEditors.Controls
{
    using System.Collections.ObjectModel;

    public class ComboBoxItemCollection : Collection<object>
    {
        public void AddRange(object[] items)
        {
            foreach (object item in items)
            {
                Add(item);
            }
        }

        /// <summary>Nothing is redrawn here while items change, so there is nothing to hold back.</summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}
