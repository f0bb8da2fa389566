// Stand-in for the CAD host's API: a part or assembly document, with a component definition that holds its model states.
namespace Inventor
{
    public abstract partial class ModelDocumentObject : DocumentObject
    {
        internal ModelDocumentObject(DocumentsObject documents, DocumentTypeEnum type, string untitledName)
            : base(documents, type, untitledName)
        {
            ComponentDefinition = new ComponentDefinitionObject(this, LanguageToolsObject.PrimaryModelStateName);
        }

        public ComponentDefinitionObject ComponentDefinition { get; }
        // The stand-in keeps no material library.
        public Materials Materials => EmptyCollection.Instance;
        public override string ModelStateName => ComponentDefinition.ModelStates.ActiveModelState.Name;
    }
}
