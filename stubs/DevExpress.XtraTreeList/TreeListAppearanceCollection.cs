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
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();

        public System.Collections.IEnumerator GetEnumerator() =>
            new[] { Empty, Row, VertLine, HorzLine, SelectedRow, HideSelectionRow, HeaderPanel, FocusedCell }.GetEnumerator();

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}
