// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the items of a combo box.
namespace DevExpress.XtraEditors.Controls
{
    using System.Collections.ObjectModel;

    public class ComboBoxItemCollection : Collection<object>
    {
    }
}
