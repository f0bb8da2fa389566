// Stand-in for the CAD host's API: the handler of the keyboard events event OnKeyPress.
namespace Inventor
{
    public delegate void KeyboardEventsSink_OnKeyPressEventHandler(int KeyASCII);
}
