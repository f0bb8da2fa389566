// Stand-in for the CAD host's API: the model states of a part or assembly, with the active one and the edit scope.
namespace Inventor
{
    using System.Collections;

    public interface ModelStates : IEnumerable
    {
        ModelState ActiveModelState { get; }
        MemberEditScopeEnum MemberEditScope { get; set; }
        ObjectCollection ModelStatesInEdit { get; set; }
        ModelState this[object Index] { get; }
        ModelState Add(string Name);
        ModelState AddSubstitute(string SubstituteFileName, string Name);
        ModelStateTable ModelStateTable { get; }
        ModelStateMemberGenerationStatusEnum GenerateOnSaveStatus { get; set; }
    }
}
