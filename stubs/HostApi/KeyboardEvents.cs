// Stand-in for the CAD host's API: the keyboard events of an interaction.
namespace Inventor
{
    public interface KeyboardEvents
    {
        event KeyboardEventsSink_OnKeyPressEventHandler OnKeyPress;
    }
}
