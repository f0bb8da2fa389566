// Stand-in for the CAD host's API: what the MCP tools read and change of ModelStateObject.
namespace Inventor
{
    public partial class ModelStateObject
    {
        public ModelState DelegateModelState { get; set; }
        public void Delete() => throw new System.NotSupportedException("Delete: the host stand-in does not do this.");
        public ModelStateMemberGenerationStatusEnum GenerateOnSaveStatus { get; set; }
        public bool ModelStateDelegationAssociative { get; set; }
        public object Parent { get; set; }
    }
}
