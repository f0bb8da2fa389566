using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using Autodesk.iLogic.CommonUI.Resources;
using Autodesk.iLogic.CommonUI.Utility;
using Autodesk.iLogic.Runtime;

namespace Autodesk.iLogic.CommonUI.UI
{
    public partial class CommonFindControl : FindControl
    {
        /// <summary>
        /// Find operations go through this reference, not the base class's view.
        /// </summary>
        private CommonTreeList m_treeList; // saving treeList instance as DevExpress's init view instance is not match grid treeList view
        WantDialogMessages m_wantEscEnter;
        
        public CommonFindControl(CommonTreeList treeList, object properties) :
            base(treeList, properties)
        {
            m_treeList = treeList;
            m_treeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeList_FocusedNodeChanged);

            CustomizeControl();

            FindEdit.PreviewKeyDown += FindEdit_PreviewKeyDown;
            FindEdit.QueryPopUp += FindEdit_QueryPopUp;

            // The mask box must claim ESC and ENTER, or the ElementHost handles them as dialog
            // keys. It only subscribes if the mask box already has a handle.
            m_wantEscEnter = new WantDialogMessages(FindEdit.MaskBox, WantDialogMessages.Flags.WantEscEnter);
        }

        private void FindEdit_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The recent-items dropdown never opens.
            e.Cancel = true;
        }

        private void FindEdit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // capture ESC key to avoid dialog close 
            if (e.KeyCode == Keys.Escape)
                e.IsInputKey = true;
        }

        /// <summary>
        /// ESC here goes through the clear-button logic: the first press clears the text, and a
        /// second press on empty text closes the control.
        /// </summary>
        protected override void teFind_KeyDownCore(object sender, KeyEventArgs e)
        {
            // ESC clears the search text, or closes the find control if there is none
            if (e.KeyCode == Keys.Escape)
                FindEdit_ClearButtonClick(sender, e);
            else
                base.teFind_KeyDownCore(sender, e);

            // hide popup of recent item
            if (e.KeyCode == Keys.Enter)
            {
                FindEditHideMRUDropdown();
            }
        }

        private void CustomizeControl()
        {
            this.CustomizeButtons();
            this.CustomizeEditor();
            this.CustomizeLayoutControl();
        }

        private void CustomizeButtons()
        {
            // Remove all buttons.
            this.ShowClearButton = false;
            this.ShowFindButton = false;
            this.ShowCloseButton = false;
            this.ShowNextButton = false;
            this.ShowPrevButton = false;
        }

        private void CustomizeEditor()
        {
            // Set the 'null' text.
            this.FindEdit.Properties.NullValuePrompt = CommonStrings.CommonFindControlPlaceholderText;

            FindEditHideMRUDropdown();

            // Hide the edit border
            FindEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            FindEdit.ForeColor = ThemeState.BrowserSelectColor;

            // At 25 DIPs and 150% scaling this gives 38 pixels. A maximum width of 0 leaves the
            // width unlimited while the height stays fixed.
            int minHeight = new DpiConverter(FindEdit).DipToPixelsInY(25);
            Size minSize = FindEdit.MinimumSize;
            minSize.Height = minHeight;
            FindEdit.MinimumSize = minSize;
            FindEdit.MaximumSize = new Size(0, minHeight);

            var clearButton = new EditorButton(ButtonPredefines.Delete);
            clearButton.Click += this.FindEdit_ClearButtonClick;
            // Inserted at index 0 so the dropdown button stays last, where FindEditHideMRUDropdown
            // looks for it.
            this.FindEdit.Properties.Buttons.Insert(0, clearButton);

            FindEdit.EditValueChanging += FindEdit_EditValueChanging;
            FindEdit.EditValueChanged += FindEdit_EditValueChanged;
        }

        private void FindEditHideMRUDropdown()
        {
            // Assumes the last button is the dropdown button; with no buttons nothing is hidden.
            int count = this.FindEdit.Properties.Buttons.Count;
            if (count > 0)
            {
                var findEditButton = this.FindEdit.Properties.Buttons[count - 1];
                findEditButton.Visible = false;
            }
        }

        private void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // save new focused node while filtering
            m_treeList.SaveCurrentFocusedNodeState();
        }

        private void FindEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            // no available match filter then clear focusedNode
            if (m_treeList.FocusedNode != null)
            {
                var editValue = (MRUEdit)sender;
                // The node's first column is compared with the search text, ignoring case; a null
                // edit value becomes an empty string, which always matches.
                if (m_treeList.FocusedNode.GetDisplayText(0).IndexOf(Convert.ToString(editValue.EditValue),
                    System.StringComparison.CurrentCultureIgnoreCase) == -1)
                {
                    // Unsubscribes while clearing focus so a null focus is not saved as the user's
                    // choice.
                    m_treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;
                    m_treeList.FocusedNode = null;
                    m_treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;
                }
            }
        }

        private void FindEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // When enter filter mode
            if (e.OldValue != null && string.IsNullOrEmpty(e.OldValue.ToString()))
            {
                // Save expanded and selected state
                m_treeList.SaveExpandedTreeListState();
            }

            // When exit filter mode
            if (e.OldValue != null && !string.IsNullOrEmpty(e.OldValue.ToString()) && e.NewValue != null && string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                // The restore changes the focused node, so saving focus is paused while it runs.
                m_treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;
                // force update because local commit not applied SaveCurrentFocusedNodeState
                m_treeList.LoadTreeListState();

                m_treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;
            }
        }

        /// <summary>
        /// 	Closes the find control.
        /// </summary>
        public void Close()
        {
            // If there's some text (filter applied).
            if (!string.IsNullOrEmpty(this.FindEdit.Text))
            {
                // Remove the filter.
                this.FindEdit.Text = string.Empty;
                this.ApplyFilter(false);
            }

            // Close leaves the handler detached; it is attached only in the constructor.
            m_treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;

            // Hide the control.
            this.HideFindControl();
            // scroll to focused node
            ScrollToFocused();
        }

        private void FindEdit_ClearButtonClick(object sender, EventArgs e)
        {
            // close find if no search text, else clear filter to defaults
            if (string.IsNullOrEmpty(FindEdit.Text))
            {
                // Detached before closing so the focus change during close is not saved.
                m_treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;
                btClose_Click(sender, e);

                ScrollToFocused();
            }
            else
            {
                // clear the search filter
                this.btClear_Click(sender, e);

                // scroll to focused node
                ScrollToFocused();
            }
        }

        private void ScrollToFocused()
        {
            // scroll to selected node with an additional set off (but not if it's already at top of list)
            var selectedNode = m_treeList.FocusedNode;
            if (selectedNode != null)
            {
                int scrollPosition = m_treeList.GetVisibleIndexByNode(selectedNode);
                // Leaves one row above the focused node; node 5 scrolls to top index 4, while node
                // 0 stays at 0.
                if (scrollPosition > 0)
                    scrollPosition--;

                m_treeList.TopVisibleNodeIndex = scrollPosition;
            }
        }
    }
}
