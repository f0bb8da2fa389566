// Stand-in for the CAD host's API: the member table of an iAssembly factory.
namespace Inventor
{
    public interface iAssemblyFactory
    {
        iAssemblyTableRows TableRows { get; }
        iAssemblyTableRow DefaultRow { get; set; }
        MemberEditScopeEnum MemberEditScope { get; set; }
        iAssemblyTableColumns TableColumns { get; }
        ComponentDefinition Parent { get; }
    }
}
