// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an item of a combo box with its value.
namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItem
    {
        public ComboBoxItem()
        {
        }

        public ComboBoxItem(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public override string ToString() => System.Convert.ToString(Value);
    }
}
