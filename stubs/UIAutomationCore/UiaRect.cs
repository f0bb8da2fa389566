// Stand-in for UIAutomationCore: a bounding rectangle in screen coordinates.
namespace interop.UIAutomationCore
{
    public struct UiaRect
    {
        public double left;
        public double top;
        public double width;
        public double height;
    }
}
