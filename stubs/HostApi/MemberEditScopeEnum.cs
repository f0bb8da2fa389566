// Stand-in for the CAD host's API: which model states an edit reaches.
namespace Inventor
{
    public enum MemberEditScopeEnum
    {
        kEditActiveMember = 0,
        kEditAllMembers = 1,
    }
}
