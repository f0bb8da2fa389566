using System.Diagnostics;

namespace Autodesk.Inventor.Assistant.COM.STDIO
{
    public static class Utility
    {
        /// <summary>
        /// Shared first segment of every pipe name built here; the launcher must use the same
        /// value.
        /// </summary>
        public const string INVENTOR_CLSID = "{B6B5DC40-96E3-11d2-B774-0060B0F159EF}";
        public const string STDOUT = "STDOUT";
        public const string STDIN = "STDIN";

        /// <summary>
        /// Build a named pipe name the same way the launcher does.
        /// </summary>
        public static string BuildPipeName(string processShortName, int processId, string nameExt)
        {
            // Name layout: clsid_process_year_pid_ext, e.g. "..._Inventor_2027_1234_STDIN". Every
            // part must match what the launcher builds or the pipes will not connect.
            return $"{INVENTOR_CLSID}_{processShortName}_{Autodesk.InventorBuilder.VersionInfo.ProductVersionYear}_{processId}_{nameExt}";
        }

        /// <summary>
        /// Build a named pipe name for the current running Inventor process.
        /// </summary>
        public static string BuildPipeNameFromCurrentProcess(string nameExt)
        {
            Process currentProcess = Process.GetCurrentProcess();
            // ProcessName excludes the file extension.
            string processName = currentProcess.ProcessName; // e.g., "Inventor" without the .exe
            int processId = currentProcess.Id;
            return BuildPipeName(processName, processId, nameExt);
        }
    }
}
