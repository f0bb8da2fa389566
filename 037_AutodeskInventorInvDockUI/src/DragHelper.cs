/*
 * Lets the user drag one edge of a floating frame window to resize it, with the frame's rectangle
 * and minimum size read from the host process over IPC. The call order is StartDrag, then
 * DragDelta once per mouse move, then EndDrag. SetMiniFrame must come first, because each later
 * call works on the handle it stores. Each DragDelta computes a new rectangle in GDI pixels,
 * clamps it to the minimum size, raises TargetRectChanged with the same rectangle converted to WPF
 * units so the on-screen borders follow, and sends the GDI rectangle back to the host.
 */
using System;

using System.Windows;

using static Autodesk.Inventor.IPC.Utility;

namespace Autodesk.Inventor.InvDockUI
{
    class DragHelper
    {
        /// <summary>
        /// Host handle of the frame being resized; it is zero once the owning group detaches.
        /// </summary>
        private ulong _hWnd;
        /// <summary>
        /// Flags for the edge being dragged, parsed from a thumb's Tag at drag start.
        /// </summary>
        private BorderDirection _direction;
        /// <summary>
        /// Minimum frame size in GDI pixels, fetched once per drag in StartDrag.
        /// </summary>
        private Size _minSize;
        /// <summary>
        /// While true, the host's Move and Resize messages for this frame are ignored, so only this
        /// helper positions the borders.
        /// </summary>
        private bool _isDragging = false;
        internal bool IsDragging { get { return _isDragging; } }

        internal event EventHandler<Rect> TargetRectChanged;

        internal void SetMiniFrame(ulong miniFrame)
        {
            _hWnd = miniFrame;
        }

        internal void StartDrag(string direction)
        {
            _isDragging = true;
            // Fetched before any DragDelta, because every delta is clamped against it.
            _minSize = InvDockCommTerm.Current.GetMinSize(_hWnd);
            NativeMethods.SetActiveWindow((IntPtr)_hWnd);
            // Enum.Parse throws if the string is not a BorderDirection member name.
            _direction = (BorderDirection)Enum.Parse(typeof(BorderDirection), direction);
        }
        internal Rect DragDelta(double dHorizontalChangeWPF, double dVerticalChangeWPF)
        {
            // Despite the name, this rectangle is in GDI screen pixels as the host reports it. All
            // the arithmetic below stays in GDI units.
            Rect rectWPF = InvDockCommTerm.Current.GetContentRectInScreen(_hWnd);
            
            int dHorizontalChangeGDI, dVerticalChangeGDI;
            InterOper.WPFPointToGDIPoint(new Point(dHorizontalChangeWPF, dVerticalChangeWPF), out dHorizontalChangeGDI, out dVerticalChangeGDI);
            double horizontalChange = dHorizontalChangeGDI;
            double verticalChange = dVerticalChangeGDI;

            // Example for the left edge: the width is 300, the minimum is 200, and the drag moves
            // 150 to the right. The change is negated to -150. Since 300 - 150 is less than 200,
            // the change becomes -100 and the width 200. X then grows by 100, so the right edge
            // stays where it was.
            if ((_direction & (BorderDirection.Left | BorderDirection.Right)) != 0)
            {
                // Dragging the left edge toward negative X widens the frame, so the sign is
                // flipped to mean growth.
                if ((_direction & BorderDirection.Left) != 0)
                    horizontalChange = -horizontalChange;
                
                if (rectWPF.Width + horizontalChange < _minSize.Width)
                {
                    horizontalChange = _minSize.Width - rectWPF.Width;
                    rectWPF.Width = _minSize.Width;
                }
                else rectWPF.Width += horizontalChange;

                // Moving the origin by the applied growth keeps the opposite edge fixed.
                if ((_direction & BorderDirection.Left) != 0)
                    rectWPF.X -= horizontalChange;
            }

            if ((_direction & (BorderDirection.Top | BorderDirection.Bottom)) != 0)
            {
                // The top edge works like the left edge: the sign is flipped and Y is shifted so
                // the bottom stays put.
                if ((_direction & BorderDirection.Top) != 0)
                    verticalChange = -verticalChange;
                
                if (rectWPF.Height + verticalChange < _minSize.Height)
                {
                    verticalChange = _minSize.Height - rectWPF.Height;
                    rectWPF.Height = _minSize.Height;
                }
                else rectWPF.Height += verticalChange;

                if ((_direction & BorderDirection.Top) != 0)
                    rectWPF.Y -= verticalChange;
            }
            // The WPF copy goes to the border windows. The host below gets the GDI rectangle.
            Point topLeft = InterOper.GDIPointToWPFPoint((int)rectWPF.X, (int)rectWPF.Y);
            Size size = InterOper.GDISizeToWPFSize((uint)rectWPF.Width, (uint)rectWPF.Height);
            TargetRectChanged?.Invoke(this, new Rect(topLeft, size));

            InvDockCommTerm.Current.DragResize(_hWnd, rectWPF.TopLeft, rectWPF.Size);
            
            return rectWPF;
        }

        internal void EndDrag()
        {
            _isDragging = false;

        }        
    }
}
