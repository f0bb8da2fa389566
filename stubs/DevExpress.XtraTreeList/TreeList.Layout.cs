// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a tree list's layout (its columns' place, width and sorting, by field
// name) saved to and restored from XML.
namespace DevExpress.XtraTreeList
{
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using DevExpress.XtraTreeList.Columns;

    public partial class TreeList
    {
        public void SaveLayoutToStream(Stream stream) => LayoutXml().Save(stream);

        public void SaveLayoutToXml(string xmlFile) => LayoutXml().Save(xmlFile);

        public void RestoreLayoutFromStream(Stream stream) => RestoreLayout(XElement.Load(stream));

        public void RestoreLayoutFromXml(string xmlFile) => RestoreLayout(XElement.Load(xmlFile));

        /// <summary>
        /// Only each column's field name, visible index, width and sort order and index are written
        /// here, whereas a DevExpress tree list layout also stores other tree list and column
        /// settings.
        /// </summary>
        private XElement LayoutXml() => new XElement("TreeListLayout", Columns.Select(c => new XElement("Column",
            new XAttribute("FieldName", c.FieldName), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width),
            new XAttribute("SortOrder", c.SortOrder), new XAttribute("SortIndex", c.SortIndex))));

        /// <summary>The columns of the layout that the tree list has take their place, width and sorting; the others stay.</summary>
        private void RestoreLayout(XElement layout)
        {
            var columns = layout.Elements("Column").Select(e => (Element: e, Column: Columns[(string)e.Attribute("FieldName")])).Where(c => c.Column != null).ToList();
            BeginSort();
            try
            {
                foreach (var (element, column) in columns)
                {
                    column.Width = (int)element.Attribute("Width");
                    column.VisibleIndex = -1;
                }
                foreach (var (element, column) in columns.Where(c => (int)c.Element.Attribute("VisibleIndex") >= 0).OrderBy(c => (int)c.Element.Attribute("VisibleIndex")))
                {
                    column.VisibleIndex = (int)element.Attribute("VisibleIndex");
                }
                foreach (var (element, column) in columns.OrderBy(c => (int)c.Element.Attribute("SortIndex")))
                {
                    column.SortOrder = (SortOrder)System.Enum.Parse(typeof(SortOrder), (string)element.Attribute("SortOrder"));
                }
            }
            finally
            {
                EndSort();
            }
        }
    }
}
