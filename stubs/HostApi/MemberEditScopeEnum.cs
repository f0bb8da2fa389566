// Stand-in for the CAD host's API: which model states an edit reaches.
namespace Inventor
{
    public enum MemberEditScopeEnum
    {
        kEditActiveMember = 0,
        kEditAllMembers = 1,
        kModelStateEdit = 57601,
        kAllModelStates = 57602,
        kModelStatesInEdit = 57603,
    }
}
