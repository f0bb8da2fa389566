// Stand-in for the CAD host's API: one member row of an iAssembly table.
namespace Inventor
{
    public interface iAssemblyTableRow
    {
        string MemberName { get; }
        bool IsExcluded(object Object);
        int Index { get; }
        iAssemblyTableRow Copy(string MemberName = "");
        void Delete();
        [System.Runtime.CompilerServices.IndexerName("Item")] iAssemblyTableCell this[object Index] { get; }
    }
}
