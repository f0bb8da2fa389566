// Stand-in for the CAD host's API: the views by one-based index.
namespace Inventor
{
    using System.Linq;

    public partial class ViewsObject
    {
        public int Count => this.Cast<View>().Count();
        public View this[int Index] => this.Cast<View>().ElementAt(Index - 1);
    }
}
