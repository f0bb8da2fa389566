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
    }
}
