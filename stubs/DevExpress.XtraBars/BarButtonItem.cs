// Stand-in for DevExpress WinForms (DevExpress.XtraBars): a button of a bar or menu; a check button's click presses or releases it (Down).
namespace DevExpress.XtraBars
{
    using System.Windows.Forms;

    public class BarButtonItem : BarItem
    {
        private bool m_down;

        public BarButtonStyle ButtonStyle { get; set; }
        public int GroupIndex { get; set; }
        public bool AllowAllUp { get; set; }

        public bool Down
        {
            get => m_down;
            set { m_down = value; Update(); }
        }

        protected override void OnClick()
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)
            {
                // A pressed button of a group is released only where the group allows none pressed.
                Down = !m_down || (GroupIndex != 0 && !AllowAllUp);
            }
            base.OnClick();
        }

        internal override ToolStripItem CreateMenuItem()
        {
            var entry = (ToolStripMenuItem)base.CreateMenuItem();
            entry.Checked = m_down;
            return entry;
        }

        protected override void Update()
        {
            base.Update();
            if (Button != null)
            {
                Button.Checked = m_down;
            }
        }
    }
}
