// Stand-in for IPJPROJECTLISTLib: the project-list control's event interface, which the wrapper's sink implements.
namespace IPJPROJECTLISTLib
{
    public interface _IIpjProjectListCtrlEvents
    {
        void OnOpen(ref bool pVeto);
        void OnNew(ref bool pVeto);
        void OnDelete(ref bool pVeto);
        void OnRename();
        void OnSelChange(ref bool pVeto);
        void OnSelChanged();
        void OnProjNew(ref bool pVeto);
        void MouseDown(int iButton, bool bShiftDown, int iX, int iY);
        void DoubleClick();
        void Click();
    }
}
