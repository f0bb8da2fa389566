// Stand-in for the CAD host's API: the events of the user's input.
namespace Inventor
{
    public interface UserInputEvents
    {
    }
}
