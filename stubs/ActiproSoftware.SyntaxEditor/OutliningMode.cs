// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): whether and how a document is outlined.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining
{
    public enum OutliningMode
    {
        None,
        Manual,
        Automatic,
    }
}
