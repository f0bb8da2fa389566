// Stand-in for the CAD host's API: what the MCP tools read of a drawing: no sheets, sheet formats, styles, settings or
// print manager (the stand-in keeps a drawing's resources only).
namespace Inventor
{
    public partial class DrawingDocumentObject
    {
        public Sheet ActiveSheet { get; set; }
        public DrawingSettings DrawingSettings { get; set; }
        public PrintManager PrintManager { get; set; }
        public SheetFormats SheetFormats { get; set; } = EmptyCollection.Instance;
        public SheetSettings SheetSettings { get; set; }
        public Sheets Sheets { get; set; }
        public SketchSettings SketchSettings { get; set; }
        public DrawingStylesManager StylesManager { get; set; }
    }
}
