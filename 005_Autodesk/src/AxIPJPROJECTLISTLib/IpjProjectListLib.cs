/*
 * Wraps a COM ActiveX control, identified by its CLSID, as a Windows Forms control built on
 * AxHost. AttachInterfaces casts the hosted object to IIpjProjectListCtrl and stores it in ocx.
 * Every wrapper property and method forwards to ocx, or throws InvalidActiveXStateException while
 * ocx is still null. CreateSink connects an AxIpjProjectListCtrlEventMulticaster to the control's
 * event connection point. When the COM control fires an event, the multicaster wraps its arguments
 * in one of the event classes below and calls the matching internal Raise method on the wrapper,
 * which fires the .NET event. For events that take a ref pVeto, the value the handlers leave in
 * the event object is written back to the COM caller.
 */
namespace AxIPJPROJECTLISTLib
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using AxHost = System.Windows.Forms.AxHost;
    
    
    /// <summary>
    /// This CLSID and the string passed to the base constructor name the same COM class, so the two
    /// must change together.
    /// </summary>
    [AxHost.ClsidAttribute("{81cf31ae-36cb-11d4-9d09-00c04f8efdb5}")]
    [DesignTimeVisible(true)]
    [DefaultEvent("OnOpen")]
    public class AxIpjProjectListCtrl : AxHost
    {
        /// <summary>
        /// Assigned only in AttachInterfaces. It stays null until that runs, and also stays null if
        /// the cast there fails, which is why every member checks it first.
        /// </summary>
        private IPJPROJECTLISTLib.IIpjProjectListCtrl ocx;
        
        /// <summary>
        /// Created in CreateSink and registered with the connection point. It receives the COM
        /// events and routes them to this control's Raise methods.
        /// </summary>
        private AxIpjProjectListCtrlEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Holds the event connection made in CreateSink, which DetachSink later disconnects. If
        /// CreateSink failed, the field stays null, and the exception DetachSink then hits is
        /// swallowed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// Passes the CLSID, without braces, to AxHost so the base class can create the underlying
        /// COM object.
        /// </summary>
        public AxIpjProjectListCtrl() : 
                base("81cf31ae-36cb-11d4-9d09-00c04f8efdb5")
        {
        }
        
        /// <summary>
        /// Hidden from designer serialization, so the form designer writes no value for it into
        /// generated code. The live value exists only in the COM object, and DispId(1) matches the
        /// control's dispatch id for this property.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
        public virtual object FileList
        {
            get
            {
                // The exception names both the member and the kind of access that was attempted
                // before the control was attached.
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileList", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.FileList;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileList", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.FileList = value;
            }
        }
        
        /// <summary>
        /// Forwards to the COM property named ContextMenu, exposed here under the different wrapper
        /// name CtlContextMenu.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispId(2)]
        public virtual bool CtlContextMenu
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlContextMenu", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ContextMenu;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlContextMenu", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ContextMenu = value;
            }
        }
        
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        public virtual object Project
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Project", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Project;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Project", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Project = value;
            }
        }
        
        /// <summary>
        /// Read-only, since there is no setter, so the default file can be read through the wrapper
        /// but not assigned.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispId(10)]
        public virtual object DefaultFile
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DefaultFile", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DefaultFile;
            }
        }
        
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispId(9)]
        public virtual int EditOptions
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("EditOptions", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.EditOptions;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("EditOptions", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.EditOptions = value;
            }
        }
        
        /// <summary>
        /// These events are raised only through the Raise methods below, which the multicaster
        /// calls. Handlers receive this wrapper as sender, not the COM object.
        /// </summary>
        public event _IIpjProjectListCtrlEvents_OnOpenEventHandler OnOpen;
        
        public event _IIpjProjectListCtrlEvents_OnNewEventHandler OnNew;
        
        public event _IIpjProjectListCtrlEvents_OnDeleteEventHandler OnDelete;
        
        /// <summary>
        /// OnRename, OnSelChanged, DoubleClickEvent and ClickEvent carry plain EventArgs because
        /// their COM counterparts take no parameters.
        /// </summary>
        public event EventHandler OnRename;
        
        public event _IIpjProjectListCtrlEvents_OnSelChangeEventHandler OnSelChange;
        
        public event EventHandler OnSelChanged;
        
        public event _IIpjProjectListCtrlEvents_OnProjNewEventHandler OnProjNew;
        
        /// <summary>
        /// The Event suffix, shared with DoubleClickEvent and ClickEvent, keeps these apart from
        /// the MouseDown, DoubleClick and Click events that Control already declares.
        /// </summary>
        public event _IIpjProjectListCtrlEvents_MouseDownEventHandler MouseDownEvent;
        
        public event EventHandler DoubleClickEvent;
        
        public event EventHandler ClickEvent;
        
        /// <summary>
        /// Overrides Control.Refresh to call the COM control's own Refresh. base.Refresh is not
        /// called, so the usual invalidate and repaint of the window does not happen here.
        /// </summary>
        public override void Refresh()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Refresh();
        }
        
        public virtual void Rename()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Rename", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Rename();
        }
        
        public virtual void Delete()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Delete", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Delete();
        }
        
        public virtual void Open(string bstrDefaultLocation, string bstrDefaultFile)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Open", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Open(bstrDefaultLocation, bstrDefaultFile);
        }
        
        public virtual void New()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("New", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.New();
        }
        
        public virtual void Add(string bstrPath)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Add", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Add(bstrPath);
        }
        
        /// <summary>
        /// Creates the multicaster and registers it as the sink for the _IIpjProjectListCtrlEvents
        /// interface. Any exception is swallowed, and in that case no events ever reach the .NET
        /// handlers.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxIpjProjectListCtrlEventMulticaster(this);
                // Uses ocx as the event source, so events are wired only if AttachInterfaces has
                // already stored it.
                cookie = new AxHost.ConnectionPointCookie(ocx, this.eventMulticaster, typeof(IPJPROJECTLISTLib._IIpjProjectListCtrlEvents));
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Disconnects the sink so the COM object stops calling the multicaster. Errors are
        /// ignored, including a null cookie, so teardown carries on regardless.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }
        
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the hosted COM object, and the cast asks it for
                // IIpjProjectListCtrl. If the cast throws, ocx stays null and every wrapper member
                // then throws InvalidActiveXStateException.
                ocx = ((IPJPROJECTLISTLib.IIpjProjectListCtrl)(this.GetOcx()));
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Called only by the multicaster. The subscriber check makes an event with no handlers a
        /// no-op. For veto events, e is the same object whose pVeto the multicaster reads back
        /// afterwards.
        /// </summary>
        internal void RaiseOnOnOpen(object sender, _IIpjProjectListCtrlEvents_OnOpenEvent e)
        {
            if ((this.OnOpen != null))
            {
                this.OnOpen(sender, e);
            }
        }
        
        internal void RaiseOnOnNew(object sender, _IIpjProjectListCtrlEvents_OnNewEvent e)
        {
            if ((this.OnNew != null))
            {
                this.OnNew(sender, e);
            }
        }
        
        internal void RaiseOnOnDelete(object sender, _IIpjProjectListCtrlEvents_OnDeleteEvent e)
        {
            if ((this.OnDelete != null))
            {
                this.OnDelete(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern as the other Raise methods: the caller's EventArgs is passed straight
        /// through, and nothing is returned to the COM control.
        /// </summary>
        internal void RaiseOnOnRename(object sender, EventArgs e)
        {
            if ((this.OnRename != null))
            {
                this.OnRename(sender, e);
            }
        }
        
        internal void RaiseOnOnSelChange(object sender, _IIpjProjectListCtrlEvents_OnSelChangeEvent e)
        {
            if ((this.OnSelChange != null))
            {
                this.OnSelChange(sender, e);
            }
        }
        
        internal void RaiseOnOnProjNew(object sender, _IIpjProjectListCtrlEvents_OnProjNewEvent e)
        {
            if ((this.OnProjNew != null))
            {
                this.OnProjNew(sender, e);
            }
        }
        
        internal void RaiseOnOnSelChanged(object sender, EventArgs e)
        {
            if ((this.OnSelChanged != null))
            {
                this.OnSelChanged(sender, e);
            }
        }
        
        /// <summary>
        /// The coordinates and button values reach handlers exactly as the COM control supplied
        /// them, with no conversion to Windows Forms mouse types.
        /// </summary>
        internal void RaiseOnMouseDownEvent(object sender, _IIpjProjectListCtrlEvents_MouseDownEvent e)
        {
            if ((this.MouseDownEvent != null))
            {
                this.MouseDownEvent(sender, e);
            }
        }
        
        internal void RaiseOnDoubleClickEvent(object sender, EventArgs e)
        {
            if ((this.DoubleClickEvent != null))
            {
                this.DoubleClickEvent(sender, e);
            }
        }
        
        internal void RaiseOnClickEvent(object sender, EventArgs e)
        {
            if ((this.ClickEvent != null))
            {
                this.ClickEvent(sender, e);
            }
        }
    }
    
    public delegate void _IIpjProjectListCtrlEvents_OnOpenEventHandler(object sender, _IIpjProjectListCtrlEvents_OnOpenEvent e);
    
    /// <summary>
    /// pVeto is a mutable public field that every handler of one event shares. The multicaster
    /// copies it back after all handlers have run, so the last handler to assign it wins.
    /// </summary>
    public class _IIpjProjectListCtrlEvents_OnOpenEvent
    {
        public bool pVeto;
        
        public _IIpjProjectListCtrlEvents_OnOpenEvent(bool pVeto)
        {
            this.pVeto = pVeto;
        }
    }
    
    public delegate void _IIpjProjectListCtrlEvents_OnNewEventHandler(object sender, _IIpjProjectListCtrlEvents_OnNewEvent e);
    
    public class _IIpjProjectListCtrlEvents_OnNewEvent
    {
        public bool pVeto;
        
        public _IIpjProjectListCtrlEvents_OnNewEvent(bool pVeto)
        {
            this.pVeto = pVeto;
        }
    }
    
    public delegate void _IIpjProjectListCtrlEvents_OnDeleteEventHandler(object sender, _IIpjProjectListCtrlEvents_OnDeleteEvent e);
    
    public class _IIpjProjectListCtrlEvents_OnDeleteEvent
    {
        public bool pVeto;
        
        public _IIpjProjectListCtrlEvents_OnDeleteEvent(bool pVeto)
        {
            this.pVeto = pVeto;
        }
    }
    
    public delegate void _IIpjProjectListCtrlEvents_OnSelChangeEventHandler(object sender, _IIpjProjectListCtrlEvents_OnSelChangeEvent e);
    
    public class _IIpjProjectListCtrlEvents_OnSelChangeEvent
    {
        public bool pVeto;
        
        public _IIpjProjectListCtrlEvents_OnSelChangeEvent(bool pVeto)
        {
            this.pVeto = pVeto;
        }
    }
    
    public delegate void _IIpjProjectListCtrlEvents_OnProjNewEventHandler(object sender, _IIpjProjectListCtrlEvents_OnProjNewEvent e);
    
    public class _IIpjProjectListCtrlEvents_OnProjNewEvent
    {
        public bool pVeto;
        
        public _IIpjProjectListCtrlEvents_OnProjNewEvent(bool pVeto)
        {
            this.pVeto = pVeto;
        }
    }
    
    public delegate void _IIpjProjectListCtrlEvents_MouseDownEventHandler(object sender, _IIpjProjectListCtrlEvents_MouseDownEvent e);
    
    /// <summary>
    /// Holds values copied from the COM event. Unlike the veto events, nothing is copied back, so
    /// changing these fields has no effect on the control.
    /// </summary>
    public class _IIpjProjectListCtrlEvents_MouseDownEvent
    {
        public int iButton;
        
        public bool bShiftDown;
        
        public int iX;
        
        public int iY;
        
        public _IIpjProjectListCtrlEvents_MouseDownEvent(int iButton, bool bShiftDown, int iX, int iY)
        {
            this.iButton = iButton;
            this.bShiftDown = bShiftDown;
            this.iX = iX;
            this.iY = iY;
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None means COM sees only the implemented event interface, which is what
    /// the connection point calls into. Each method turns one COM call into a .NET event raised on
    /// parent.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxIpjProjectListCtrlEventMulticaster : IPJPROJECTLISTLib._IIpjProjectListCtrlEvents
    {
        /// <summary>
        /// The wrapper whose Raise methods fire the .NET events; it is also passed to handlers as
        /// the sender.
        /// </summary>
        private AxIpjProjectListCtrl parent;
        
        public AxIpjProjectListCtrlEventMulticaster(AxIpjProjectListCtrl parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// Makes a round trip for the veto flag: the incoming value goes into the args, handlers
        /// may change it, and the result is written back through ref. For example, if pVeto arrives
        /// false and a handler sets e.pVeto = true, the COM caller receives true.
        /// </summary>
        public virtual void OnOpen(ref bool pVeto)
        {
            _IIpjProjectListCtrlEvents_OnOpenEvent e = new _IIpjProjectListCtrlEvents_OnOpenEvent(pVeto);
            this.parent.RaiseOnOnOpen(parent, e);
            pVeto = e.pVeto;
        }
        
        public virtual void OnNew(ref bool pVeto)
        {
            _IIpjProjectListCtrlEvents_OnNewEvent e = new _IIpjProjectListCtrlEvents_OnNewEvent(pVeto);
            this.parent.RaiseOnOnNew(parent, e);
            pVeto = e.pVeto;
        }
        
        public virtual void OnDelete(ref bool pVeto)
        {
            _IIpjProjectListCtrlEvents_OnDeleteEvent e = new _IIpjProjectListCtrlEvents_OnDeleteEvent(pVeto);
            this.parent.RaiseOnOnDelete(parent, e);
            pVeto = e.pVeto;
        }
        
        /// <summary>
        /// There is no data to pass, so a fresh EventArgs is raised and nothing returns to the COM
        /// caller.
        /// </summary>
        public virtual void OnRename()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnOnRename(parent, e);
        }
        
        /// <summary>
        /// Works like OnOpen: whatever pVeto the handlers leave is what the COM control receives
        /// after the call.
        /// </summary>
        public virtual void OnSelChange(ref bool pVeto)
        {
            _IIpjProjectListCtrlEvents_OnSelChangeEvent e = new _IIpjProjectListCtrlEvents_OnSelChangeEvent(pVeto);
            this.parent.RaiseOnOnSelChange(parent, e);
            pVeto = e.pVeto;
        }
        
        public virtual void OnSelChanged()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnOnSelChanged(parent, e);
        }
        
        public virtual void OnProjNew(ref bool pVeto)
        {
            _IIpjProjectListCtrlEvents_OnProjNewEvent e = new _IIpjProjectListCtrlEvents_OnProjNewEvent(pVeto);
            this.parent.RaiseOnOnProjNew(parent, e);
            pVeto = e.pVeto;
        }
        
        /// <summary>
        /// The arguments come in by value, so the COM caller gets nothing back from the handlers.
        /// </summary>
        public virtual void MouseDown(int iButton, bool bShiftDown, int iX, int iY)
        {
            _IIpjProjectListCtrlEvents_MouseDownEvent e = new _IIpjProjectListCtrlEvents_MouseDownEvent(iButton, bShiftDown, iX, iY);
            this.parent.RaiseOnMouseDownEvent(parent, e);
        }
        
        public virtual void DoubleClick()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnDoubleClickEvent(parent, e);
        }
        
        /// <summary>
        /// Like DoubleClick, this raises with an empty EventArgs and parent as the sender.
        /// </summary>
        public virtual void Click()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnClickEvent(parent, e);
        }
    }
}
