// Stand-in for the CAD host's API: the objects highlighted together in a document (nothing is drawn).
namespace Inventor
{
    using System.Collections.Generic;

    public class HighlightSetObject : HighlightSet
    {
        public List<object> Items { get; } = new List<object>();

        public void AddItem(object Item) => Items.Add(Item);

        public void Clear() => Items.Clear();
    }
}
