// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a skinnable tab control with its appearances.
namespace DevExpress.XtraTab
{
    using System.Windows.Forms;
    using DevExpress.LookAndFeel;
    using DevExpress.Utils;

    public class XtraTabControl : TabControl, ISupportLookAndFeel, System.ComponentModel.ISupportInitialize
    {
        public XtraTabControl()
        {
            AppearancePage.PageClient.Changed += (sender, e) =>
            {
                foreach (TabPage page in TabPages)
                {
                    page.BackColor = AppearancePage.PageClient.BackColor;
                }
            };
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public PageAppearance AppearancePage { get; } = new PageAppearance();

        private XtraTabPage m_previous;
        private int m_updates;

        public new XtraTabPageCollection TabPages => new XtraTabPageCollection(base.TabPages);

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set => SelectedTab = value;
        }

        public int SelectedTabPageIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }

        public new event TabPageEventHandler Selected;
        public event TabPageChangedEventHandler SelectedPageChanged;

        public void BeginUpdate()
        {
            if (m_updates++ == 0)
            {
                SuspendLayout();
            }
        }

        public void EndUpdate()
        {
            if (--m_updates == 0)
            {
                ResumeLayout();
            }
        }

        protected override AccessibleObject CreateAccessibilityInstance() => new DevExpress.Accessibility.RoleAccessible(this, AccessibleRole.PageTabList);

        protected override void OnSelected(TabControlEventArgs e)
        {
            base.OnSelected(e);
            Selected?.Invoke(this, new TabPageEventArgs(e.TabPage as XtraTabPage));
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage page = SelectedTabPage;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(m_previous, page));
            m_previous = page;
        }

        // The designer's initialization brackets: nothing waits for them here.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
