// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the appearances of a tree list's parts.
namespace DevExpress.XtraTreeList
{
    using DevExpress.Utils;

    public class TreeListAppearanceCollection
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
    }
}
