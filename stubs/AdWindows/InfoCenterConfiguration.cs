// Stand-in for the ribbon control library: InfoCenter's settings; here saved nowhere.
using System;

namespace Autodesk.Internal.InfoCenter
{
    public class InfoCenterConfiguration
    {
        public DateTime LastUpdateTime { get; set; }

        public PollingFrequency PollingFrequency { get; set; }

        /// <summary>Saves the settings under the product's registry key; the stand-in keeps them in memory only.</summary>
        public void SaveToRegistry()
        {
        }
    }
}
