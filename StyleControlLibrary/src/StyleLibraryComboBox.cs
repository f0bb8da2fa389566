/*
 * Keeps a combo box's items in step with the shared StyleManager.StyleLibraryNameMap. It fills the
 * items at construction, inserts at the same index when the map reports an added library, refills
 * on a reset, and unsubscribes on dispose. Of the map's change kinds, only ItemAdded and Reset are
 * handled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutodeskInventor.StyleManager;

namespace StyleControlLibrary
{
    /// <summary>
    /// A combo box of the named style libraries (StyleManager.StyleLibraryNameMap) that follows the
    /// list as libraries are added; it selects nothing by itself. Items are drawn by name.
    /// </summary>
    public class StyleLibraryComboBox : ComboBox
    {
        public StyleLibraryComboBox()
        {
            // The shared map holds this handler and so keeps the control referenced until Dispose
            // removes it.
            StyleManager.StyleLibraryNameMap.ListChanged += NameMap_ListChanged;
            Fill();
        }

        private void Fill()
        {
            // Clearing first keeps a refill after a reset from duplicating items.
            Items.Clear();
            foreach (StyleLibraryNameMapItem item in StyleManager.StyleLibraryNameMap)
            {
                Items.Add(item);
            }
        }

        private void NameMap_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // Works only while the items mirror the map index for index: a library added at
                // map index 2 becomes item 2.
                Items.Insert(e.NewIndex, StyleManager.StyleLibraryNameMap[e.NewIndex]);
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                Fill();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Draws the background, then the item's name, then the focus rectangle. Index is −1
            // when no item is being drawn, so only the background and focus rectangle appear.
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                // Selected items use the highlight text colour to contrast with the highlight
                // background that DrawBackground drew.
                Color color = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemColors.HighlightText : ForeColor;
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            // Raises the DrawItem event for any other handlers after this drawing.
            base.OnDrawItem(e);
        }

        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal; the handler is removed so the shared map no longer holds
            // this control.
            if (disposing)
            {
                StyleManager.StyleLibraryNameMap.ListChanged -= NameMap_ListChanged;
            }
            base.Dispose(disposing);
        }
    }
}
