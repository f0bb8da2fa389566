// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a page of a tab control, with its header and page appearances.
namespace DevExpress.XtraTab
{
    using System.Windows.Forms;

    public class XtraTabPage : TabPage
    {
        public PageAppearance Appearance { get; } = new PageAppearance();

        /// <summary>Selecting a page shows it in its tab control (a WinForms tab page alone would not).</summary>
        protected override void Select(bool directed, bool forward)
        {
            if (Parent is TabControl tabControl)
            {
                tabControl.SelectedTab = this;
            }
            base.Select(directed, forward);
        }
    }
}
