// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a page of a tab control, with its header and page appearances.
namespace DevExpress.XtraTab
{
    using System.Windows.Forms;

    public class XtraTabPage : TabPage
    {
        public PageAppearance Appearance { get; } = new PageAppearance();
    }
}
