// Stand-in for the CAD host's API: a document (part, assembly, drawing); no geometry.
namespace Inventor
{
    public interface Document
    {
        DocumentTypeEnum DocumentType { get; }
        string DisplayName { get; }
        string FullFileName { get; }
        string ModelStateName { get; }
        UnitsOfMeasure UnitsOfMeasure { get; }
        bool Dirty { get; }
        bool RequiresUpdate { get; }
        void Update();
        PropertySets PropertySets { get; }
        void Save();
        void SaveAs(string FileName, bool SaveCopyAs);
        void Close(bool SkipSave = false);
        Parameters Parameters { get; }
        AttributeSets AttributeSets { get; }
        DocumentsEnumerator ReferencedDocuments { get; }
        void Activate();
        SelectSet SelectSet { get; }
        void Update2(bool AcceptErrorsAndContinue = false);
        BrowserPanes BrowserPanes { get; }
        string SubType { get; }
        DocumentInterests DocumentInterests { get; }
        ObjectTypeEnum Type { get; }
    }
}
