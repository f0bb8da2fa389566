// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the ranges that a search found.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using System.Collections.Generic;
    using System.Linq;
    using ActiproSoftware.Text;

    public class SearchResultSet
    {
        internal SearchResultSet(IEnumerable<TextRange> results)
        {
            Results = results.ToList();
        }

        public IList<TextRange> Results { get; }
    }
}
