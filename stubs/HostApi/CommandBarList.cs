// Stand-in for the CAD host's API: the command bars of an environment's panel bar.
namespace Inventor
{
    public interface CommandBarList : System.Collections.IEnumerable
    {
        int Count { get; }
        void Add(CommandBar CommandBar);
    }
}
