// Stand-in for the DevExpress WPF data grid: a column of a field, with its cell template or template selector and its
// editor settings; the DataGrid column that shows it builds each cell over a GridCellData.
namespace DevExpress.Xpf.Grid
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using DevExpress.Xpf.Editors.Settings;

    public class GridColumn : DependencyObject
    {
        public GridColumn()
        {
            CellColumn = new CellDataColumn(this);
        }

        public string FieldName { get; set; }

        public object Header
        {
            get { return CellColumn.Header; }
            set { CellColumn.Header = value; }
        }

        public DataTemplate CellTemplate { get; set; }
        public DataTemplateSelector CellTemplateSelector { get; set; }
        public BaseEditSettings EditSettings { get; set; }

        internal GridControl Owner { get; set; }
        internal DataGridColumn CellColumn { get; }

        private sealed class CellDataColumn : DataGridColumn
        {
            private readonly GridColumn m_column;

            public CellDataColumn(GridColumn column)
            {
                m_column = column;
            }

            protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
            {
                if (m_column.CellTemplate == null && m_column.CellTemplateSelector == null)
                {
                    // Without a template the cell is a text block bound to the field, wrapped only
                    // by TextEditSettings; other edit settings are ignored, while DevExpress
                    // builds each cell's editor from EditSettings.
                    var text = new TextBlock { TextWrapping = (m_column.EditSettings as TextEditSettings)?.TextWrapping ?? TextWrapping.NoWrap };
                    text.SetBinding(TextBlock.TextProperty, new Binding(m_column.FieldName));
                    return text;
                }
                return new ContentPresenter
                {
                    Content = new GridCellData(m_column.Owner?.View, m_column, dataItem),
                    ContentTemplate = m_column.CellTemplate,
                    ContentTemplateSelector = m_column.CellTemplateSelector
                };
            }

            protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
            {
                // Editing shows the same display element, with no in-place editor as DevExpress
                // gives.
                return GenerateElement(cell, dataItem);
            }
        }
    }
}
