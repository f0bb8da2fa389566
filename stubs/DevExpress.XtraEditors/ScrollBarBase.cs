// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the base of the skinnable scroll bars, here a WinForms scroll bar.
namespace DevExpress.XtraEditors
{
    using System.Windows.Forms;

    public abstract class ScrollBarBase : ScrollBar
    {
    }
}
