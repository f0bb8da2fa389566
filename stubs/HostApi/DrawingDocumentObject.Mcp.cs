// Stand-in for the CAD host's API: what the MCP tools read of a drawing: its first sheet is the active one; no sheet
// formats, styles, settings or print manager.
namespace Inventor
{
    public partial class DrawingDocumentObject
    {
        // The stand-in keeps no active sheet apart: the first one.
        public Sheet ActiveSheet => System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Cast<Sheet>(Sheets));
        public DrawingSettings DrawingSettings { get; set; }
        public PrintManager PrintManager { get; set; }
        public SheetFormats SheetFormats { get; set; } = EmptyCollection.Instance;
        public SheetSettings SheetSettings { get; set; }
        public SketchSettings SketchSettings { get; set; }
        public DrawingStylesManager StylesManager { get; set; }
    }
}
