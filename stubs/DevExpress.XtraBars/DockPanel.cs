// Stand-in for DevExpress WinForms (DevExpress.XtraBars): a panel docked at a side of its form (a WinForms panel with that dock style).
namespace DevExpress.XtraBars.Docking
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class DockPanel : Panel
    {
        private DockingStyle m_dock = DockingStyle.Left;

        public Guid ID { get; set; } = Guid.NewGuid();
        public DockPanelOptions Options { get; } = new DockPanelOptions();

        public Size OriginalSize
        {
            get => Size;
            set => Size = value;
        }

        public new DockingStyle Dock
        {
            get => m_dock;
            set
            {
                m_dock = value;
                base.Dock = value == DockingStyle.Left ? DockStyle.Left : value == DockingStyle.Right ? DockStyle.Right
                    : value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom
                    : value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None;
            }
        }
    }
}
