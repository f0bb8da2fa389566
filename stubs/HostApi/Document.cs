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
        DocumentsEnumerator FindWhereUsed(string FullFileName);
        string FullDocumentName { get; }
        ObjectTypeEnum Type { get; }
        Views Views { get; }
        void Save2(bool SaveDependents = true, object DocumentsToSave = null);
        void Update2(bool AcceptErrorsAndContinue = false);
        DocumentInterests DocumentInterests { get; }
        DocumentsEnumerator AllReferencedDocuments { get; }
        CommandTypesEnum DisabledCommandTypes { get; set; }
        bool DisplayNameOverridden { get; }
        int FileSaveCounter { get; }
        bool IsModifiable { get; }
        void Rebuild();
        DocumentDescriptorsEnumerator ReferencedDocumentDescriptors { get; }
        SoftwareVersion SoftwareVersionCreated { get; }
        AttributeManager AttributeManager { get; }
        DocumentEvents DocumentEvents { get; }
    }
}
