// Stand-in for the CAD host's API: one member row of an iPart table.
namespace Inventor
{
    public interface iPartTableRow
    {
        string MemberName { get; }
        int Index { get; }
        iPartTableRow Copy(string MemberName = "");
        void Delete();
        [System.Runtime.CompilerServices.IndexerName("Item")] iPartTableCell this[object Index] { get; }
    }
}
