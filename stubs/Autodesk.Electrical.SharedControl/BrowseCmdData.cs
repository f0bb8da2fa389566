// Stand-in for the electrical catalog's shared controls: the grid cell's browse button that asked for a file.
namespace Autodesk.Electrical.SharedControl
{
    public class BrowseCmdData
    {
        public string ColumnName { get; set; }
    }
}
