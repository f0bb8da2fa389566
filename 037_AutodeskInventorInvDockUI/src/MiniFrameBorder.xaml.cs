/*
 * Code-behind for one edge window of a floating frame's border. Its content is a Grid resource
 * keyed by the edge direction. Its thumb drag events are forwarded to the DragHelper shared by the
 * edge's group.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Autodesk.Inventor.InvDockUI
{
    /// <summary>
    /// Interaction logic for MiniFrameBorder.xaml
    /// </summary>
    internal partial class MiniFrameBorder : Window
    {
        private DragHelper _dragHelper;
        BorderDirection _borderDirection;

        internal MiniFrameBorder(BorderDirection direction)
        {
            InitializeComponent();
            _borderDirection = direction;

            // The resource key is the direction value itself, so the XAML must define a Grid for
            // each of the four edges.
            Grid grid = FindResource(direction) as Grid;
            Content = grid;
        }

        /// <summary>
        /// Must be called before any drag starts, because the drag handlers use the helper without
        /// a null check.
        /// </summary>
        internal void SetDragHelper(DragHelper dragHelper)
        {
            _dragHelper = dragHelper;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The native handle exists only after source initialization. Window styles are changed
            // at this point, before the window is shown.
            NativeMethods.ModifyBorderStyle(((HwndSource)PresentationSource.FromVisual(this)).Handle);
        }

        private void StartDragBorder(object sender, DragStartedEventArgs e)
        {
            var thumb = sender as FrameworkElement;            
            // The thumb's Tag must hold a BorderDirection member name, because DragHelper parses
            // it with Enum.Parse.
            _dragHelper.StartDrag(thumb.Tag.ToString());

            e.Handled = true;
        }

        private void DragBorderDelta(object sender, DragDeltaEventArgs e)
        {
            _dragHelper.DragDelta(e.HorizontalChange, e.VerticalChange);

            e.Handled = true;
        }

        private void EndDragBorder(object sender, DragCompletedEventArgs e)
        {
            _dragHelper.EndDrag();

            e.Handled = true;
        }
    }
}
