/*
 * Runs a Python script as a child process of the current process and returns its exit code,
 * captured output and timing as a Result. The tool method validates the input and checks the
 * script text. It then takes the interpreter from the Application Options setting, or falls back
 * to a bare python.exe, and writes inline code to a temp file. The script path, the PythonBindings
 * folder and an instance moniker are passed ahead of any caller arguments. In synchronous mode
 * both streams are captured under a size cap, the process tree is killed on timeout, and the temp
 * file is deleted. In async mode the PID comes back at once and cleanup is left to the Exited
 * handler.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using ModelContextProtocol.Server;
using Microsoft.Extensions.Logging;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Autodesk.Inventor.Mcp.Security;

namespace Autodesk.Inventor.Mcp.Tools
{
    /// <summary>
    /// MCP tool for running Python scripts against the running Inventor instance via the bundled
    /// adsk.inventor bindings. The script connects to Inventor through `inv.connect(moniker)` where
    /// moniker is `{B6B5DC40-96E3-11d2-B774-0060B0F159EF}-{pid}`, derived from this process's PID.
    /// </summary>
    [McpServerToolType]
    sealed class PythonTools
    {
        /// <summary>
        /// Cap on each captured stream, compared against StringBuilder.Length, which counts
        /// characters rather than bytes; it is checked before appending, so the last kept line can
        /// push a stream past the limit.
        /// </summary>
        private const int MaxOutputBytes = 256 * 1024;
        private const int DefaultTimeoutSeconds = 30;
        /// <summary>
        /// Upper bound for the clamp below; a timeoutSeconds under 1 is raised to 1 and one over
        /// 300 becomes 300.
        /// </summary>
        private const int MaxTimeoutSeconds = 300;
        // Where the user sets the interpreter override in Inventor's options. Referenced by
        // the "how to fix" text below.
        private const string PythonExecutableOption =
            "Application Options | File tab | Python Executable";

        /// <summary>
        /// Holds this process's PID as text for ResolveInventorMoniker; being static, it is filled
        /// on first use and shared by all later calls.
        /// </summary>
        private static string m_InventorProcessId = null;

        [McpServerTool(Name = "execute_python_script",
                       Destructive = true,
                       Idempotent = false,
                       OpenWorld = true)]
        [Description(@"Execute a Python script against the running Inventor instance. The script runs as a subprocess of Inventor using the bundled adsk.inventor Python bindings (`import adsk.inventor as inv; app = inv.connect(moniker)` to attach to Inventor).

USE WHEN
• The user asks to run, test, or prototype Python code against Inventor.
• You want to query Inventor state via Python rather than the C# MCP tools (e.g. exploratory automation).
• You want to verify a snippet works before incorporating it into a larger automation.

INPUT MODES (provide exactly one):
• `script`: inline Python code. Written to a temp .py file, executed, then deleted.
• `scriptPath`: full path to an existing .py file.
NOTE: 1. The script (either script or scriptPath) MUST accept two input arguments from the command line
        1.1 The first argument is the path to the PythonBindings, and the script should append it to sys.path before importing adsk.inventor, e.g.:
            ```Python
            import sys
            sys.path.insert(0, sys.argv[1])
            ```
        1.2 The second argument is the Inventor instance Moniker. The script should pass it to inv.connect() so it works as inv.connect(moniker).
      2. So, the very begining of the script should look like:
            ```Python
            import sys
            sys.path.insert(0, sys.argv[1])
            import adsk.inventor as inv
            app = inv.connect(sys.argv[2])
            ```  

ENVIRONMENT
• The Python interpreter is resolved in this order:
  1. The `Python Executable` setting in Application Options | File tab. When it is set (a non-empty string) it is taken as the full path of python.exe. If that file does not exist the tool fails immediately without launching anything — it does NOT fall back to %PATH%.
  2. When that setting is empty, the tool launches ""python.exe"" and assumes the folder containing it has been added to %PATH%.
  Python 3.13 or newer is required, because the bundled adsk.inventor bindings are built against the ABI3 stable ABI.
• Working directory defaults to the script's directory (for scriptPath) or %TEMP% (for inline).
• `argv` is appended to sys.argv before sys.argv[0] (the script path).

OUTPUT
• Returns ExitCode, StdOut, StdErr, DurationMs, TimedOut, ScriptPath. Output is capped at 256 KB per stream.

CAVEATS
• Inventor must be running. The script's `connect(moniker)` will raise inv.ComError 0x800401E3 (MK_E_UNAVAILABLE) otherwise.
• Side effects are real — the script can modify documents. Treat as you would `eval()` of arbitrary code.
• Default timeout is 30s, max 300s. Modeless tk dialogs / mainloops will time out unless they exit on their own.
• If the interpreter cannot be found or launched, the returned Message explains the three ways to fix it (Application Options, %PATH%, or setting FileOptions.PythonExecutablePath from a global iLogic rule). Relay it to the user rather than retrying blindly — retrying will fail the same way until the interpreter is configured.

ASYNC (runAsync=true)
• Returns immediately after launching the script; stdout/stderr are not captured and timeoutSeconds is ignored.")]
        public static Result<PythonExecResult> ExecutePythonScript(
            [Description("Inline Python source. Either this or scriptPath is required.")]
            string? script = null,

            [Description("Full path to a .py file. Either this or `script` is required.")]
            string? scriptPath = null,

            [Description("Optional positional args appended to sys.argv after sys.argv[0]. Defaults to empty.")]
            List<string>? argv = null,

            [Description("Optional working directory. Defaults to the script's folder.")]
            string? workingDirectory = null,

            [Description("Optional execution timeout in seconds (1-300). Defaults to 30. Ignored when runAsync=true.")]
            int timeoutSeconds = DefaultTimeoutSeconds,

            [Description("When true, launch the script and return immediately without waiting for completion.")]
            bool runAsync = false)
        {
            var log = LoggerService.Get("PythonTools");

            try
            {
                // Exactly one input mode must be given; a whitespace-only string counts as absent
                // in both checks.
                if (string.IsNullOrWhiteSpace(script) && string.IsNullOrWhiteSpace(scriptPath))
                {
                    return Fail("Provide either `script` (inline code) or `scriptPath`.");
                }
                if (!string.IsNullOrWhiteSpace(script) && !string.IsNullOrWhiteSpace(scriptPath))
                {
                    return Fail("Provide only one of `script` or `scriptPath`, not both.");
                }

                string scriptText;
                if (!string.IsNullOrWhiteSpace(script))
                {
                    scriptText = script!;
                }
                else
                {
                    // The file is read here so its text goes through the same check as inline
                    // code.
                    if (!File.Exists(scriptPath!))
                        return Fail($"scriptPath not found: {scriptPath}");
                    scriptText = File.ReadAllText(scriptPath!);
                }

                // Both inline and file scripts pass this check before any interpreter lookup or
                // temp file write; a failing check returns its message and nothing is launched.
                PythonScriptCheckResult checkResult = PythonScriptChecker.Check(scriptText);
                if(!checkResult.IsSafe)
                {
                    return Fail(checkResult.Message);
                }

                // Interpreter resolution: this application's own Application Options value wins
                // when it is set; otherwise let python.exe come from %PATH%. An invalid configured
                // path is an error rather than a silent fallback to %PATH%, so a typo is visible.
                string configuredPythonExe = ReadConfiguredPythonExe(log);
                string exe;
                if (configuredPythonExe != null)
                {
                    if (!File.Exists(configuredPythonExe))
                        return Fail(PythonNotFoundMessage(configuredPythonExe));
                    exe = configuredPythonExe;
                }
                else
                {
                    // A bare name is resolved by the OS only at launch, so a missing interpreter
                    // surfaces as an exception from Start below, not here.
                    exe = "python.exe";
                }
                // Holds seconds in the range 1..300, e.g. 0 becomes 1 and 900 becomes 300; the
                // wait below multiplies it by 1000 and the messages print it with an s suffix.
                int timeoutMs = Math.Clamp(timeoutSeconds, 1, MaxTimeoutSeconds);

                string tempPathUsed;
                bool tempOwned = false;
                if (!string.IsNullOrWhiteSpace(script))
                {
                    // A fresh GUID name keeps concurrent inline runs from sharing one file; UTF-8
                    // without a BOM makes the file start directly with the script text.
                    tempPathUsed = Path.Combine(Path.GetTempPath(), $"invmcp-{Guid.NewGuid():N}.py");
                    File.WriteAllText(tempPathUsed, script!, new UTF8Encoding(false));
                    // Later cleanup deletes the file only when this flag is set, so a caller's own
                    // scriptPath file is never removed.
                    tempOwned = true;
                }
                else
                {
                    tempPathUsed = scriptPath!;
                    if (!File.Exists(tempPathUsed))
                        return Fail($"scriptPath not found: {tempPathUsed}");
                }

                // With no working directory given, the script's own folder is used, which for
                // inline code is the temp folder.
                string cwd = string.IsNullOrWhiteSpace(workingDirectory)
                    ? Path.GetDirectoryName(tempPathUsed)
                    : workingDirectory!;

                // UseShellExecute must be false for stream redirection and ArgumentList to work;
                // in async mode nothing is redirected, because no readers are ever attached.
                var psi = new ProcessStartInfo
                {
                    FileName = exe,
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = !runAsync,
                    RedirectStandardError = !runAsync,
                    WorkingDirectory = cwd,
                };
                // Argument order fixes what the script sees: sys.argv[0] is this path, [1] the
                // bindings folder, [2] the moniker, and caller arguments start at [3], e.g. argv
                // ["a"] gives sys.argv [path, bindings, moniker, "a"].
                psi.ArgumentList.Add(tempPathUsed);  // append the script path as first argument
                // Append the inventor PythonBindings root dir as second argument
                string pythonBindingsDir = ResolvePythonBindingsDirectory();
                // A missing bindings folder ends the call here, before any process is started.
                if (string.IsNullOrEmpty(pythonBindingsDir))
                    return Fail("PythonBindings folder was not found next to Inventor.exe.");
                psi.ArgumentList.Add(pythonBindingsDir);
                // add the current inventor instance moniker as a third argument
                psi.ArgumentList.Add(ResolveInventorMoniker());
                if (argv != null)
                {
                    // Null entries become empty strings, which ArgumentList still passes as empty
                    // arguments, so later positions do not shift.
                    foreach (var a in argv) psi.ArgumentList.Add(a ?? "");
                }

                log.LogInformation("execute_python_script: {Exe} {Path} (timeout={Timeout}s, inline={Inline}, fromAppOptions={Configured}, runAsync={RunAsync})",
                    exe, tempPathUsed, timeoutMs, tempOwned, configuredPythonExe != null, runAsync);

                if (runAsync)
                {
                    // Not wrapped in using because the process outlives this call; it is disposed
                    // from its Exited handler, which fires only because EnableRaisingEvents is
                    // set.
                    var asyncProc = new Process { StartInfo = psi, EnableRaisingEvents = true };
                    try
                    {
                        if (tempOwned)
                        {
                            // Copied to a local so the handler deletes exactly this run's file
                            // once the process exits.
                            string tempToDelete = tempPathUsed;
                            asyncProc.Exited += (_, __) => { TryDelete(tempToDelete); try { asyncProc.Dispose(); } catch { } };
                        }
                        else
                        {
                            asyncProc.Exited += (_, __) => { try { asyncProc.Dispose(); } catch { } };
                        }
                        asyncProc.Start();
                        // The ExitCode of 0 returned below reports only a successful launch; the
                        // script's own exit status is not collected in this mode.
                        int pid = asyncProc.Id;
                        return new Result<PythonExecResult>
                        {
                            Success = true,
                            Message = $"Script started asynchronously (PID {pid}). Output is not captured.",
                            Data = new PythonExecResult
                            {
                                ExitCode = 0,
                                ScriptPath = tempOwned ? "<inline>" : tempPathUsed,
                                RunAsync = true,
                                ProcessId = pid
                            }
                        };
                    }
                    catch (Exception ex)
                    {
                        // A launch failure means Exited will not fire, so disposal and temp-file
                        // removal have to happen here instead.
                        try { asyncProc.Dispose(); } catch { }
                        if (tempOwned) TryDelete(tempPathUsed);
                        log.LogError(ex, "execute_python_script: failed to launch {Exe} (async)", exe);
                        return Fail($"Failed to launch \"{exe}\": {ex.Message}\n\n{PythonNotFoundMessage(configuredPythonExe)}");
                    }
                }

                var stdout = new StringBuilder();
                var stderr = new StringBuilder();
                // These count the lines dropped after a stream reached the cap; they are reported
                // as a trailer once the process ends.
                int stdoutTrunc = 0, stderrTrunc = 0;

                var sw = Stopwatch.StartNew();
                using var proc = new Process { StartInfo = psi, EnableRaisingEvents = true };
                // These handlers run on other threads while this thread waits; each one touches
                // only its own builder and counter.
                proc.OutputDataReceived += (_, e) =>
                {
                    // A null Data marks the end of the stream and adds nothing.
                    if (e.Data == null) return;
                    if (stdout.Length < MaxOutputBytes) stdout.AppendLine(e.Data);
                    else stdoutTrunc++;
                };
                proc.ErrorDataReceived += (_, e) =>
                {
                    if (e.Data == null) return;
                    if (stderr.Length < MaxOutputBytes) stderr.AppendLine(e.Data);
                    else stderrTrunc++;
                };

                try
                {
                    proc.Start();
                    // Reading starts right after Start so that a script writing a lot cannot stall
                    // on a full pipe while this thread waits.
                    proc.BeginOutputReadLine();
                    proc.BeginErrorReadLine();
                }
                catch (Exception ex)
                {
                    if (tempOwned) TryDelete(tempPathUsed);
                    log.LogError(ex, "execute_python_script: failed to launch {Exe}", exe);
                    return Fail($"Failed to launch \"{exe}\": {ex.Message}\n\n{PythonNotFoundMessage(configuredPythonExe)}");
                }

                // WaitForExit(int) returns false when the time runs out; with the default of 30
                // seconds it waits 30000 ms.
                bool timedOut = !proc.WaitForExit(timeoutMs * 1000);
                if (timedOut)
                {
                    // Any failure to kill is ignored; killing the whole tree also ends processes
                    // the script started, and the short wait gives them time to exit.
                    try { proc.Kill(entireProcessTree: true); } catch { }
                    proc.WaitForExit(2000);
                }
                sw.Stop();

                // Drain async readers — parameterless WaitForExit ensures stderr/stdout events have all fired.
                try { proc.WaitForExit(); } catch { }

                // The trailer tells the caller how many lines were dropped, e.g. "... [truncated
                // 42 more lines]".
                if (stdoutTrunc > 0) stdout.AppendLine($"... [truncated {stdoutTrunc} more lines]");
                if (stderrTrunc > 0) stderr.AppendLine($"... [truncated {stderrTrunc} more lines]");

                // A killed process reports -1 whatever the OS exit code was, which also forces
                // Success to false below.
                int exitCode = timedOut ? -1 : proc.ExitCode;
                // Deletion waits until the interpreter has finished with the file, whether the
                // script exited or was killed.
                if (tempOwned) TryDelete(tempPathUsed);

                var result = new PythonExecResult
                {
                    ExitCode = exitCode,
                    StdOut = stdout.ToString(),
                    StdErr = stderr.ToString(),
                    DurationMs = sw.ElapsedMilliseconds,
                    TimedOut = timedOut,
                    ScriptPath = tempOwned ? "<inline>" : tempPathUsed
                };

                string msg = timedOut
                    ? $"Script timed out after {timeoutMs}s (process killed)."
                    : (exitCode == 0
                        ? $"Script completed in {sw.ElapsedMilliseconds} ms."
                        : $"Script exited with code {exitCode} in {sw.ElapsedMilliseconds} ms.");

                // Success needs both a normal exit and code 0, so a script that writes to stderr
                // but exits 0 still counts as a success.
                return new Result<PythonExecResult>
                {
                    Success = !timedOut && exitCode == 0,
                    Message = msg,
                    Data = result,
                };
            }
            catch (Exception ex)
            {
                // Anything unexpected in the steps above, such as a failed temp file write, ends
                // up here as a failed Result rather than an exception to the caller.
                log.LogError(ex, "execute_python_script failed");
                return Fail($"Exception while running script: {ex.Message}");
            }
        }

        /// <summary>
        /// This is the shared failure shape: Data stays null, so callers must read the reason from
        /// Message alone.
        /// </summary>
        private static Result<PythonExecResult> Fail(string msg) => new()
        {
            Success = false,
            Message = msg,
            Data = null,
        };

        /// <summary>
        /// Cleanup is best effort: a file that cannot be deleted is left in place without error.
        /// </summary>
        private static void TryDelete(string path)
        {
            try { File.Delete(path); } catch { }
        }

        /// <summary>
        /// Reads the Python interpreter path configured in Application Options | File tab.
        /// Returns null when the setting is empty (or the property is unavailable), which means
        /// python.exe should be resolved from the system PATH instead.
        /// </summary>
        private static string? ReadConfiguredPythonExe(ILogger log)
        {
            try
            {
                // Because of the whitespace test and the Trim, a value of only spaces counts as
                // unset, and surrounding spaces are stripped before File.Exists sees the path.
                string path = InventorContext.Invoke(invApp => invApp.FileOptions.PythonExecutablePath);
                return string.IsNullOrWhiteSpace(path) ? null : path.Trim();
            }
            catch (Exception ex)
            {
                // An unreadable setting simply falls back to the system PATH rather than
                // failing the whole tool.
                log?.LogWarning(ex, "execute_python_script: could not read FileOptions.PythonExecutablePath");
                return null;
            }
        }

        private static string PythonNotFoundMessage(string? configuredPythonExe)
        {
            // The wording depends on whether a configured path was passed; callers pass null when
            // python.exe was expected to come from %PATH%.
            var sb = new StringBuilder();
            sb.AppendLine("Python interpreter can't be found.");
            sb.AppendLine();
            if (string.IsNullOrEmpty(configuredPythonExe))
            {
                sb.AppendLine($"No interpreter is set in {PythonExecutableOption}, so \"python.exe\" was looked up on %PATH% and could not be launched.");
            }
            else
            {
                sb.AppendLine($"{PythonExecutableOption} is set to \"{configuredPythonExe}\", but no file exists at that path.");
            }
            sb.AppendLine();
            sb.AppendLine("Python 3.13 or newer is required (the adsk.inventor bindings target the ABI3 stable ABI).");
            sb.AppendLine();
            sb.AppendLine("Any one of these fixes it:");
            sb.AppendLine($"  1. The user sets the full path of python.exe in {PythonExecutableOption}.");
            sb.AppendLine("  2. The user adds the folder containing python.exe to %PATH%, then restarts Inventor (a running process does not pick up environment changes).");
            sb.AppendLine("  3. The user tells you the full path of python.exe and you set it for them, by creating and running a global iLogic rule that calls the Inventor API:");
            sb.AppendLine();
            // The example path is literal text shown to the user; this code never reads or uses
            // it.
            sb.AppendLine(@"         ThisApplication.FileOptions.PythonExecutablePath = ""C:\Python312\python.exe""");
            sb.AppendLine();
            sb.AppendLine("     Assigning an empty string clears the setting and returns to %PATH% lookup. The API rejects a path that is relative, is a folder, or does not exist, so a typo surfaces as an error on the assignment rather than silently taking effect.");
            return sb.ToString();
        }

        private static string ResolveInventorMoniker()
        {
            // A lookup happens only while the cache is empty; after a success the same PID string
            // is reused for the life of the process.
            if(string.IsNullOrEmpty(m_InventorProcessId))
            {
                // Current process is Inventor itself; PID identifies this Inventor instance.
                try
                {
                    m_InventorProcessId = Process.GetCurrentProcess().Id.ToString();
                }
                catch
                {
                    // Leaving the cache null makes the next call try again; until then the moniker
                    // ends with the dash and no PID.
                    m_InventorProcessId = null;
                }
            }
            // Doubled braces in the interpolated string emit literal braces, so the result is the
            // braced GUID, a dash, then the PID, e.g. ending in -12345 for PID 12345.
            return $"{{B6B5DC40-96E3-11d2-B774-0060B0F159EF}}-{m_InventorProcessId}";
        }

        /// <summary>
        /// Returns the full path of the "PythonBindings" folder that lives directly under
        /// the folder containing Inventor.exe (i.e. the Inventor Applications path), or null
        /// when no such folder exists.
        /// </summary>
        internal static string? ResolvePythonBindingsDirectory()
        {
            // MainModule is the executable of the current process; a null FileName gives a null
            // directory, and the method then returns null.
            string? inventorDir = Path.GetDirectoryName(
                System.Diagnostics.Process.GetCurrentProcess().MainModule?.FileName);
            if (!string.IsNullOrEmpty(inventorDir))
            {
                string candidate = Path.Combine(inventorDir, "PythonBindings");
                string full;
                // If normalizing the path throws, the unnormalized candidate is still tested.
                try { full = Path.GetFullPath(candidate); }
                catch { full = candidate; }
                // Only an existing folder is returned, so callers need to test only for null or
                // empty.
                if (Directory.Exists(full))
                    return full;
            }
            return null;
        }
    }
}
