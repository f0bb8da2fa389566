/*
 * Manages the form's lifetime. When the form is shown, every tree list in its control hierarchy is
 * switched to custom column sorting. When it closes, the message handler is terminated. When it is
 * disposed, it restores global DevExpress look-and-feel and localizer settings, detaches each
 * tab's cell-editor handler and releases thumbnail images held in tree cells. Dispose relies on
 * GetView mapping a tab index to its tree list, or null, and on saved defaults stored in fields
 * elsewhere in the class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Data;

namespace DallaNo
{
    public partial class GlobalBOM : GBResizableForm
    {
        /// <summary>
        /// Terminate is called before base.OnFormClosed, so the message handler is already stopped
        /// when FormClosed subscribers run.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            messageHandler.Terminate();
            base.OnFormClosed(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            
            // use custom sorting for the columns of all tree lists
            SetCustomSortMode(this);
        }


        // Sets the column sort mode for all tree lists in the control tree

        private void SetCustomSortMode(Control ctrl)
        {
            // Recursion is depth-first over every descendant, so tree lists nested inside tab
            // pages or panels are reached, and a tree list's own child controls are searched too.
            TreeList tempTreeList = ctrl as TreeList;
            if (tempTreeList != null)
            {
                foreach (TreeListColumn c in tempTreeList.Columns)
                {
                    c.SortMode = ColumnSortMode.Custom;
                }
            }
            foreach (Control childCtrl in ctrl.Controls)
            {
                SetCustomSortMode(childCtrl);
            }
        }



        // Dispose the thumbnail images of a node and all its child nodes


        private void disposeThumbnail(TreeListBlockSelector treeList, TreeListNode node, TreeListColumn column)
        {
            // Cells whose value is null or not an Image are skipped. The recursion then frees the
            // same column in every descendant node.
            Image img = node.GetValue(column) as Image;
            if (img != null)
            {
                img.Dispose();
            }

            int count = node.Nodes.Count;
            for (int i = 0; i < count; i++)
            {
                disposeThumbnail(treeList, node.Nodes[i], column);
            }
        }


        private void disposeThumbnailImages(int nView)
        {
            TreeListBlockSelector treeList = GetView(nView);
            if (treeList == null)
            {
                return;
            }

            TreeListNodes nodes = treeList.Nodes;
            int count = nodes.Count;
            // A view with no root nodes holds no thumbnails, so the column search is skipped.
            if (count == 0)
            {
                return;
            }

            TreeListColumnCollection columns = treeList.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                // Only the first column bound to "Thumbnail" is processed, and the return ends the
                // method after it. A view without such a column has nothing disposed.
                if (columns[i].FieldName == "Thumbnail")
                {
                    TreeListColumn column = columns[i];

                    for (int n = 0; n < count; n++)
                    {
                        disposeThumbnail(treeList, nodes[n], column);
                    }

                    return;
                }
            }
        }


        
        // Clean up any resources being used.

        protected override void Dispose(bool disposing)
        {
            // Global state is restored only on an explicit Dispose, not when called with disposing
            // false.
            if (disposing)
            {
                // Restore last LookAndFeel state
                UserLookAndFeel.Default.SetStyle(m_LastLookStyle, false, false);

                // Revert eventual changes to default localizers
                if (defaultLocalizer != null)
                {
                    // Each saved localizer is reinstated and its field cleared, so a repeated
                    // Dispose does not reassign it.
                    TreeListLocalizer.Active = defaultLocalizer;
                    defaultLocalizer = null;
                }
                if (defaultBarLocalizer != null)
                {
                    BarLocalizer.Active = defaultBarLocalizer;
                    defaultBarLocalizer = null;
                }
                if (defaultEditorLocalizer != null)
                {
                    Localizer.Active = defaultEditorLocalizer;
                    defaultEditorLocalizer = null;
                }

                // Remove event handlers
                TreeListBlockSelector treeList;
                // The tab index doubles as the view index. Tabs for which GetView returns null are
                // skipped.
                for (int i = 0; i < tabControl1.Controls.Count; i++)
                {
                    treeList = GetView(i);
                    if (treeList != null)
                    {
                        treeList.CustomNodeCellEdit -= new GetCustomNodeCellEditEventHandler(treeList.getCustomNodeCellEdit);
                    }
                }

                // Delete thumbnail images
                int nControls = tabControl1.Controls.Count;
                // Images are read from the nodes here, before base.Dispose disposes the child
                // controls, including these tree lists.
                for (int i = 0; i < nControls; i++)
                {
                    disposeThumbnailImages(i);
                }

                if (components != null)
                {
                    components.Dispose();
                }
                
                // Dispose the message handler
                if (messageHandler != null)
                {
                    messageHandler.Dispose();
                    // Clearing the field makes a second Dispose call skip the handler.
                    messageHandler = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
