/*
 * A utility action that describes a pause through a duration and a DelaySource.
 */
using System;

namespace Autodesk.Inventor.UiaModel
{
    public class ActionDelay : ActionUtility
    {
        public TimeSpan DelayTime { get; set; }

        public DelaySource DelaySource { get; set; }
    }
}
