// Window styles (user32) of the host windows that hold the UI.
namespace Autodesk.Inventor.InvAIRLookContent
{
    [System.Flags]
    public enum WindowStyles : uint
    {
        WS_CLIPSIBLINGS = 0x04000000,
        WS_VISIBLE = 0x10000000,
        WS_CHILD = 0x40000000
    }
}
