// Stand-in for the CAD host's API: a model state of a part or assembly.
namespace Inventor
{
    public interface ModelState
    {
        void Activate();
    }
}
