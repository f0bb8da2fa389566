// Stand-in for the CAD host's API: a light and a dark theme (the light one active) with the colours of the host's panes.
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public class ThemeManagerObject : ThemeManager
    {
        private readonly Dictionary<string, ThemeObject> m_themes = new Dictionary<string, ThemeObject>();

        internal ThemeManagerObject()
        {
            Add("LightTheme", new ColorObject(245, 245, 245), new ColorObject(255, 255, 255), new ColorObject(60, 60, 60));
            Add("DarkTheme", new ColorObject(59, 68, 83), new ColorObject(46, 52, 64), new ColorObject(245, 245, 245));
            ActiveTheme = m_themes["LightTheme"];
        }

        public Theme ActiveTheme { get; private set; }

        /// <summary>The user picks another theme in the application options.</summary>
        internal void Activate(string name) => ActiveTheme = m_themes[name];

        public Color GetComponentThemeColor(string ComponentName) =>
            ((ThemeObject)ActiveTheme).Colors.TryGetValue(ComponentName, out Color color)
                ? color
                : throw new ArgumentException("No theme colour named " + ComponentName);

        private void Add(string name, Color frame, Color browser, Color browserText)
        {
            m_themes[name] = new ThemeObject(name, new Dictionary<string, Color>
            {
                ["ApplicationFrame_BackgroundColor"] = frame,
                ["BrowserPane_BackgroundColor"] = browser,
                ["BrowserPane_TextColor"] = browserText,
            });
        }
    }
}
