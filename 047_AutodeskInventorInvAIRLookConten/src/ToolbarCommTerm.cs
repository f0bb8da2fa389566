/*
 * Serves the "InvToolbar" message channel. The factory builds one ToolbarCommTerm on the first
 * request and keeps it in ContentUtil.ToolbarTerm. The term's MessageHandlerEx methods look up
 * toolbars by name in InvToolbarManager. Incoming messages create, host, size, recolor and destroy
 * WPF toolbars, set and read their check state, and write any results to the replies writer. Sizes
 * cross the channel as GDI width and height and go through InterOper conversions. Outgoing
 * messages report a toolbar's expected size and its button executions.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

using Autodesk.Inventor.IPC;
using static Autodesk.Inventor.IPC.Utility;

namespace Autodesk.Inventor.InvAIRLookContent
{
    class ToolbarCommTerm : CommTermEx
    {
        public ToolbarCommTerm(IMessageChannel outputTransfer)
            : base(outputTransfer) { Register(); }

        [MessageHandlerEx]
        void SetActiveEnvironment(string envName)
        {
            SetToolbarSource("StatusToolbar", envName);
        }

        [MessageHandlerEx]
        void CreateAndHostToolbar(string toolbarName, string toolbarSourceKey,
                                  bool bIsInvCmd, BinaryWriter replies)
        {
            InvToolbar toolbar = InvToolbarManager.Instance.Create(toolbarName, bIsInvCmd);
            // A null or empty key leaves the toolbar with the source key it was created with.
            if (!string.IsNullOrEmpty(toolbarSourceKey))
                toolbar.ToolbarSourceKey = toolbarSourceKey;

            toolbar.Setup();

            HwndSource hostWindow = InterOper.CreateHostWindow(toolbarName, 0);
            hostWindow.RootVisual = toolbar.UI;
            // This is needed to blow this host window up to the size it needs to be
            hostWindow.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;

            // The native handle of the host window goes back as a 64-bit integer so the reply has
            // the same width in any process bitness.
            replies.Write(hostWindow.Handle.ToInt64());
        }

        [MessageHandlerEx]
        void DestroyToolbar(string toolbarName)
        {
            InvToolbarManager.Instance.Destroy(toolbarName);
        }

        [MessageHandlerEx]
        void SetToolbarSource(string toolbarName, string source)
        {
            _WithValidToolbar(toolbarName, x => x.ToolbarSourceKey = source);
        }

        [MessageHandlerEx]
        void SetToolbarBackgroundColor(string toolbarName, uint color)
        {
            // The color is read as 0x00RRGGBB and the top byte is masked off; for 0x00336699 this
            // gives R 0x33, G 0x66 and B 0x99.
            byte R = (byte)((color & 0x00ff0000) >> 16);
            byte G = (byte)((color & 0x0000ff00) >> 8);
            byte B = (byte)((color & 0x000000ff) >> 0);
            System.Windows.Media.Color top = System.Windows.Media.Color.FromRgb(R, G, B);
            _WithValidToolbar(toolbarName, x => x.SetBackgroundColor(top));
        }

        [MessageHandlerEx]
        void GetToolbarExpectedSize(string toolbarName, BinaryWriter replies)
        {
            // An unknown toolbar name still gets a reply, made from zero width and the default
            // height of 24, converted to GDI units.
            System.Windows.Size expectedSize = new System.Windows.Size(0, 24); // Default value
            var toolbar = InvToolbarManager.Instance.Find(toolbarName);
            if (toolbar != null)
                expectedSize = toolbar.ExpectedSize;

            uint w = 0, h = 0;
            InterOper.WPFSizeToGDISize(expectedSize, out w, out h);
            // Width is written before height, so the receiver must read them in that order.
            replies.Write(w);
            replies.Write(h);
        }

        [MessageHandlerEx]
        void SetToolbarWidth(string toolbarName, uint width)
        {
            _WithValidToolbar(toolbarName, x =>
            {
                // Only the converted width is used; 24 is passed just to fill the height argument.
                System.Windows.Size s = InterOper.GDISizeToWPFSize(width, 24u);
                x.Width = s.Width;
            });
        }

        [MessageHandlerEx]
        void SetToolbarCheckState(string toolbarName, uint nState)
        {
            // Check state exists only on NonInvCmdToolbar, so a missing toolbar or any other
            // toolbar type is ignored.
            var toolbar = InvToolbarManager.Instance.Find(toolbarName) as NonInvCmdToolbar;
            if (null == toolbar)
                return;

            toolbar.ToolbarCheckState = nState;
        }

        [MessageHandlerEx]
        void GetToolbarCheckState(string toolbarName, BinaryWriter replies)
        {
            var toolbar = InvToolbarManager.Instance.Find(toolbarName) as NonInvCmdToolbar;
            if (null == toolbar)
            {
                // Replying 0 when no NonInvCmdToolbar matches means the caller still gets a value
                // to read.
                replies.Write(0);
                return;
            }

            replies.Write(toolbar.ToolbarCheckState);
        }

        void _WithValidToolbar(string toolbarName, System.Action<InvToolbar> act)
        {
            // Any handler given an unknown name does nothing rather than fail.
            var toolbar = InvToolbarManager.Instance.Find(toolbarName);
            if (null != toolbar)
                act(toolbar);
        }

        // fire&forget, no expecting callback on send from here.
        public void SetToolbarExpectedSize(InvToolbar toolbar, System.Windows.Size expectedSize)
        {
            uint w = 0, h = 0;
            InterOper.WPFSizeToGDISize(expectedSize, out w, out h);

            // The payload matches the layout of the GetToolbarExpectedSize reply: the name, then
            // the GDI width, then the height.
            _SendMessage("SetToolbarExpectedSize",
                        writerData =>
                        {
                            writerData._WriteString(toolbar.Name);
                            writerData.Write(w);
                            writerData.Write(h);
                        });
        }

        public void BtnExecute(string toolbarName, string btnID)
        {
            // Reports a button execution to the other side, identified by toolbar name and button
            // id.
            _SendMessage("BtnExecute", toolbarName, btnID);
        }
    }

    class ToolbarCommTermFactory : CommTermFactory
    {
        public ToolbarCommTermFactory()
            : base("InvToolbar")
        {
            Register();
        }

        public override IMessageChannel Create(IMessageChannel outputTransfer)
        {
            // Only the first Create builds the term. Later calls return the same input channel and
            // ignore their outputTransfer.
            if (ContentUtil.ToolbarTerm == null)
                ContentUtil.ToolbarTerm = new ToolbarCommTerm(outputTransfer);

            return ContentUtil.ToolbarTerm.InputMessageTransfer;
        }
    }
}
