/*
 * Builds named-pipe names that join a fixed class id, a process name, a process id and a direction
 * tag (STDIN or STDOUT), either from given values or from the calling process.
 */
namespace Autodesk.Inventor.Assistant.COM.STDIO {
    using System.IO.Pipes;
    using System.Diagnostics;

    public static class Utility {
        public const string INVENTOR_CLSID = "{B6B5DC40-96E3-11d2-B774-0060B0F159EF}";

        public const string STDIN = "STDIN";

        public const string STDOUT = "STDOUT";

        // net48 has no PipeOptions.CurrentUserOnly; the pipes are opened asynchronous only.
        public const PipeOptions McpPipeOptions = PipeOptions.Asynchronous;

        /// <summary>
        /// Example: ("Inventor", 1234, "STDIN") yields the INVENTOR_CLSID value followed by
        /// _Inventor_, the fixed literal segment, then _1234_STDIN.
        /// </summary>
        public static string BuildPipeName(string processShortName, int processId, string nameExt) {
            return $"{INVENTOR_CLSID}_{processShortName}_{"2027"}_{processId}_{nameExt}";
        }

        public static string BuildPipeNameFromCurrentProcess(string nameExt) {
            var process = Process.GetCurrentProcess();
            var processName = process.ProcessName;
            var processId = process.Id;

            return BuildPipeName(processName, processId, nameExt);
        }
    }
}
