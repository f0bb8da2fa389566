// Stand-in for DevExpress WinForms (DevExpress.XtraBars): an item's place on a bar (and whether a group starts before it).
namespace DevExpress.XtraBars
{
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }
}
