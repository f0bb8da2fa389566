// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): a document's outlining.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining
{
    public interface IOutliningManager
    {
        OutliningMode ActiveMode { get; set; }

        IOutliningNode RootNode { get; }
    }
}
