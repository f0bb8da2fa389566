// Stand-in for the CAD host's API: the command bars that an environment shows.
namespace Inventor
{
    public interface CommandBarList : System.Collections.IEnumerable
    {
        int Count { get; }
        void Add(CommandBar CommandBar);
    }
}
