// Stand-in for UIAutomationCore: the directions a client navigates the provider tree in.
namespace interop.UIAutomationCore
{
    public enum NavigateDirection
    {
        NavigateDirection_Parent = 0,
        NavigateDirection_NextSibling = 1,
        NavigateDirection_PreviousSibling = 2,
        NavigateDirection_FirstChild = 3,
        NavigateDirection_LastChild = 4
    }
}
