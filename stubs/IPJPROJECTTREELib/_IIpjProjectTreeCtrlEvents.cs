// Stand-in for IPJPROJECTTREELib: the project-tree control's event interface, which the wrapper's sink implements.
namespace IPJPROJECTTREELib
{
    public interface _IIpjProjectTreeCtrlEvents
    {
        void OnOpenIncludedProject(ref bool pVeto);
        void OnIncludedProjectOpened();
        void MouseDown(int iButton, bool bShiftDown, int iX, int iY);
        void DoubleClick();
        void Click();
    }
}
