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
        bool Dirty { get; set; }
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
        BrowserPanes BrowserPanes { get; }
        DocumentsEnumerator FindWhereUsed(string FullFileName);
        string FullDocumentName { get; }
        bool Open { get; }
        void ReleaseReference();
        SelectSet SelectSet { get; }
        ObjectTypeEnum Type { get; }
        Views Views { get; }
        void Save2(bool SaveDependents = true, object DocumentsToSave = null);
    }
}
