// Stand-in for the CAD host's API: a general note (text placed on a sheet).
namespace Inventor
{
    public interface GeneralNote
    {
        string Text { get; }
    }
}
