// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the items of an image combo box.
namespace DevExpress.XtraEditors.Controls
{
    using System.Collections.ObjectModel;

    public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
    {
        public void Add(object item) => base.Add((ImageComboBoxItem)item);

        public void AddRange(object[] items)
        {
            foreach (object item in items)
            {
                Add(item);
            }
        }

        public ImageComboBoxItem GetItem(int index) => index >= 0 && index < Count ? this[index] : null;

        /// <summary>The item that stands for a value (null: none).</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem item in this)
            {
                if (Equals(item.Value, value) || System.Convert.ToString(item.Value) == System.Convert.ToString(value))
                {
                    return item;
                }
            }
            return null;
        }
    }
}
