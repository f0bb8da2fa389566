// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): scrolls a view.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;

    public interface IEditorViewScroller
    {
        void ScrollTo(TextViewScrollState state);
    }
}
