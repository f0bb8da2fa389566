/*
 * Delegate type for the wrapper's OnOpenIncludedProject event.
 */
namespace AxIPJPROJECTTREELib
{
	public delegate void _IIpjProjectTreeCtrlEvents_OnOpenIncludedProjectEventHandler(object sender, _IIpjProjectTreeCtrlEvents_OnOpenIncludedProjectEvent e);
}
