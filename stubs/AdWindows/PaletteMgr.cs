// Stand-in for the ribbon control library: the InfoCenter palette manager (settings, help clicks, balloons); balloons are written to standard output.
using System;

namespace Autodesk.Internal.InfoCenter
{
    public class PaletteMgr : IDisposable
    {
        public InfoCenterConfiguration Configuration { get; } = new InfoCenterConfiguration();

        public bool Initialized { get; private set; }

        public event EventHandler<HelpEventArgs> HelpClicked;

        public void Initialize()
        {
            Initialized = true;
        }

        public void ShowBalloon(string key, string category, string title, object content)
        {
            Console.WriteLine("balloon " + key + ": " + title);
        }

        /// <summary>Help was asked for on a topic.</summary>
        public void OnHelpClicked(string topic)
        {
            HelpClicked?.Invoke(this, new HelpEventArgs(topic));
        }

        public void Dispose()
        {
            Initialized = false;
        }
    }
}
