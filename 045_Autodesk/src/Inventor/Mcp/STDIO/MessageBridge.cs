using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Autodesk.Inventor.Assistant.COM.STDIO;

namespace Autodesk.Inventor.Mcp.STDIO
{
    /// <summary>
    /// One relay session per process: connect both pipes, read the sign-in line, then copy lines
    /// both ways until one side ends.
    /// </summary>
    internal class MessageBridge : IDisposable
    {
        /// <summary>
        /// Lazily created and not thread-safe. Program calls it only from the main thread. Dispose
        /// does not clear it, so the same object is reused for the next candidate.
        /// </summary>
        private static MessageBridge _Instance;

        /// <summary>
        /// Each of the two connects may wait up to this long, so one candidate can take about 4 s
        /// before it is classed.
        /// </summary>
        private const int CONNECT_TIMEOUT_MS = 2000;

        // Where the named-pipe endpoints live on Windows. An endpoint's presence here means the add-in is/was
        // listening under that name.
        private const string PIPE_ROOT = @"\\.\pipe\";

        private NamedPipeClientStream? _PipeStreamToInv;
        private NamedPipeClientStream? _PipeStreamFromInv;
        private StreamReader? _ReaderFromInv;

        public static MessageBridge Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new MessageBridge();

                return _Instance;
            }
        }

        // The Inventor instance we were bridged to. Used after a broken pipe to decide whether the instance is gone
        // (session over) or still running (the add-in was unloaded).
        private int _TargetProcessId = -1;

        private MessageBridge()
        {
        }

        public void Dispose()
        {
            _ReaderFromInv?.Dispose();
            _PipeStreamToInv?.Dispose();
            _PipeStreamFromInv?.Dispose();
        }

        /// <summary>
        /// Sets the target pid before anything else, so any broken-pipe classification inspects
        /// this candidate and not the previous one.
        /// </summary>
        public EConnectionOutcome Workout(string processName, int processId)
        {
            _TargetProcessId = processId;

            EConnectionOutcome built = _BuildPipelinesAndConnect(processName, processId);
            if (built != EConnectionOutcome.Success)
                return built;

            // Read the inbound sign-in handshake before the framing starts: it's the one place the add-in can tell us a
            // connection failed for an actionable reason (e.g. not signed in to Autodesk) rather than just going quiet.
            EConnectionOutcome handshake = _ReadHandshake();
            if (handshake != EConnectionOutcome.Success)
                return handshake;

            LoggerService.RecordConnectionAttempt(EConnectionOutcome.Success, $"Connected to {processName} (pid {processId}); relaying MCP messages.");

            return _PumpMessage();
        }

        // The add-in writes one newline-terminated handshake line to our STDOUT pipe before any MCP traffic.
        // ReadLine signals end-of-stream with null.
        private EConnectionOutcome _ReadHandshake()
        {
            // Created once and kept, so bytes buffered past the handshake line are not lost: the
            // relay loop reads from this same reader.
            _ReaderFromInv = new StreamReader(_PipeStreamFromInv!, encoding: System.Text.Encoding.UTF8, detectEncodingFromByteOrderMarks: true,
                bufferSize: 1024, leaveOpen: true);

            string? line;
            try
            {
                line = _ReaderFromInv.ReadLine();
            }
            catch (Exception ex)
            {
                LoggerService.Trace("MessageBridge", $"Could not read the sign-in handshake: {ex.Message}");
                return _ClassifyBrokenPipe();
            }

            if (line == null)
                return _ClassifyBrokenPipe();

            LoggerService.Trace("MessageBridge", $"Sign-in handshake: {line}");

            // Matching is exact and ordinal. Trailing spaces or another case count as
            // unrecognized, not as signed in.
            if (string.Equals(line, HandshakePreamble.SignedIn, StringComparison.Ordinal))
                return EConnectionOutcome.Success;

            if (string.Equals(line, HandshakePreamble.NotSignedIn, StringComparison.Ordinal))
                return EConnectionOutcome.NotSignedIn;

            LoggerService.Trace("MessageBridge", $"Unrecognized sign-in handshake line: '{line}'");
            return _ClassifyBrokenPipe();
        }

        private EConnectionOutcome _BuildPipelinesAndConnect(string processName, int processId)
        {
            // Named from this side's view: the add-in's STDIN pipe is where we write, its STDOUT
            // is where we read.
            string pipeNameToWriteToInv = Utility.BuildPipeName(processName, processId, Utility.STDIN);
            string pipeNameToReadFromInv = Utility.BuildPipeName(processName, processId, Utility.STDOUT);

            _PipeStreamToInv = new NamedPipeClientStream(
                ".",
                pipeNameToWriteToInv,
                PipeDirection.Out,
                Utility.McpPipeOptions);

            _PipeStreamFromInv = new NamedPipeClientStream(
                ".",
                pipeNameToReadFromInv,
                PipeDirection.In,
                Utility.McpPipeOptions);

            try
            {
                // Connects in order, so if the first succeeds and the second times out, the first
                // stays connected until Dispose.
                _PipeStreamToInv.Connect(CONNECT_TIMEOUT_MS);
                _PipeStreamFromInv.Connect(CONNECT_TIMEOUT_MS);
            }
            catch (TimeoutException)
            {
                // Distinguish "nothing is listening" (add-in not loaded/initialized yet) from "an agent already
                // occupies the listener".
                return (_PipeEndpointExists(pipeNameToWriteToInv) || _PipeEndpointExists(pipeNameToReadFromInv))
                    ? EConnectionOutcome.AlreadyConnected
                    : EConnectionOutcome.AddInNotInitialized;
            }
            catch (IOException)
            {
                // e.g. ERROR_PIPE_BUSY: the server's single accept is already serving another client.
                return EConnectionOutcome.AlreadyConnected;
            }

            // Defensive check. Both Connect calls returned without throwing, yet either stream may
            // still report not connected.
            if (_PipeStreamToInv.IsConnected == false || _PipeStreamFromInv.IsConnected == false)
                return EConnectionOutcome.AddInNotInitialized;

            return EConnectionOutcome.Success;
        }

        // A read/write on an already-connected pipe failed. Only an instance we can still see, and still running,
        // means the add-in was unloaded; otherwise the session has ended with the process.
        private EConnectionOutcome _ClassifyBrokenPipe()
        {
            try
            {
                // Only a process that can still be looked up and has not exited counts as
                // unloaded. Any failure, including access denied, falls through to "session
                // ended".
                using var process = Process.GetProcessById(_TargetProcessId);
                if (process.HasExited == false)
                    return EConnectionOutcome.AddInUnloaded;
            }
            catch (Exception ex)
            {
                // The process is gone (the normal case), or we can't tell -- either way the session has ended.
                LoggerService.Trace("MessageBridge", $"Could not check whether pid {_TargetProcessId} is still running: {ex.Message}");
            }

            return EConnectionOutcome.InstanceExitedMidSession;
        }

        // Checks the absolute path `\\.\pipe\<name>` first, then falls back to a listing of the pipe root.
        private static bool _PipeEndpointExists(string pipeName)
        {
            try
            {
                if (File.Exists(PIPE_ROOT + pipeName))
                    return true;
            }
            catch (Exception ex)
            {
                LoggerService.Error("MessageBridge", $"Could not probe pipe '{pipeName}': {ex.Message}");
            }

            try
            {
                foreach (string existing in Directory.EnumerateFiles(PIPE_ROOT))
                {
                    if (string.Equals(Path.GetFileName(existing), pipeName, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            catch (Exception ex)
            {
                LoggerService.Error("MessageBridge", $"Could not enumerate {PIPE_ROOT}: {ex.Message}");
            }

            return false;
        }

        private EConnectionOutcome _PumpMessage()
        {
            Task<EConnectionOutcome> toInv = Task.Run(() => _FromConsoleToInventor());
            Task<EConnectionOutcome> fromInv = Task.Run(() => _FromInventorToConsole());

            // Returns as soon as either direction ends. The other task keeps running and is never
            // awaited; the process exit ends it.
            int winner = Task.WaitAny(toInv, fromInv);
            Task<EConnectionOutcome> completed = (winner == 0) ? toInv : fromInv;

            // A faulted or cancelled task cannot supply a result, so the pipe state decides the
            // outcome instead.
            return completed.Status == TaskStatus.RanToCompletion ? completed.Result : _ClassifyBrokenPipe();
        }

        // CONSOLE -> INVENTOR
        private EConnectionOutcome _FromConsoleToInventor()
        {
            try
            {
                // leaveOpen: the pipe stream itself is disposed by the bridge.
                using var writerToInv = new StreamWriter(_PipeStreamToInv!, encoding: new System.Text.UTF8Encoding(false), bufferSize: 1024,
                    leaveOpen: true);
                writerToInv.AutoFlush = true;

                string? message;
                while ((message = Console.ReadLine()) != null)
                {
                    LoggerService.Trace("Console", message);
                    writerToInv.WriteLine(message);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Trace("MessageBridge", "Relay to Inventor stopped: " + ex.Message);
                return _ClassifyBrokenPipe();
            }

            // Console input reached end of stream: the agent closed stdin, so the session ends
            // normally with exit code 0.
            return EConnectionOutcome.Success;
        }

        // INVENTOR -> CONSOLE
        private EConnectionOutcome _FromInventorToConsole()
        {
            try
            {
                string? message;
                while ((message = _ReaderFromInv!.ReadLine()) != null)
                {
                    LoggerService.Trace("Inventor", message);
                    // Pipe lines are copied to stdout unchanged, so nothing else may write to
                    // stdout once the relay has started.
                    Console.WriteLine(message);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Trace("MessageBridge", "Relay from Inventor stopped: " + ex.Message);
            }

            // The relay only ends when the server's stream closes, which happens when Inventor unloads the add-in or exits.
            return _ClassifyBrokenPipe();
        }
    }
}
