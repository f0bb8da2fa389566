// An open window listed by the application menu.
namespace Autodesk.Inventor.InvAIRLookContent.Doc
{
    public class InvWindowItem : Autodesk.Windows.RibbonButton
    {
        public InvWindowItem(MDIWindowInfo window)
        {
            Window = window;
            Id = window.FullPath;
            Text = window.DisplayName;
        }

        public MDIWindowInfo Window { get; }
    }
}
