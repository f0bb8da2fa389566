// Stand-in for the CAD host's API: what the MCP tools read and change of DrawingDocumentObject.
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
