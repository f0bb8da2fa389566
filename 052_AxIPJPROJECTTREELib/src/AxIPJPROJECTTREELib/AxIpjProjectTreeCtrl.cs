/*
 * Wraps a COM project-tree ActiveX control as a Windows Forms control, exposing its properties and
 * methods and turning its COM events into .NET events. AxHost creates the control from the CLSID
 * given to the base constructor, then calls AttachInterfaces to store the typed interface in ocx
 * and CreateSink to connect an event multicaster through a connection point; DetachSink later
 * disconnects it. Each property and method first checks ocx and throws
 * InvalidActiveXStateException while it is null, otherwise forwards the call unchanged. COM events
 * reach the multicaster, which calls the internal Raise methods here to fire the matching public
 * events with this control as sender.
 */
namespace AxIPJPROJECTTREELib
{
	/// <summary>
	/// The CLSID here and the one in the constructor must be the same string, or the designer and
	/// the runtime would refer to different COM classes.
	/// </summary>
	[global::System.Windows.Forms.AxHost.ClsidAttribute("{6dd0b929-30bb-11d4-9d02-00c04f8efdb5}")]
	[global::System.ComponentModel.DesignTimeVisible(true)]
	[global::System.ComponentModel.DefaultEvent("OnOpenIncludedProject")]
	public class AxIpjProjectTreeCtrl : global::System.Windows.Forms.AxHost
	{
		/// <summary>
		/// Set only in AttachInterfaces; it stays null until AxHost has created the ActiveX object,
		/// and also if the cast there fails.
		/// </summary>
		private global::IPJPROJECTTREELib.IIpjProjectTreeCtrl ocx;

		/// <summary>
		/// Created in CreateSink and handed to the COM connection point, which calls its methods
		/// when the control fires events.
		/// </summary>
		private  AxIpjProjectTreeCtrlEventMulticaster eventMulticaster;

		/// <summary>
		/// Keeps the connection-point subscription so DetachSink can end it; it stays null if
		/// CreateSink fails before it is assigned.
		/// </summary>
		private global::System.Windows.Forms.AxHost.ConnectionPointCookie cookie;


		/// <summary>
		/// Passes the CLSID to AxHost, which uses it to create the ActiveX object later, not in
		/// this constructor.
		/// </summary>
		public AxIpjProjectTreeCtrl()
			: base( "6dd0b929-30bb-11d4-9d02-00c04f8efdb5")
		{

		}




