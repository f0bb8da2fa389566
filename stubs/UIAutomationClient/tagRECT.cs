// Stand-in for the UI Automation client: a rectangle in screen coordinates.
namespace UIAutomationClient
{
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
