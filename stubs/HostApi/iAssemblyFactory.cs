// Stand-in for the CAD host's API: the member table of an iAssembly factory.
namespace Inventor
{
    public interface iAssemblyFactory
    {
        System.Collections.IEnumerable TableRows { get; }
        iAssemblyTableRow DefaultRow { get; set; }
    }
}
