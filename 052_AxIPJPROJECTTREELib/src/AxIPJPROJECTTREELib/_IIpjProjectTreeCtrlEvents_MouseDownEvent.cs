/*
 * Carries the COM MouseDown arguments as public fields, set once by the constructor.
 */
namespace AxIPJPROJECTTREELib
{
	public class _IIpjProjectTreeCtrlEvents_MouseDownEvent
	{
		public  int iButton;

		public  bool bShiftDown;

		public  int iX;

		public  int iY;

		
		public _IIpjProjectTreeCtrlEvents_MouseDownEvent(int iButton, bool bShiftDown, int iX, int iY)
		{
			this.iButton = iButton;
			this.bShiftDown = bShiftDown;
			this.iX = iX;
			this.iY = iY;
		}


	}
}
