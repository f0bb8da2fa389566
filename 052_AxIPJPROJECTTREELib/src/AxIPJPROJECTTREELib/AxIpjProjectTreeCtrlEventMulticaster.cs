/*
 * Receives COM events from the project-tree control by implementing its event interface, and
 * passes each one on to the wrapper that created it. Each method packs the COM arguments into an
 * event object or EventArgs and calls the matching Raise method on the parent, using the parent as
 * sender. For the open event, the veto flag goes out in the event object and is copied back into
 * the ref argument after the handlers run.
 */
namespace AxIPJPROJECTTREELib
{
	/// <summary>
	/// ClassInterfaceType.None means COM sees only the implemented event interface, not a generated
	/// class interface.
	/// </summary>
	[global::System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AxIpjProjectTreeCtrlEventMulticaster : global::IPJPROJECTTREELib._IIpjProjectTreeCtrlEvents
	{
		private  AxIpjProjectTreeCtrl parent;


	
		public AxIpjProjectTreeCtrlEventMulticaster(AxIpjProjectTreeCtrl parent)
		{
			this.parent = parent;
		}


		
		/// <summary>
		/// With no handler subscribed the flag goes back unchanged; otherwise the value left by the
		/// last handler that set it is returned to COM.
		/// </summary>
		public virtual void OnOpenIncludedProject(ref bool pVeto)
		{
			_IIpjProjectTreeCtrlEvents_OnOpenIncludedProjectEvent event_arg = new _IIpjProjectTreeCtrlEvents_OnOpenIncludedProjectEvent(pVeto);
			parent.RaiseOnOnOpenIncludedProject(parent,event_arg);
			pVeto = event_arg.pVeto;	
		}


		
		public virtual void OnIncludedProjectOpened()
		{
			System.EventArgs event_arg = new System.EventArgs();
			parent.RaiseOnOnIncludedProjectOpened(parent,event_arg);
		}


		
		/// <summary>
		/// The four COM arguments are copied into the event object unchanged, and no translation to
		/// .NET mouse types is done.
		/// </summary>
		public virtual void MouseDown(int iButton, bool bShiftDown, int iX, int iY)
		{
			_IIpjProjectTreeCtrlEvents_MouseDownEvent event_arg = new _IIpjProjectTreeCtrlEvents_MouseDownEvent(iButton, bShiftDown, iX, iY);
			parent.RaiseOnMouseDownEvent(parent,event_arg);
		}


		
		public virtual void DoubleClick()
		{
			System.EventArgs event_arg = new System.EventArgs();
			parent.RaiseOnDoubleClickEvent(parent,event_arg);
		}


		
		public virtual void Click()
		{
			System.EventArgs event_arg = new System.EventArgs();
			parent.RaiseOnClickEvent(parent,event_arg);
		}


	}
}
