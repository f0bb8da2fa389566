// Stand-in for the CAD host's API: a part document.
namespace Inventor
{
    public partial class PartDocumentObject : ModelDocumentObject, PartDocument
    {
        internal PartDocumentObject(DocumentsObject documents, string untitledName)
            : base(documents, DocumentTypeEnum.kPartDocumentObject, untitledName)
        {
        }

        PartComponentDefinition PartDocument.ComponentDefinition => ComponentDefinition;

        public PartEventsObject PartEvents { get; } = new PartEventsObject();
        PartEvents PartDocument.PartEvents => PartEvents;
    }
}
