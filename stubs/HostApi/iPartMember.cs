// Stand-in for the CAD host's API: a i part member object, with the members that the callers read.
namespace Inventor
{
    public interface iPartMember
    {
        string Name { get; }
        iPartFactory ParentFactory { get; }
        iPartTableRow Row { get; }
    }
}
