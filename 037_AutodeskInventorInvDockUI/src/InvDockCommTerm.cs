/*
 * Acts as the IPC endpoint between the host's docking frames and the WPF border windows drawn
 * around them. Outgoing calls send named messages with _SendMessage, and some read a binary reply.
 * Incoming messages arrive through the MessageHandlerEx methods. Those methods create, move,
 * resize, show and close border windows, kept in two dictionaries keyed by host window handle: one
 * for four-edge floating frames and one for pane dividers. The static Current instance is set by
 * InvDockUIFactory and used by the border and menu classes to reach the host.
 */
using System.Collections.Generic;

using System.Windows;

using System.IO;

using static Autodesk.Inventor.IPC.Utility;

namespace Autodesk.Inventor.InvDockUI
{
    class InvDockCommTerm : Autodesk.Inventor.IPC.CommTermEx
    {
        /// <summary>
        /// Set once the IPC factory creates a channel. The border and menu classes call it without
        /// a null check.
        /// </summary>
        public static InvDockCommTerm Current { get; set; } = null;
        private Dictionary<ulong, MiniFrameBorderGroup> _dicBorders = new Dictionary<ulong, MiniFrameBorderGroup>();
        private Dictionary<ulong, PaneBorder> _dicPaneBorder = new Dictionary<ulong, PaneBorder>();

        public InvDockCommTerm(IPC.IMessageChannel outputMessageChannel)
            : base(outputMessageChannel)
        {
            // Registers this terminal with the IPC layer so that host messages can reach the
            // handler methods below.
            Register();
        }

        internal void DragResize(ulong miniFrame, Point topLeft, Size size)
        {
            _SendMessage("OnDragResize", miniFrame, (int)topLeft.X, (int)topLeft.Y, (uint)size.Width, (uint)size.Height);
        }

        internal void DragPaneMove(ulong miniFrame, int x, int y)
        {
            _SendMessage("OnDragPaneMove", miniFrame, x, y);
        }

        internal Size GetMinSize(ulong miniFrame)
        {
            BinaryReader reader = _SendMessage("OnGetMinSize", miniFrame);
            // The reply holds the width, then the height, as unsigned 32-bit values. Both are read
            // in that order.
            return new Size(reader.ReadUInt32(), reader.ReadUInt32());
        }

        internal Rect GetContentRectInScreen(ulong miniFrame)
        {
            BinaryReader reader = _SendMessage("OnGetContentRect", miniFrame);
            // The reply holds X and Y as signed 32-bit values, then the width and height as
            // unsigned values, all in GDI screen pixels.
            return new Rect(reader.ReadInt32(), reader.ReadInt32(),
                reader.ReadUInt32(), reader.ReadUInt32());
        }

        internal void OnContextMenuItemClick(ulong dialog, string menuItemId, string parameters)
        {
            _SendMessage("OnDropdownMenuItemClick", dialog, menuItemId, parameters);
        }

        internal void OnContextMenuIndication(ulong dialog, bool open)
        {
            _SendMessage("OnContextMenuIndication", dialog, open);
        }

        //MESSAGE HANDLE FUNCTIONS
        [IPC.MessageHandlerEx]
        void CreateBorder(ulong hMiniFrame)
        {
            // The borders are created hidden. They appear only when the host sends a Show message.
            MiniFrameBorderGroup border = new MiniFrameBorderGroup();
            border.SetMiniFrame(hMiniFrame);

            // Asks the host for the frame's rectangle during this handler and converts it to WPF
            // units before placing the borders.
            Rect rectWPF = GetContentRectInScreen(hMiniFrame);
            Point ltWPF  = InterOper.GDIPointToWPFPoint((int)rectWPF.X, (int)rectWPF.Y);
            Size sizeWPF = InterOper.GDISizeToWPFSize((uint)rectWPF.Width, (uint)rectWPF.Height);
            border.SetMiniFrameRect(new Rect(ltWPF, sizeWPF));
            
            // Dictionary.Add throws if a border group already exists for this handle.
            _dicBorders.Add(hMiniFrame, border);
        }

