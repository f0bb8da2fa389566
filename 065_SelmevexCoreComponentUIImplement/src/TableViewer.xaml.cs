using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.Xml;
using DevExpress.Xpf.Editors.Settings;
// ReSharper disable RedundantNameQualifier

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for TableViewer.xaml
    /// </summary>
    public partial class TableViewer
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(System.Data.DataTable), typeof(TableViewer), new UIPropertyMetadata(OnDataSourceChanged));

        /// <summary>
        /// Indexes of the Bitmap columns in the current table, rebuilt on each DataSource change.
        /// They are used as grid column indexes, so they rely on the grid's columns following the
        /// table's column order.
        /// </summary>
        private readonly List<int> imageColumns = new List<int>();

        public TableViewer()
        {
            InitializeComponent();
            Loaded += ControlLoaded;
        }

        public System.Data.DataTable DataSource
        {
            get { return (System.Data.DataTable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        private static BitmapImage ConvertToBitmapSource(System.Drawing.Bitmap img)
        {
            BitmapImage bmpImage = new BitmapImage();
            // The PNG bytes are written and then rewound to position 0 so the image decodes from
            // the start. The stream becomes the image's StreamSource and isn't disposed here.
            MemoryStream ms = new MemoryStream();
            img.Save(ms, ImageFormat.Png);
            bmpImage.BeginInit();
            ms.Seek(0, SeekOrigin.Begin);
            bmpImage.StreamSource = ms;
            bmpImage.EndInit();
            return bmpImage;
        }

        private void ControlLoaded(object sender, RoutedEventArgs e)
        {
            RefreshDataSource(DataSource);
        }

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TableViewer control = (TableViewer)d;
            System.Data.DataTable dataSource = (System.Data.DataTable)e.NewValue;
            // May return a converted copy, in which case the grid binds to the copy and not to the
            // caller's table.
            dataSource = OnDataSourceChanged(control, dataSource);
            control.gridControlPreview.ItemsSource = dataSource;

            if (dataSource == null)
            {
                // With no table, columns generated for the previous table are removed.
                control.gridControlPreview.Columns.Clear();
            }

            control.RefreshDataSource(dataSource);
        }

        private static System.Data.DataTable OnDataSourceChanged(TableViewer control, System.Data.DataTable dataSource)
        {
            // Cleared before the null check, so a null table leaves no image columns for
            // RefreshDataSource to template.
            control.imageColumns.Clear();
            if (dataSource == null)
            {
                return null;
            }

            // A table with no Bitmap column is returned as it is, without a copy.
            if (dataSource.Columns.Cast<DataColumn>().Any(x => x.DataType == typeof(System.Drawing.Bitmap)))
            {
                System.Data.DataTable newDataSource = new System.Data.DataTable(dataSource.TableName);
                for (int i = 0; i < dataSource.Columns.Count; i++)
                {
                    DataColumn currentColumn = dataSource.Columns[i];
                    if (currentColumn.DataType == typeof(System.Drawing.Bitmap))
                    {
                        newDataSource.Columns.Add(currentColumn.ColumnName, typeof(System.Windows.Media.ImageSource));
                        // i is the column's position in both tables, because columns are added in
                        // the same order.
                        control.imageColumns.Add(i);
                    }
                    else
                    {
                        newDataSource.Columns.Add(currentColumn.ColumnName, currentColumn.DataType);
                    }
                }

                foreach (DataRow row in dataSource.Rows)
                {
                    // Works on a copy of the row's values, so the source row is unchanged. Bitmap
                    // values are converted and all other values, DBNull included, pass through;
                    // for example, (1, bitmap, "a") becomes (1, BitmapImage, "a").
                    object[] arrayRow = row.ItemArray.ToArray();
                    for (int i = 0; i < arrayRow.Length; i++)
                    {
                        if (arrayRow[i] is System.Drawing.Bitmap bitmap)
                        {
                            arrayRow[i] = ConvertToBitmapSource(bitmap);
                        }
                    }

                    newDataSource.Rows.Add(arrayRow);
                }

                dataSource = newDataSource;
            }

            return dataSource;
        }

        private void RefreshDataSource(System.Data.DataTable dataSource)
        {
            // Best fit runs only for fewer than 1000 rows: 999 rows are fitted, while 1000 or more
            // keep their current widths. A null table skips it.
            if (dataSource != null && dataSource.Rows.Count < 1000)
            {
                this.tableViewPreview.BestFitColumns();
            }

            foreach (int imageColumn in imageColumns)
            {
                DataTemplate imageTemplate = null;
                // Binds the Image source to the cell data's Value. The template is parsed from
                // this string once per image column, so each column gets its own template
                // instance.
                const string xaml =
                    @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""><Image Name=""PART_Editor"" Source=""{ Binding Path=Value }"" Width=""Auto"" Height=""Auto""/></DataTemplate>";

                using (Stream stream = new MemoryStream())
                {
                    using (StreamWriter sw = new StreamWriter(stream))
                    {
                        sw.Write(xaml);
                        sw.Flush();
                        // Rewinding after Flush lets XmlReader read the text from the start.
                        // Loading finishes inside the using blocks, before the writer disposes the
                        // stream.
                        stream.Seek(0, SeekOrigin.Begin);
                        imageTemplate = (DataTemplate)XamlReader.Load(XmlReader.Create(stream));
                    }
                }

                if (imageTemplate != null)
                {
                    this.gridControlPreview.Columns[imageColumn].CellTemplate = imageTemplate;
                }
            }
        }

        private void GridControlPreviewOnAutoGeneratedColumns(object sender, RoutedEventArgs e)
        {
            // Runs after the grid generates its columns, so every column, image columns included,
            // gets a wrapping text editor setting; the image cell templates are set separately in
            // RefreshDataSource.
            foreach (DevExpress.Xpf.Grid.GridColumn column in this.gridControlPreview.Columns)
            {
                column.EditSettings = new TextEditSettings() { TextWrapping = TextWrapping.Wrap };
            }
        }
    }
}
