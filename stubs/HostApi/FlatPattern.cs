// Stand-in for the CAD host's API: a flat pattern object, with the members that the callers read.
namespace Inventor
{
    public interface FlatPattern
    {
        void Edit();
        void ExitEdit();
        FlatPatternFeatures Features { get; }
    }
}
