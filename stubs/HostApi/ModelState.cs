// Stand-in for the CAD host's API: one model state of a document.
namespace Inventor
{
    public interface ModelState
    {
        string Name { get; set; }
        ModelStateTypeEnum ModelStateType { get; }
        void Activate();
        object Document { get; }
        DocumentDescriptor SubstituteDocumentDescriptor { get; }
        void Delete();
        ModelStateMemberGenerationStatusEnum GenerateOnSaveStatus { get; set; }
        bool ModelStateDelegationAssociative { get; set; }
        ModelState DelegateModelState { get; set; }
        ComponentDefinition Parent { get; }
    }
}
