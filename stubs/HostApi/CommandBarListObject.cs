// Stand-in for the CAD host's API: the toolbars that an environment shows.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class CommandBarListObject : CommandBarList
    {
        private readonly List<CommandBar> m_bars = new List<CommandBar>();

        public int Count => m_bars.Count;

        public void Add(CommandBar CommandBar) => m_bars.Add(CommandBar);

        public IEnumerator GetEnumerator() => m_bars.GetEnumerator();
    }
}
