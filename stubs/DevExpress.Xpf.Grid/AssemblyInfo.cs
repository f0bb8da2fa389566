// Stand-in for the DevExpress WPF data grid: the grid's XML namespace, as the views write it.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
