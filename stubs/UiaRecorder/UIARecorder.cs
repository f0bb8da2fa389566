// Stand-in for the host's UI recorder: the recording tool is not here, so starting it from the host fails.
using System;

namespace Autodesk.Inventor.UiaRecorder
{
    public static class UIARecorder
    {
        public static void StartFromInventor()
        {
            throw new NotSupportedException("The UI recorder is not part of this build.");
        }
    }
}
