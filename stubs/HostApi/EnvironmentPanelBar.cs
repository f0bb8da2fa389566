// Stand-in for the CAD host's API: an environment's panel bar and the command bars listed in it.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class EnvironmentPanelBar : PanelBarObject, CommandBarList
    {
        private readonly List<CommandBar> m_bars = new List<CommandBar>();

        public CommandBarList CommandBarList => this;
        public int Count => m_bars.Count;
        public void Add(CommandBar CommandBar) => m_bars.Add(CommandBar);
        public IEnumerator GetEnumerator() => m_bars.GetEnumerator();
    }
}
