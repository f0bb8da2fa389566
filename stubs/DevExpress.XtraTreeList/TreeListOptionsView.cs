// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): what the tree list shows.
namespace DevExpress.XtraTreeList
{
    using System;

    public class TreeListOptionsView
    {
        private bool m_showVertLines = true;
        private bool m_showHorzLines = true;

        public bool ShowIndicator { get; set; } = true;

        /// <summary>The column headers are drawn above a tree list that fills its parent and shows several columns.</summary>
        public bool ShowColumns { get; set; } = true;

        public bool ShowButtons { get; set; } = true;
        public bool ShowRoot { get; set; } = true;

        /// <summary>The tree column takes the width that the other columns leave; without, each column has its own width.</summary>
        public bool AutoWidth { get; set; } = true;

        public void BeginUpdate()
        {
        }

        public void EndUpdate() => Changed?.Invoke(this, EventArgs.Empty);
        private DevExpress.Utils.DefaultBoolean m_showTreeLines = DevExpress.Utils.DefaultBoolean.Default;

        public DevExpress.Utils.DefaultBoolean ShowTreeLines
        {
            get => m_showTreeLines;
            set { m_showTreeLines = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
        public LineStyle TreeLineStyle { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        private bool m_showCheckBoxes;

        public bool ShowCheckBoxes
        {
            get => m_showCheckBoxes;
            set { m_showCheckBoxes = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public bool ShowVertLines
        {
            get => m_showVertLines;
            set { m_showVertLines = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public bool ShowHorzLines
        {
            get => m_showHorzLines;
            set { m_showHorzLines = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler Changed;
    }
}
