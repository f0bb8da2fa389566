// Stand-in for the CAD host's API: the toolbars that add-ins made, found by one-based index or internal name.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class CommandBarsObject : CommandBars
    {
        private readonly List<CommandBarObject> m_bars = new List<CommandBarObject>();

        public CommandBar this[object Index] =>
            Index is int i ? m_bars[i - 1] : m_bars.Find(b => b.InternalName == (string)Index) ?? throw new ArgumentException("No command bar named " + Index);

        public CommandBar Add(string DisplayName, string InternalName, CommandBarTypeEnum CommandBarType = CommandBarTypeEnum.kRegularCommandBar, object ClientId = null)
        {
            if (m_bars.Exists(b => b.InternalName == InternalName))
            {
                throw new ArgumentException("A command bar named " + InternalName + " exists");
            }
            var bar = new CommandBarObject(DisplayName, InternalName);
            m_bars.Add(bar);
            return bar;
        }

        public IEnumerator GetEnumerator() => m_bars.GetEnumerator();
    }
}
