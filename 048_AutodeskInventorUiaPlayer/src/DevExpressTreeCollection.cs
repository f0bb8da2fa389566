/*
 * Dumps a DevExpress TreeList into XML validation records. DumpCollection adds one
 * TreeListAttributes summary for the control. It then walks the nodes by visible index and adds
 * one TreeNodeAttributes record per node, holding the node's flags plus a text built from its
 * visible column cells. The collection is serialized once every node is added, so only nodes
 * counted in VisibleNodesCount appear.
 */
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

using System.Windows.Forms;
using System.Drawing;
using UIAutomationClient;

using System.Xml.Serialization;
using System.Xml;

using Autodesk.Inventor.UiaModel;


namespace Autodesk.Inventor.UiaPlayer
{
    [XmlRootAttribute("TreeList")]
    public class DevExpressTreeCollection : ValidationCollectionBase
    {
        public DevExpressTreeCollection()
        { }

        public void DumpCollection(TreeList tree)
        {
            TreeListAttributes treeItems = new TreeListAttributes(tree);

            AddXmlIncludeAttribute("TreeListAttributes", typeof(TreeListAttributes));
            this.AttributesItems.Add(treeItems);

            // The count is read once before the loop; visible indices then run from 0 to nNodes-1.
            int nNodes = tree.VisibleNodesCount;
            for (int index = 0; index < nNodes; index++)
            {
                TreeListNode node = tree.GetNodeByVisibleIndex(index);
                var nodeItems = new TreeNodeAttributes(node);

                // Cells of visible columns are appended in the tree's column order as [Caption:
                // value]. For example, a name cell holding Bolt and an empty quantity cell give
                // "[Name: Bolt][Qty: None]". If no column is visible, CellValues stays null.
                foreach (TreeListColumn column in tree.Columns)
                {
                    if (column.Visible)
                    {
                        object cellValue = tree.GetRowCellValue(node, column);

                        // Null cells are written as None, and Image cells as Image instead of the
                        // image's ToString text.
                        if (cellValue == null)
                            cellValue = "None";

                        if (cellValue is Image)
                        {
                            cellValue = "Image";
                        }
                        nodeItems.CellValues += "[" + column.Caption + ": " + cellValue.ToString() + "]";
                    }
                }

                // Registered inside the loop, so it runs once per node and never when the tree has
                // no visible nodes.
                AddXmlIncludeAttribute("TreeNodeAttributes", typeof(TreeNodeAttributes));
                this.AttributesItems.Add(nodeItems);
            }

            this.SerializeCollection(typeof(DevExpressTreeCollection));

        }     

    }
    [XmlInclude(typeof(TreeListAttributes))]
    public class TreeListAttributes : ItemAttributes
    {
        public TreeListAttributes() 
        { 
        }

        /// <summary>
        /// Stores the visible counts of nodes, columns and bands together with the control's name,
        /// text, company name and focus state.
        /// </summary>
        public TreeListAttributes(TreeList tree)
        {
            VisibleNodesCount = tree.VisibleNodesCount;
            VisibleColumnsCount = tree.VisibleColumns.Count;
            VisibleBandsCount = tree.Bands.VisibleCount;
            CompanyName = tree.CompanyName;
            Focused = tree.Focused;
            Name = tree.Name;
            Text = tree.Text;
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public int VisibleNodesCount { get; set; }

        [XmlAttribute]
        public int VisibleColumnsCount { get; set; }
        
        [XmlAttribute]
        public int VisibleBandsCount { get; set; }
        
        [XmlAttribute]
        public string CompanyName { get; set; }

        [XmlAttribute]
        public bool Focused { get; set; }
    }
    [XmlInclude(typeof(TreeNodeAttributes))]
    public class TreeNodeAttributes : ItemAttributes
    {
        public TreeNodeAttributes() { }

        public TreeNodeAttributes(TreeListNode node)
        {
            Checked = node.Checked;
            IsSelected = node.IsSelected;
            Level = node.Level;
            Id = node.Id;
            Focused = node.Focused;
            HasChildren = node.HasChildren;
            Expanded = node.Expanded;
        }


        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public int Level { get; set; }

        [XmlAttribute]
        public bool IsSelected { get; set; }

        [XmlAttribute]
        public bool Expanded { get; set; }

        [XmlAttribute]
        public bool Checked { get; set; }

        [XmlAttribute]
        public bool Focused { get; set; }

        [XmlAttribute]
        public bool HasChildren { get; set; }

        [XmlAttribute]
        public string CellValues { get; set; }
    }

   
}
