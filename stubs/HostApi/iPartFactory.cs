// Stand-in for the CAD host's API: the member table of an iPart factory.
namespace Inventor
{
    public interface iPartFactory
    {
        iPartTableRows TableRows { get; }
        iPartTableRow DefaultRow { get; set; }
        MemberEditScopeEnum MemberEditScope { get; set; }
        iPartTableColumns TableColumns { get; }
        object Parent { get; }
    }
}
