// Stand-in for the ribbon control library: a document listed by the application menu (recent documents), pinned or not.
namespace Autodesk.Windows
{
    public class DocumentItem : RibbonItem
    {
        public bool IsPinned { get; set; }

        public string FullName { get; set; }
    }
}
