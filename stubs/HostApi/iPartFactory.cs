// Stand-in for the CAD host's API: the member table of an iPart factory.
namespace Inventor
{
    public interface iPartFactory
    {
        System.Collections.IEnumerable TableRows { get; }
        iPartTableRow DefaultRow { get; set; }
    }
}
