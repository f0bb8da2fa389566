/*
 * Code-behind for a thin window laid over a host pane divider so the user can drag it. Its
 * orientation comes from the Horizontal flag, and optional Top, Bottom, Left or Right flags set
 * which side of the divider the visible strip sits on. A drag only forwards each delta to the host
 * as GDI pixels. The window itself moves when the host later calls SetDividerPos or SetDividerRect
 * through InvDockCommTerm. Sizes take the divider's length plus a margin at each end, while the
 * thickness across stays fixed at 5.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

using static Autodesk.Inventor.IPC.Utility;

namespace Autodesk.Inventor.InvDockUI
{
    /// <summary>
    /// Interaction logic for PaneBorder.xaml
    /// </summary>
    internal partial class PaneBorder : Window
    {
        /// <summary>
        /// Host handle of the divider; it is zero after detaching.
        /// </summary>
        ulong _hWnd;
        BorderDirection _borderDirection;
        const double _BorderThickness = 5.0;
        /// <summary>
        /// Divider thickness in GDI pixels, converted to WPF units when the window is centered on
        /// it.
        /// </summary>
        const uint _PaneDividerThickness = 1;
        const uint _PaneDividerMargin = 1;
        const double _VisibleBorderThickness = 3;
        internal PaneBorder(BorderDirection direction)
        {
            InitializeComponent();
            _borderDirection = direction;
            // Only the orientation selects the Grid resource. Side flags do not change the
            // template.
            BorderDirection con = IsHorizontal() ? BorderDirection.Horizontal : BorderDirection.Vertical;
            Grid grid = FindResource(con) as Grid;
            Content = grid;
            if (IsHorizontal())
            {
                // A horizontal divider gets a fixed height, and its width comes from
                // SetDividerSize. A vertical divider is the reverse.
                Height = _BorderThickness;
            }
            else
            {
                Width = _BorderThickness;
            }
        }

        private bool IsHorizontal()
        {
            return (_borderDirection & BorderDirection.Horizontal) != 0;
        }

        internal void SetPaneDivider(ulong hPaneDivider)
        {
            if (hPaneDivider != 0)
            {
                // The owner is set only for a nonzero handle. Zero just clears the stored handle
                // before Close.
                new WindowInteropHelper(this).Owner = (IntPtr)hPaneDivider;
                _hWnd = hPaneDivider;
            }
            else
                _hWnd = 0;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            NativeMethods.ModifyBorderStyle(((HwndSource)PresentationSource.FromVisual(this)).Handle);
        }

        private void StartDragBorder(object sender, DragStartedEventArgs e)
        {
            // Activates the top-level window containing the divider, rather than the divider
            // itself.
            NativeMethods.SetActiveWindow(NativeMethods.GetAncestor((IntPtr)_hWnd, NativeMethods.GetAncestorFlags.GetRoot));

            e.Handled = true;
        }

        private void DragBorderDelta(object sender, DragDeltaEventArgs e)
        {
            Point pt = new Point(e.HorizontalChange, e.VerticalChange);
            int x, y;
            InterOper.WPFPointToGDIPoint(pt, out x, out y);
            // The delta, not an absolute position, is sent. The host decides the divider's new
            // place.
            InvDockCommTerm.Current.DragPaneMove(_hWnd, x, y);

            e.Handled = true;
        }

        private void EndDragBorder(object sender, DragCompletedEventArgs e)
        {
            e.Handled = true;
        }

        internal void SetDividerSize(Size size)
        {
            if (IsHorizontal())
            {
                // Only the length along the divider changes. A 1-unit margin is added at each end
                // to match the offset in SetDividerPos.
                Width = size.Width + 2 * _PaneDividerMargin;
            }
            else
            {
                Height = size.Height + 2 * _PaneDividerMargin;
            }
        }

        internal void SetDividerPos(Point pt)
        {
            // The window starts one unit before the divider on both axes, matching the extra
            // length added in SetDividerSize.
            pt.X -= _PaneDividerMargin;
            pt.Y -= _PaneDividerMargin;
            Size size = InterOper.GDISizeToWPFSize(_PaneDividerThickness, _PaneDividerThickness);
            if (IsHorizontal())
            {
                Left = pt.X;
                // Bottom is tested before Top, so if both flags are set the strip goes below. Top
                // places the whole 3-unit strip above the line.
                if ((_borderDirection & BorderDirection.Bottom) != 0)
                {
                    Top = pt.Y;
                }
                else if ((_borderDirection & BorderDirection.Top) != 0)
                {
                    Top = pt.Y - _VisibleBorderThickness;
                }
                else
                {
                    // With no side flag, the strip is centered. If one GDI pixel converts to 1.0,
                    // Top = pt.Y - (3 - 1) / 2 = pt.Y - 1.
                    Top = pt.Y - (_VisibleBorderThickness - size.Height) / 2;
                }
            }
            else
            {
                Top = pt.Y;
                // The vertical case mirrors the horizontal one. Right is tested before Left, and
                // neither flag centers the strip on the divider.
                if ((_borderDirection & BorderDirection.Right) != 0)
                {
                    Left = pt.X;
                }
                else if ((_borderDirection & BorderDirection.Left) != 0)
                {
                    Left = pt.X - _VisibleBorderThickness;
                }
                else
                {
                    Left = pt.X - (_VisibleBorderThickness - size.Width) / 2;
                }
            }
        }

        internal void SetDividerRect(Rect rect)
        {
            // Position and size are set independently, so the call order here does not affect the
            // result.
            SetDividerPos(rect.TopLeft);
            SetDividerSize(rect.Size);
        }
    }
}
