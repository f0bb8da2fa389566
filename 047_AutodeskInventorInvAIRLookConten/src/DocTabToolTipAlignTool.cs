/*
 * Positions a document tab's tooltip and its thumbnail-preview tooltip relative to the element the
 * tooltip is placed on. For a DocTab, both popups are centered on the tab and lifted above it. For
 * a MenuItem inside a ContextMenu, both are shifted to the right of the menu. A MenuItem with no
 * parent gets fixed bottom offsets instead.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public static class DocTabToolTipAlignTool
    {
        public static void SetupToolTipThumbnailPreviewAlign(ToolTip tt, ToolTip thumbnail)
        {
            // The target is copied before branching, so the thumbnail follows the same element in
            // every branch, even when the target is neither a tab nor a menu item.
            thumbnail.PlacementTarget = tt.PlacementTarget;
            if (tt.PlacementTarget is DocTab)
            {
                SetupTabAlign(tt.PlacementTarget as DocTab);
                SetupThumbnailTabAlign(tt.PlacementTarget as DocTab, tt, thumbnail);
            }
            else if (tt.PlacementTarget is MenuItem)
            {
                MenuItem item = tt.PlacementTarget as MenuItem;
                if (item != null)
                {
                    if (item.Parent != null)
                    {
                        ContextMenu cm = item.Parent as ContextMenu;
                        SetupMenuAlign(cm, item);
                        SetupThumbnailMenuAlign(cm, item, tt, thumbnail);
                    }
                    else
                    {
                        tt.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                        tt.HorizontalOffset = -172;
                        thumbnail.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                        thumbnail.HorizontalOffset = -172;
                        thumbnail.VerticalOffset = -130;
                    }
                }
            }
        }

        private static void SetupMenuAlign(ContextMenu cm, MenuItem item)
        {
            // Measuring fills in item.DesiredSize, which is read below for the vertical offset.
            item.Measure(new Size(2000d, 50d));
            ToolTip tt = item.ToolTip as ToolTip;
            if (tt == null)
            {
                return;
            }
            tt.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            // Offsetting by the menu's desired width plus 5 puts the tooltip just past the menu's
            // right edge.
            tt.HorizontalOffset = cm.DesiredSize.Width + 5d;
            tt.VerticalOffset = item.DesiredSize.Height - 135d;
            tt.PlacementTarget = item;
        }

        private static void SetupThumbnailMenuAlign(ContextMenu cm, MenuItem item, ToolTip tt, ToolTip tn)
        {
            tn.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            tn.VerticalOffset = -130;
            tn.HorizontalOffset = cm.DesiredSize.Width + 5d;
        }

        private static void SetupTabAlign(DocTab e)
        {
            // Works on the tab's own ToolTip property rather than the tooltip passed to the public
            // method. A tab whose ToolTip is not a ToolTip object is left alone.
            ToolTip tt = e.ToolTip as ToolTip;
            if (tt == null)
            {
                return;
            }
            // The tooltip is measured so that its DesiredSize is current for the offset below.
            tt.Measure(new Size(20000d, 100d));
            e.Measure(new Size(2000d, 100d));
            tt.PlacementTarget = e;
            tt.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            tt.HorizontalOffset = 0;
            // Example: a 30-high tab and a 60-high tooltip give -15 - 140 - 30 = -185, so the
            // tooltip's center sits 185 units above the tab's center.
            tt.VerticalOffset = -e.ActualHeight / 2 - 140 - tt.DesiredSize.Height / 2;
        }
        private static void SetupThumbnailTabAlign(DocTab tab, ToolTip tt, ToolTip thumbnail)
        {
            thumbnail.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            thumbnail.HorizontalOffset = 0;
            // Example: a 30-high tab gives -15 - 65 - 5 = -85.
            thumbnail.VerticalOffset = -tab.ActualHeight / 2 - 65 - 5;
        }
    }
}
