// Stand-in for the CAD host's API: a i assembly member object, with the members that the callers read.
namespace Inventor
{
    public interface iAssemblyMember
    {
        iAssemblyFactory ParentFactory { get; }
        iAssemblyTableRow Row { get; }
    }
}
