// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the root dock panels of a dock manager.
namespace DevExpress.XtraBars.Docking
{
    using System.Collections.ObjectModel;

    public class DockPanelCollection : Collection<DockPanel>
    {
        private readonly DockManager m_manager;

        internal DockPanelCollection(DockManager manager)
        {
            m_manager = manager;
        }

        public void AddRange(DockPanel[] panels)
        {
            foreach (DockPanel panel in panels)
            {
                Add(panel);
            }
        }

        protected override void InsertItem(int index, DockPanel item)
        {
            base.InsertItem(index, item);
            m_manager.Track(item);
        }
    }
}
