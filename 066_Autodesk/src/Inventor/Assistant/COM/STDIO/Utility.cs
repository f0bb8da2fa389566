/*
 * Builds per-process named-pipe names by joining a fixed class ID, the process name, a fixed 2027
 * segment, the process ID and a suffix such as STDIN or STDOUT.
 */
using System.Diagnostics;
using System.IO.Pipes;

namespace Autodesk.Inventor.Assistant.COM.STDIO
{
    public static class Utility
    {
        public const string INVENTOR_CLSID = "{B6B5DC40-96E3-11d2-B774-0060B0F159EF}";
        public const string STDIN = "STDIN";
        public const string STDOUT = "STDOUT";

        /// <summary>
        /// CurrentUserOnly limits connections to the same user account, and Asynchronous allows
        /// asynchronous waits on the pipe.
        /// </summary>
        public const PipeOptions McpPipeOptions = PipeOptions.CurrentUserOnly | PipeOptions.Asynchronous;

        public static string BuildPipeName(string processShortName, int processId, string nameExt)
        {
            // Process "App" with ID 1234 and suffix STDOUT gives INVENTOR_CLSID followed by
            // "_App_2027_1234_STDOUT".
            return $"{INVENTOR_CLSID}_{processShortName}_2027_{processId}_{nameExt}";
        }
        public static string BuildPipeNameFromCurrentProcess(string nameExt)
        {
            Process currentProcess = Process.GetCurrentProcess();
            string processName = currentProcess.ProcessName;
            int processId = currentProcess.Id;

            return BuildPipeName(processName, processId, nameExt);
        }
    }
}
