// Stand-in for the CAD host's API: one member row of an iPart table.
namespace Inventor
{
    public interface iPartTableRow
    {
        string MemberName { get; }
    }
}
