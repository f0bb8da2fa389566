// Stand-in for the CAD host's API: a finish feature of a part.
namespace Inventor
{
    public interface FinishFeature
    {
    }
}
