// Stand-in for the DevExpress WPF data grid: whether the grid adds a column for each field of its items.
namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew
    }
}
