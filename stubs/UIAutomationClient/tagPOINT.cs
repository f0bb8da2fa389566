// Stand-in for the UI Automation client: a screen point.
namespace UIAutomationClient
{
    public struct tagPOINT
    {
        public int x;
        public int y;
    }
}
