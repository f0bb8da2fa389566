// Stand-in for the CAD host's API: a content center family.
namespace Inventor
{
    public interface ContentFamily
    {
        bool IsCustom { get; }
    }
}
