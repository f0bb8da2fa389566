// Stand-in for the CAD host's API: the keyboard events of an interaction.
namespace Inventor
{
    public class KeyboardEventsObject : KeyboardEvents
    {
        public event KeyboardEventsSink_OnKeyPressEventHandler OnKeyPress;

        public void KeyPress(int keyAscii) => OnKeyPress?.Invoke(keyAscii);
    }
}
