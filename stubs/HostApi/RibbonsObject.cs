// Stand-in for the CAD host's API: the ribbons in memory; none until the host program adds them.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class RibbonsObject : Ribbons
    {
        public List<Ribbon> Items { get; } = new List<Ribbon>();

        public int Count => Items.Count;

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