		/// <summary>
		/// Hidden from the property grid and from designer serialization, so the project file is
		/// only set in code at run time, after ocx exists.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		[global::System.Runtime.InteropServices.DispId(1)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual global::IPJPROJECTTREELib.IpjFile ProjectFile
		{
			get
			{
				// Reading this before the ActiveX object exists, for example in a form constructor
				// before the handle is created, throws instead of returning a default value.
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("ProjectFile", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.ProjectFile;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("ProjectFile", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.ProjectFile = value;
			}
		}



		/// <summary>
		/// Not marked Browsable(false), so it appears in the property grid, but Hidden
		/// serialization means designer values are not written to generated code.
		/// </summary>
		[global::System.Runtime.InteropServices.DispId(2)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual bool HasButtons
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("HasButtons", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.HasButtons;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("HasButtons", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.HasButtons = value;
			}
		}



		[global::System.Runtime.InteropServices.DispId(3)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual bool HasLines
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("HasLines", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.HasLines;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("HasLines", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.HasLines = value;
			}
		}



		[global::System.Runtime.InteropServices.DispId(4)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual bool LinesAtRoot
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("LinesAtRoot", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.LinesAtRoot;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("LinesAtRoot", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.LinesAtRoot = value;
			}
		}



		/// <summary>
		/// An int passed straight through; this wrapper does not check its range or which bits are
		/// set.
		/// </summary>
		[global::System.Runtime.InteropServices.DispId(5)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual int EditOptions
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("EditOptions", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.EditOptions;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("EditOptions", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.EditOptions = value;
			}
		}



		[global::System.Runtime.InteropServices.DispId(6)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual bool DisableDragDrop
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableDragDrop", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.DisableDragDrop;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("DisableDragDrop", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.DisableDragDrop = value;
			}
		}



		[global::System.Runtime.InteropServices.DispId(7)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual bool Border
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("Border", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.Border;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("Border", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.Border = value;
			}
		}



		[global::System.Runtime.InteropServices.DispId(8)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowSelectionAlways
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowSelectionAlways", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.ShowSelectionAlways;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowSelectionAlways", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.ShowSelectionAlways = value;
			}
		}



		[global::System.Runtime.InteropServices.DispId(9)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual bool ToolbarMenu
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("ToolbarMenu", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.ToolbarMenu;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("ToolbarMenu", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.ToolbarMenu = value;
			}
		}



		/// <summary>
		/// The COM member is named ContextMenu; the wrapper uses CtlContextMenu because the
		/// inherited Control class already has a ContextMenu member, and the exception reports the
		/// wrapper name.
		/// </summary>
		[global::System.Runtime.InteropServices.DispId(10)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual bool CtlContextMenu
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlContextMenu", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.ContextMenu;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlContextMenu", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.ContextMenu = value;
			}
		}



		/// <summary>
		/// Get and set both pass the COM object through as is; the wrapper does not copy the list.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		[global::System.Runtime.InteropServices.DispId(11)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual global::IPJPROJECTTREELib.IpjFileList FileList
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("FileList", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.FileList;
			}
			set
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("FileList", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.FileList = value;
			}
		}



		/// <summary>
		/// Get only: there is no setter here, so the selection can't be set through this wrapper.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		[global::System.Runtime.InteropServices.DispId(14)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual global::IPJPROJECTTREELib.IpjFileRecord SelectedRecord
		{
			get
			{
				if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectedRecord", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.SelectedRecord;
			}
		}










		/// <summary>
		/// Fired when the control is about to open an included project; a handler can set pVeto on
		/// the event object and the value goes back to the COM caller.
		/// </summary>
		public event _IIpjProjectTreeCtrlEvents_OnOpenIncludedProjectEventHandler OnOpenIncludedProject;


		public event global::System.EventHandler OnIncludedProjectOpened;


		/// <summary>
		/// Named with an Event suffix, like DoubleClickEvent and ClickEvent, so they do not hide
		/// the inherited Control events MouseDown, DoubleClick and Click.
		/// </summary>
		public event _IIpjProjectTreeCtrlEvents_MouseDownEventHandler MouseDownEvent;


		public event global::System.EventHandler DoubleClickEvent;


		public event global::System.EventHandler ClickEvent;






		/// <summary>
		/// Forwards to the COM Save with no arguments; any COM failure surfaces from this call.
		/// </summary>
		public virtual void Save()
		{
			if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("Save", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			this.ocx.Save();


		}



		/// <summary>
		/// Same as CanClose(true): the COM control is told that cancelling is allowed.
		/// </summary>
		public virtual bool CanClose()
		{
			if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("CanClose", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			bool retval = this.ocx.CanClose(true);

			return retval;

		}


		/// <summary>
		/// Returns whatever the COM control decides; the wrapper adds no logic beyond the ocx null
		/// check.
		/// </summary>
		public virtual bool CanClose(bool bAllowCancel)
		{
			if(this.ocx == null ) throw new global::System.Windows.Forms.AxHost.InvalidActiveXStateException("CanClose", global::System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			bool retval = this.ocx.CanClose(bAllowCancel);

			return retval;

		}






		/// <summary>
		/// AxHost calls this once the ActiveX object exists; if the multicaster or the connection
		/// fails, the exception only reaches Debug.Fail, so in release builds the control runs
		/// without raising any events.
		/// </summary>
		protected override void CreateSink()
		{
			try 
			{
				this.eventMulticaster = new AxIpjProjectTreeCtrlEventMulticaster(this);
				this.cookie = new global::System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(global::IPJPROJECTTREELib._IIpjProjectTreeCtrlEvents));
			}
			catch(global::System.Exception ex) 
			{
				System.Diagnostics.Debug.Fail(ex.ToString());
			}
		}



		/// <summary>
		/// Called by AxHost when the object is torn down; if CreateSink never set cookie, the
		/// resulting exception is caught and passed to Debug.Fail as well.
		/// </summary>
		protected override void DetachSink()
		{
			try 
			{
				this.cookie.Disconnect();
			}
			catch(global::System.Exception ex) 
			{
				System.Diagnostics.Debug.Fail(ex.ToString());
			}
		}



		/// <summary>
		/// If the object does not support IIpjProjectTreeCtrl, the cast throws, ocx stays null, and
		/// every member then throws InvalidActiveXStateException.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try 
			{
				this.ocx = (global::IPJPROJECTTREELib.IIpjProjectTreeCtrl)this.GetOcx();
			}
			catch(global::System.Exception ex) 
			{
				System.Diagnostics.Debug.Fail(ex.ToString());
			}
		}


		/// <summary>
		/// Called only by the multicaster; the null check skips the call when no handler is
		/// subscribed, and handlers run on the thread that delivered the COM event.
		/// </summary>
		internal void RaiseOnOnOpenIncludedProject(object sender, _IIpjProjectTreeCtrlEvents_OnOpenIncludedProjectEvent e)
		{
			if (OnOpenIncludedProject != null) OnOpenIncludedProject(sender, e) ;
		}

		internal void RaiseOnOnIncludedProjectOpened(object sender, global::System.EventArgs e)
		{
			if (OnIncludedProjectOpened != null) OnIncludedProjectOpened(sender, e) ;
		}

		internal void RaiseOnMouseDownEvent(object sender, _IIpjProjectTreeCtrlEvents_MouseDownEvent e)
		{
			if (MouseDownEvent != null) MouseDownEvent(sender, e) ;
		}

		internal void RaiseOnDoubleClickEvent(object sender, global::System.EventArgs e)
		{
			if (DoubleClickEvent != null) DoubleClickEvent(sender, e) ;
		}

		internal void RaiseOnClickEvent(object sender, global::System.EventArgs e)
		{
			if (ClickEvent != null) ClickEvent(sender, e) ;
		}
	}
}
