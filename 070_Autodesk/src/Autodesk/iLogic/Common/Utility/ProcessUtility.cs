using System.Diagnostics;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Opens a folder, file or address with the program that the system associates with it.
    /// </summary>
    public static class ProcessUtility
    {
        public static void StartProcess(string fileName)
        {
            using (Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true }))
            {
            }
        }
    }
}
