// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the find panel of a tree list: typing focuses the first node whose text holds the search text.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList.Nodes;

    public class FindControl : Panel
    {
        private readonly TreeList m_view;
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false };
        private readonly Button m_find = new Button { Text = "Find", AutoSize = true };
        private readonly Button m_clear = new Button { Text = "Clear", AutoSize = true };
        private readonly Button m_close = new Button { Text = "x", AutoSize = true };
        private readonly Button m_next = new Button { Text = ">", AutoSize = true };
        private readonly Button m_prev = new Button { Text = "<", AutoSize = true };

        public FindControl(TreeList view, object properties)
        {
            m_view = view;
            Dock = DockStyle.Top;
            Height = 28;
            FindEdit = new MRUEdit { Dock = DockStyle.Fill };
            m_buttons.Controls.AddRange(new Control[] { m_prev, m_next, m_find, m_clear, m_close });
            Controls.Add(FindEdit);
            Controls.Add(m_buttons);
            FindEdit.MaskBox.KeyDown += (sender, e) => teFind_KeyDownCore(sender, e);
            FindEdit.EditValueChanged += (sender, e) => ApplyFilter(false);
            m_find.Click += (sender, e) => ApplyFilter(true);
            m_clear.Click += btClear_Click;
            m_close.Click += btClose_Click;
            m_next.Click += (sender, e) => FocusMatch(1);
            m_prev.Click += (sender, e) => FocusMatch(-1);
        }

        public MRUEdit FindEdit { get; }

        public bool ShowClearButton { get => m_clear.Visible; set => m_clear.Visible = value; }
        public bool ShowFindButton { get => m_find.Visible; set => m_find.Visible = value; }
        public bool ShowCloseButton { get => m_close.Visible; set => m_close.Visible = value; }
        public bool ShowNextButton { get => m_next.Visible; set => m_next.Visible = value; }
        public bool ShowPrevButton { get => m_prev.Visible; set => m_prev.Visible = value; }

        /// <summary>Focuses the first node whose text holds the search text; an empty text leaves the focus.</summary>
        public void ApplyFilter(bool force)
        {
            // The force argument is ignored here. Typing, Enter and the Find button all run the
            // same search.
            if (FindEdit.Text.Length > 0)
            {
                FocusMatch(0);
            }
        }

        public void HideFindControl()
        {
            Visible = false;
            m_view.Focus();
        }

        protected virtual void teFind_KeyDownCore(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ApplyFilter(true);
            }
        }

        protected void btClear_Click(object sender, EventArgs e) => FindEdit.Text = string.Empty;

        protected void btClose_Click(object sender, EventArgs e)
        {
            btClear_Click(sender, e);
            HideFindControl();
        }

        /// <summary>The match at the given step from the focused node (0: the first match from the top).</summary>
        private void FocusMatch(int step)
        {
            var matches = new System.Collections.Generic.List<TreeListNode>();
            void Collect(TreeListNodes nodes)
            {
                foreach (TreeListNode node in nodes)
                {
                    // Only the first column's display text is searched, and a match is only
                    // focused. The DevExpress find panel searches the visible columns and hides
                    // nodes that do not match.
                    if (node.GetDisplayText(0).IndexOf(FindEdit.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        matches.Add(node);
                    }
                    Collect(node.Nodes);
                }
            }
            Collect(m_view.Nodes);
            if (matches.Count == 0)
            {
                return;
            }
            int current = matches.IndexOf(m_view.FocusedNode);
            int index = step == 0 || current < 0 ? 0 : (current + step + matches.Count) % matches.Count;
            m_view.FocusedNode = matches[index];
        }
    }
}
