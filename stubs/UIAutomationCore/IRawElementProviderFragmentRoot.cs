// Stand-in for UIAutomationCore: the provider interface a UIA client hit-tests and asks focus through.
namespace interop.UIAutomationCore
{
    public interface IRawElementProviderFragmentRoot
    {
        IRawElementProviderFragment ElementProviderFromPoint(double x, double y);

        IRawElementProviderFragment GetFocus();
    }
}
