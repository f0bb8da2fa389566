// Stand-in for the CAD host's API: one row of a model state table (no cells: the table has no columns).
namespace Inventor
{
    public class ModelStateTableRowObject : ModelStateTableRow
    {
        internal ModelStateTableRowObject(string memberName, int index)
        {
            MemberName = memberName;
            Index = index;
        }

        public string MemberName { get; }
        public int Index { get; }

        public ModelStateTableCell this[object Index] => throw new System.ArgumentException("The model state table has no column " + Index + ".");
    }
}
