/*
 * Carries the veto flag for the open-included-project event; handlers write pVeto to change the
 * result.
 */
namespace AxIPJPROJECTTREELib
{
	public class _IIpjProjectTreeCtrlEvents_OnOpenIncludedProjectEvent
	{
		public  bool pVeto;

		
		public _IIpjProjectTreeCtrlEvents_OnOpenIncludedProjectEvent(bool pVeto)
		{
			this.pVeto = pVeto;
		}


	}
}
