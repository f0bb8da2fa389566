/*
 * Manages the four thin windows that together form a resizable border around a floating frame
 * owned by the host. All four windows share one DragHelper. Its TargetRectChanged event
 * repositions every edge while any edge is dragged, and the group's IsDragging exposes that state
 * so InvDockCommTerm can ignore host moves during the drag. Positions from the host arrive as a
 * full rectangle, a position only or a size only. Each setter derives the edges from the frame's
 * content rectangle, with Top and Bottom extended by one thickness on each side to cover the
 * corners.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Autodesk.Inventor.InvDockUI
{
    class MiniFrameBorderGroup
    {
        /// <summary>
        /// Thickness of each edge window in WPF units.
        /// </summary>
        const double _BorderThickness = 6;
        
        /// <summary>
        /// The order Left, Top, Right, Bottom must match the indexes used in the indexer below.
        /// </summary>
        MiniFrameBorder[] _borders =new MiniFrameBorder[] {
            new MiniFrameBorder(BorderDirection.Left),
            new MiniFrameBorder(BorderDirection.Top),
            new MiniFrameBorder(BorderDirection.Right),
            new MiniFrameBorder(BorderDirection.Bottom)};

        DragHelper _dragHelper = new DragHelper();

        /// <summary>
        /// Returns null for any value other than a single edge, such as combined flags.
        /// </summary>
        private MiniFrameBorder this[BorderDirection direction]
        {
            get
            {
                MiniFrameBorder target = null;

                switch (direction)
                {
                    case BorderDirection.Left: target = _borders[0]; break;
                    case BorderDirection.Top: target = _borders[1]; break;
                    case BorderDirection.Right: target = _borders[2]; break;
                    case BorderDirection.Bottom: target = _borders[3]; break;
                }

                return target;
            }
        }

        internal bool IsDragging { get { return _dragHelper.IsDragging; } }

        internal MiniFrameBorderGroup()
        {
            foreach (MiniFrameBorder border in _borders)
                border.SetDragHelper(_dragHelper);

            // Only the thickness across each edge is fixed here. The lengths are set once the
            // frame's rectangle is known.
            this[BorderDirection.Left].Width = _BorderThickness;
            this[BorderDirection.Top].Height = _BorderThickness;
            this[BorderDirection.Right].Width = _BorderThickness;
            this[BorderDirection.Bottom].Height = _BorderThickness;
        }

        internal void Show()
        {
            foreach (MiniFrameBorder border in _borders)
                border.Show();
        }

        internal void Hide()
        {
            foreach (MiniFrameBorder border in _borders)
                border.Hide();
        }

        internal void Close()
        {
            foreach (MiniFrameBorder border in _borders)
                border.Close();
        }

        internal void SetMiniFramePos(Point pt)
        {
            // This uses Top.Width (the frame width + 12) as the current width. For X = 100 and
            // width 200, Right.Left = 100 + 212 - 12 = 300, which is X + width. The width itself
            // is not changed here.
            this[BorderDirection.Right].Left = pt.X + this[BorderDirection.Top].Width - 2 * _BorderThickness;
            this[BorderDirection.Right].Top  = pt.Y;

            this[BorderDirection.Bottom].Left = pt.X - _BorderThickness;
            // Left.Height equals the frame height, so the bottom edge sits just under the content.
            this[BorderDirection.Bottom].Top  = pt.Y + this[BorderDirection.Left].Height;

            this[BorderDirection.Left].Left   = pt.X - _BorderThickness;
            this[BorderDirection.Left].Top    = pt.Y;

            this[BorderDirection.Top].Left = pt.X - _BorderThickness;
            this[BorderDirection.Top].Top  = pt.Y - _BorderThickness;
        }

        internal void SetMiniFrameSize(Size size)
        {
            // This relies on Left.Left already being the frame X - 6, so Right.Left becomes X +
            // width. A position must have been set before this call.
            this[BorderDirection.Right].Left   = this[BorderDirection.Left].Left + _BorderThickness + size.Width;
            this[BorderDirection.Right].Height = size.Height;

            // Likewise, Top.Top is the frame Y - 6, so Bottom.Top becomes Y + height.
            this[BorderDirection.Bottom].Top = this[BorderDirection.Top].Top + _BorderThickness + size.Height;
            this[BorderDirection.Bottom].Width = size.Width + 2 * _BorderThickness;

            this[BorderDirection.Left].Height = size.Height;
            this[BorderDirection.Top].Width = size.Width + 2 * _BorderThickness;
        }

        internal void SetMiniFrameRect(Rect rect)
        {
            this[BorderDirection.Left].Left   = rect.X - _BorderThickness;
            this[BorderDirection.Left].Top    = rect.Y;
            this[BorderDirection.Left].Height = rect.Height;

            this[BorderDirection.Top].Left  = rect.X - _BorderThickness;
            this[BorderDirection.Top].Top   = rect.Y - _BorderThickness;
            this[BorderDirection.Top].Width = rect.Width + 2 * _BorderThickness;
            

            // Right and Bottom start exactly at the content's far edges. Left and Top start one
            // thickness outside it.
            this[BorderDirection.Right].Left = rect.X + rect.Width;
            this[BorderDirection.Right].Top  = rect.Y;
            this[BorderDirection.Right].Height = rect.Height;

            this[BorderDirection.Bottom].Left = rect.X - _BorderThickness;
            this[BorderDirection.Bottom].Top  = rect.Y + rect.Height;
            this[BorderDirection.Bottom].Width = rect.Width + 2 * _BorderThickness;
        }

        private void OnTargetRectChanged(object sender, Rect e)
        {
            SetMiniFrameRect(e);
        }

        internal void SetMiniFrame(ulong miniFrame)
        {
            // A nonzero handle links the drag helper, subscribes to its rectangle updates, and
            // makes the frame own all four windows so they stay with it.
            if(miniFrame != 0)
            {
                _dragHelper.SetMiniFrame(miniFrame);
                _dragHelper.TargetRectChanged += OnTargetRectChanged;
                foreach(MiniFrameBorder border in _borders)
                    new WindowInteropHelper(border).Owner = (IntPtr)miniFrame;
            }
            else
            {
                // Zero detaches the helper and unsubscribes. It is called before Close when the
                // host removes the frame.
                _dragHelper.SetMiniFrame(0);
                _dragHelper.TargetRectChanged -= OnTargetRectChanged;
            }
            
        }
    }
}
