// Stand-in for the CAD host's API: a theme with its name and the colours of the host's panes.
namespace Inventor
{
    using System.Collections.Generic;

    public class ThemeObject : Theme
    {
        internal ThemeObject(string name, IDictionary<string, Color> colors)
        {
            Name = name;
            Colors = colors;
        }

        public string Name { get; }
        internal IDictionary<string, Color> Colors { get; }
    }
}
