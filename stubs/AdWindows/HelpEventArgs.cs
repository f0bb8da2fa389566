// Stand-in for the ribbon control library: help was asked for in InfoCenter, on a topic.
using System;

namespace Autodesk.Internal.InfoCenter
{
    public class HelpEventArgs : EventArgs
    {
        public HelpEventArgs(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; }
    }
}
