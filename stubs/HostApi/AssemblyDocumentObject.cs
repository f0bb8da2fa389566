// Stand-in for the CAD host's API: an assembly document.
namespace Inventor
{
    public partial class AssemblyDocumentObject : ModelDocumentObject, AssemblyDocument
    {
        internal AssemblyDocumentObject(DocumentsObject documents, string untitledName)
            : base(documents, DocumentTypeEnum.kAssemblyDocumentObject, untitledName)
        {
        }

        AssemblyComponentDefinition AssemblyDocument.ComponentDefinition => ComponentDefinition;
        // The stand-in opens assemblies fully.
        public bool IsOpenExpress => false;
    }
}
