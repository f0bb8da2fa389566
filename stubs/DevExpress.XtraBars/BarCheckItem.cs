// Stand-in for DevExpress WinForms (DevExpress.XtraBars): a check button of a bar: a click toggles it.
namespace DevExpress.XtraBars
{
    using System;

    public class BarCheckItem : BarItem
    {
        private bool m_checked;

        public bool Checked
        {
            get => m_checked;
            set
            {
                if (value == m_checked)
                {
                    return;
                }
                m_checked = value;
                Update();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this));
            }
        }

        public event ItemClickEventHandler CheckedChanged;

        protected override void OnClick()
        {
            // Each click toggles the item; there is no GroupIndex here, so checking it never
            // unchecks other items as a DevExpress group does.
            Checked = !Checked;
            base.OnClick();
        }

        protected override void Update()
        {
            base.Update();
            if (Button != null)
            {
                Button.Checked = m_checked;
            }
        }
    }
}
