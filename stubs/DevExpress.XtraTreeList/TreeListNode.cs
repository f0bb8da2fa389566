// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a node of the tree list with a value per column (the first one is shown).
namespace DevExpress.XtraTreeList.Nodes
{
    using System;
    using System.Windows.Forms;

    public class TreeListNode : TreeNode
    {
        private readonly object[] m_values;

        public TreeListNode(params object[] values)
            : base(values.Length > 0 ? Convert.ToString(values[0]) : "")
        {
            m_values = values;
        }

        public string GetDisplayText(int column) => column == 0 ? Text : column < m_values.Length ? Convert.ToString(m_values[column]) : "";
    }
}
