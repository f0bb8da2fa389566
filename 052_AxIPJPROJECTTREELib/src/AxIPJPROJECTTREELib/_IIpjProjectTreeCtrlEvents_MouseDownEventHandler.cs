/*
 * Delegate type for the wrapper's MouseDownEvent.
 */
namespace AxIPJPROJECTTREELib
{
	public delegate void _IIpjProjectTreeCtrlEvents_MouseDownEventHandler(object sender, _IIpjProjectTreeCtrlEvents_MouseDownEvent e);
}
