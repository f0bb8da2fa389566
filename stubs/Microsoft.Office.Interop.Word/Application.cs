// Stand-in for the word processor's interop: the application, in memory (no window is shown).
namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        internal Application()
        {
            Selection = new Selection(this);
        }

        public Documents Documents { get; } = new Documents();
        public Document ActiveDocument => Documents.Active;
        public Selection Selection { get; }
        public Window ActiveWindow { get; } = new Window();
        public bool Visible { get; set; }
        public WdWindowState WindowState { get; set; }
        public float Top { get; set; }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }
}
