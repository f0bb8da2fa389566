// Stand-in for the CAD host's API: a drawing with its resources (borders, title blocks, sketched symbols).
namespace Inventor
{
    public interface DrawingDocument : _DrawingDocument
    {
        BorderDefinitions BorderDefinitions { get; }
        TitleBlockDefinitions TitleBlockDefinitions { get; }
        SketchedSymbolDefinitions SketchedSymbolDefinitions { get; }
        bool IsInventorDWG { get; }
        bool IsModifiable { get; }
        Sheets Sheets { get; }
        void SaveAsInventorDWG(string FileName, bool SaveCopyAs);
        Sheet ActiveSheet { get; }
        DrawingStylesManager StylesManager { get; }
        SketchSettings SketchSettings { get; }
        DrawingSettings DrawingSettings { get; }
        SheetSettings SheetSettings { get; }
        PrintManager PrintManager { get; }
        SheetFormats SheetFormats { get; }
    }
}
