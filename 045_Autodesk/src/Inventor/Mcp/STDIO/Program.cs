using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Inventor.Assistant.COM.STDIO;

namespace Autodesk.Inventor.Mcp.STDIO
{
    internal class Program
    {
        // Matched case-insensitively on the command line.
        private const string INVENTOR_ARGUMENT = "/Inventor";

        private const string INVRO_ARGUMENT = "/InvRO";

        private static int Main(string[] args)
        {
            // Exactly one switch is expected. Both a missing argument and extra arguments are
            // InvalidArguments, with a detail giving the count.
            if (args.Length != 1)
                return _Fail(EConnectionOutcome.InvalidArguments, args.Length == 0 ? "no argument was supplied" : $"{args.Length} arguments were supplied");

            // Anything other than the two recognized switches is a caller error, not a hint to guess at intent.
            if (!string.Equals(args[0], INVENTOR_ARGUMENT, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(args[0], INVRO_ARGUMENT, StringComparison.OrdinalIgnoreCase))
                return _Fail(EConnectionOutcome.InvalidArguments, $"unrecognized argument '{args[0]}'");

            // Keep this ahead of process lookup: a Pro instance may be running in parallel, and connecting to it while
            // reporting success would defeat the point of the switch.
            if (string.Equals(args[0], INVRO_ARGUMENT, StringComparison.OrdinalIgnoreCase))
                return _Fail(EConnectionOutcome.UnsupportedFlavor, null);

            // The process image name is the switch without its slash and keeps the case the caller
            // typed; process-name lookup on Windows does not depend on case.
            string processName = args[0].Substring(1); // strip the leading '/' -> "Inventor" or "InvRO"

            List<int> pids = _GetSupportedInventorProcessIds(processName, out EConnectionOutcome noInstance);
            if (pids.Count == 0)
            {
                // Only a missing process gets a detail; a version rejection speaks for itself.
                string? detail = (noInstance == EConnectionOutcome.NoRunningInstance) ? $"no '{processName}' process is running" : null;
                return _Fail(noInstance, detail);
            }

            EConnectionOutcome final = EConnectionOutcome.NoRunningInstance;
            int connectedPid = -1;
            // Tries each supported instance in order. Only "not ready" and "busy" move on to the
            // next one; any other result, including success after the relay ends, stops the loop.
            for (int i = 0; i < pids.Count; i++)
            {
                int candidatePid = pids[i];
                EConnectionOutcome attempt = MessageBridge.Instance.Workout(processName, candidatePid);
                final = attempt;
                connectedPid = candidatePid;

                // The last candidate's result is reported even when it is busy, so the exit code
                // reflects the final attempt.
                bool lastCandidate = (i == pids.Count - 1);
                bool candidateBusy = attempt == EConnectionOutcome.AddInNotInitialized
                                  || attempt == EConnectionOutcome.AlreadyConnected;
                if (lastCandidate || candidateBusy == false)
                    break;

                // A stale/busy listener can have another instance that is actually ready; drop the dead client
                // attempt handles before trying the next running instance.
                MessageBridge.Instance.Dispose();
            }

            // Reached on success only after the relay ends, so exit code 0 means a session ended
            // normally, not just that a connect succeeded. The detail names the last pid tried.
            return (final == EConnectionOutcome.Success) ? 0 : _Fail(final, $"{processName} pid {connectedPid}");
        }

        /// <summary>
        /// The exit code is always the outcome's enum value; stderr text and logging are extra.
        /// </summary>
        private static int _Fail(EConnectionOutcome outcome, string? detail)
        {
            string message = ConnectionOutcome.GetMessage(outcome, detail);

            try
            {
                // The host can capture this from stderr.
                Console.Error.WriteLine(message);
            }
            catch (Exception)
            {
                // Keep the exit code authoritative even if stderr is unavailable.
            }

            LoggerService.RecordConnectionAttempt(outcome, message);

            return (int)outcome;
        }

        // Returns the candidate instances plus why the pid list is empty when it is.
        private static List<int> _GetSupportedInventorProcessIds(string name, out EConnectionOutcome failureOutcome)
        {
            // Starts as "no instance", and becomes the version error only when processes exist but
            // none qualify.
            failureOutcome = EConnectionOutcome.NoRunningInstance;

            Process[] processes = Process.GetProcessesByName(name);
            var candidates = new List<int>();

            if (processes.Length == 0)
                return candidates;

            try
            {
                foreach (Process process in processes)
                {
                    try
                    {
                        // Reading another process's main module can fail, for example across
                        // bitness or privilege. Such an instance is skipped, not treated as an
                        // error, so an unreadable instance can produce UnsupportedInventorVersion.
                        FileVersionInfo versionInfo = process.MainModule!.FileVersionInfo;
                        if (ConnectionOutcome.IsSupportedInventorVersion(versionInfo.FileMajorPart, versionInfo.FileMinorPart))
                            candidates.Add(process.Id);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.Trace("Program", $"Could not read Inventor version for pid {process.Id}: {ex.Message}");
                    }
                }
            }
            finally
            {
                // Every Process from the lookup is disposed; only the plain pids leave this
                // method.
                foreach (Process process in processes)
                    process.Dispose();
            }

            if (candidates.Count == 0)
                failureOutcome = EConnectionOutcome.UnsupportedInventorVersion;

            return candidates;
        }
    }
}
