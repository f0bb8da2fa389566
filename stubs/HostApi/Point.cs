// Stand-in for the CAD host's API: a point in model space (no member is called yet).
namespace Inventor
{
    public interface Point
    {
    }
}
