// Stand-in for the CAD host's API: a document (part, assembly, drawing); no geometry.
namespace Inventor
{
    public interface Document
    {
        DocumentTypeEnum DocumentType { get; }
        string DisplayName { get; }
        string FullFileName { get; }
        string InternalName { get; }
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
        string SubType { get; }
        RenderStyles RenderStyles { get; }
        ReferencedOLEFileDescriptors ReferencedOLEFileDescriptors { get; }
        void Activate();
        File File { get; }
        ReferencedFileDescriptors ReferencedFileDescriptors { get; }
        void ReleaseReference();
        bool Open { get; }
        SoftwareVersion SoftwareVersionSaved { get; }
        DocumentOwnershipEnum OwnershipType { get; }
        PropertySets FilePropertySets { get; }
        Application Parent { get; }
        SelectSet SelectSet { get; }
        BrowserPanes BrowserPanes { get; }
        DocumentInterests DocumentInterests { get; }
        ObjectTypeEnum Type { get; }
        DocumentsEnumerator AllReferencedDocuments { get; }
        CommandTypesEnum DisabledCommandTypes { get; set; }
        bool DisplayNameOverridden { get; }
        int FileSaveCounter { get; }
        string FullDocumentName { get; }
        bool IsModifiable { get; }
        void Rebuild();
        DocumentDescriptorsEnumerator ReferencedDocumentDescriptors { get; }
        SoftwareVersion SoftwareVersionCreated { get; }
        Views Views { get; }
        AttributeManager AttributeManager { get; }
        DocumentEvents DocumentEvents { get; }
    }
}
