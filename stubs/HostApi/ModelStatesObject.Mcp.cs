// Stand-in for the CAD host's API: what the MCP tools read and change of ModelStatesObject.
namespace Inventor
{
    public partial class ModelStatesObject
    {
        public ModelState Add(string Name, ModelState SourceModelState) => throw new System.NotSupportedException("Add: the host stand-in does not do this.");
        public ModelStateMemberGenerationStatusEnum GenerateOnSaveStatus { get; set; }
        public ModelStateTable ModelStateTable { get; set; }
    }
}
