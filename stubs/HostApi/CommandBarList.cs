// Stand-in for the CAD host's API: the command bars that an environment shows.
namespace Inventor
{
    public interface CommandBarList : System.Collections.IEnumerable
    {
        void Add(CommandBar CommandBar);
    }
}