        [IPC.MessageHandlerEx]
        void CreatePaneBorder(ulong hPaneDivider, int iAlignment)
        {
            // Example: iAlignment 0x201 has its low bit set, which gives Horizontal. Then 0x201 /
            // 256 = 2, so flag value 2 is ORed in as well.
            BorderDirection alignment = ((1 == (iAlignment & 0x1)) ? BorderDirection.Horizontal : BorderDirection.Vertical);//take the lower bit.
            int iMirror = iAlignment / 256;
            if (iMirror != 0)
                alignment |= (BorderDirection)iMirror;

            PaneBorder border = new PaneBorder(alignment);
            border.SetPaneDivider(hPaneDivider);

            Rect rectWPF = GetContentRectInScreen(hPaneDivider);
            Point ltWPF  = InterOper.GDIPointToWPFPoint((int)rectWPF.X, (int)rectWPF.Y);
            Size sizeWPF = InterOper.GDISizeToWPFSize((uint)rectWPF.Width, (uint)rectWPF.Height);
            border.SetDividerRect(new Rect(ltWPF, sizeWPF));

            // A pane border is shown at once, unlike a frame border group.
            border.Show();
            _dicPaneBorder.Add(hPaneDivider, border);
        }

        [IPC.MessageHandlerEx]
        void RemoveBorder(ulong hMiniFrame)
        {
            MiniFrameBorderGroup border;
            if(_dicBorders.TryGetValue(hMiniFrame, out border))
            {
                // The entry is removed before the windows are closed, so later Move or Resize
                // messages for this handle find nothing. Unknown handles are ignored.
                _dicBorders.Remove(hMiniFrame);

                // Passing zero unhooks the drag helper's event before the windows close.
                border.SetMiniFrame(0);
                border.Close();
            }
        }

        [IPC.MessageHandlerEx]
        void RemovePaneBorder(ulong hPaneDivider)
        {
            PaneBorder border;
            if(_dicPaneBorder.TryGetValue(hPaneDivider, out border))
            {
                _dicPaneBorder.Remove(hPaneDivider);

                border.SetPaneDivider(0);
                border.Close();
            }            
        }        

        [IPC.MessageHandlerEx]
        void Move(ulong hMiniFrame, int x, int y)
        {
            MiniFrameBorderGroup border;
            // Skipped while this frame is being dragged, so that the host's echoes do not fight
            // the positions set from DragHelper.TargetRectChanged.
            if (_dicBorders.TryGetValue(hMiniFrame, out border) && (!border.IsDragging))
            {
                // The host sends GDI pixel coordinates. Each handler converts them to WPF units
                // before moving windows.
                Point ltWPF = InterOper.GDIPointToWPFPoint(x, y);
               
                border.SetMiniFramePos(ltWPF);                
            }
        }

        [IPC.MessageHandlerEx]
        void MovePane(ulong hPaneDivider, int x, int y)
        {
            PaneBorder border;
            // Pane borders have no drag state check, because their drag only sends deltas to the
            // host and never positions the window itself.
            if (_dicPaneBorder.TryGetValue(hPaneDivider, out border))
            {
                Point ltWPF = InterOper.GDIPointToWPFPoint(x, y);
 
                border.SetDividerPos(ltWPF);                
            }
        }

        [IPC.MessageHandlerEx]
        void Resize(ulong hMiniFrame, uint cx, uint cy)
        {
            MiniFrameBorderGroup border;
            if (_dicBorders.TryGetValue(hMiniFrame, out border) && (!border.IsDragging))
            {
                Size sizeWPF = InterOper.GDISizeToWPFSize(cx, cy);

                border.SetMiniFrameSize(sizeWPF);
            }
        }

        [IPC.MessageHandlerEx]
        void ResizePane(ulong hPaneDivider, uint cx, uint cy)
        {
            PaneBorder border;
            if (_dicPaneBorder.TryGetValue(hPaneDivider, out border))
            {
                Size sizeWPF = InterOper.GDISizeToWPFSize(cx, cy);
                border.SetDividerSize(sizeWPF);
            }
        }

        [IPC.MessageHandlerEx]
        void Show(ulong hMiniFrame, bool bShow)
        {
            MiniFrameBorderGroup border;
            if (_dicBorders.TryGetValue(hMiniFrame, out border))
            {
                if (bShow)
                    border.Show();
                else border.Hide();
            }
        }

        [IPC.MessageHandlerEx]
        void ShowPane(ulong hPaneDivider, bool bShow)
        {
            PaneBorder border;
            if (_dicPaneBorder.TryGetValue(hPaneDivider, out border))
            {
                if (bShow)
                    border.Show();
                else border.Hide();
            }
        }
    }
}
