// Stand-in for the CAD host's API: a parameter's list of values (a multi-value parameter's choices), as expressions.
namespace Inventor
{
    public interface ExpressionList
    {
        int Count { get; }
        object GetExpressionList();
        void SetExpressionList(ref object ExpressionList, bool UseExpressionListValue = false, int DefaultIndex = 0);
    }
}
