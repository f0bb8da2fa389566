using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Inventor.Assistant.COM.STDIO;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Ext;

namespace Autodesk.Inventor.Mcp.IO
{
    public class ExtensionInitializer : IExtensionAbstraction
    {
        public bool Initialize(global::Inventor.Application inventorApplication)
        {
            IOMcpServer.Instance.Start();
            return true;
        }
        // Call when Inventor asks to unload the extension
        public void Uninitialize()
        {
            IOMcpServer.Instance.Stop();
        }
    }

    /// <summary>
    /// JSON-RPC line transport between the public MCP pipe pair and the in-process
    /// router (<see cref="PublicMcpRouter"/>). Each inbound line is dispatched to the router on a
    /// worker task, and the router's reply is written back verbatim.
    /// </summary>
    internal class IOMcpServer : IDisposable
    {
        /// <summary>
        /// Lazily created on first access without a lock; Start and Stop are expected to reach it
        /// from a single caller before any worker thread runs.
        /// </summary>
        private static IOMcpServer _Instance;
        public static IOMcpServer Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new IOMcpServer();
                }
                return _Instance;
            }
        }

        private volatile bool _IsQuitting = false;
        /// <summary>
        /// Starts true so the first pass of _Main builds the pipe pair; the session continuation
        /// sets it back to true when a peer leaves, which triggers a rebuild.
        /// </summary>
        private volatile bool _ConnectionBroken = true;
        private Thread _ServerThread;
        private NamedPipeServerStream _InPipe;
        private NamedPipeServerStream _OutPipe;

        // Serializes writes to _Writer so replies from concurrent router dispatches never
        // interleave bytes on the pipe.
        private readonly object _WriteLock = new object();
        private StreamWriter _Writer;

        // The in-process router for the currently-connected peer. Created when the peer pair
        // connects and dropped when the pipe pair is torn down.
        private volatile PublicMcpRouter _Router;
        /// <summary>
        /// Guards against subscribing the configuration handler twice when Start is called again
        /// after Stop.
        /// </summary>
        private bool _configurationHookRegistered;

        private IOMcpServer()
        {
        }

        public void Dispose()
        {
            _TearDown();
        }

        public bool Start()
        {
            // Resetting both flags lets Start follow Stop: the loop runs again and rebuilds the
            // pipes on its first pass.
            _IsQuitting = false;
            _ConnectionBroken = true;
            if (!_configurationHookRegistered)
            {
                ExtensionManager.ToolConfigurationService.ConfigurationChanged += _OnToolConfigurationChanged;
                _configurationHookRegistered = true;
            }
            _StartServerThread();
            return true;
        }

        public void Stop()
        {
            // The loop checks this flag at most every 100 ms, so Join returns soon after unless a
            // session is mid-read; teardown happens after Join so the loop cannot rebuild pipes
            // that are being disposed.
            _IsQuitting = true;
            _ServerThread?.Join();
            if (_configurationHookRegistered)
            {
                ExtensionManager.ToolConfigurationService.ConfigurationChanged -= _OnToolConfigurationChanged;
                _configurationHookRegistered = false;
            }
            _TearDown();
        }

        private void _Main()
        {
            while (!_IsQuitting)
            {
                if (_ConnectionBroken)
                {
                    // Cleared before the rebuild so a failure inside _WaitAndResponse can set it
                    // again and retry on the next 100 ms tick.
                    _ConnectionBroken = false;
                    // Disposes the previous session's writer and pipes before new pipes with the
                    // same names are created; with a single instance allowed per name, leftovers
                    // would make creation fail.
                    _TearDown();
                    _WaitAndResponse();
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Creates the public MCP pipe pair and, once a peer has connected to both pipes, starts
        /// serving it from the in-process router.
        /// </summary>
        private void _WaitAndResponse()
        {
            NamedPipeServerStream inPipe;
            NamedPipeServerStream outPipe;
            try
            {
                inPipe = new NamedPipeServerStream(
                    Utility.BuildPipeNameFromCurrentProcess(Utility.STDIN),
                    PipeDirection.In,
                    1,
                    PipeTransmissionMode.Byte,
                    Utility.McpPipeOptions);
                outPipe = new NamedPipeServerStream(
                    Utility.BuildPipeNameFromCurrentProcess(Utility.STDOUT),
                    PipeDirection.Out,
                    1,
                    PipeTransmissionMode.Byte,
                    Utility.McpPipeOptions);
            }
            catch (Exception exception)
            {
                LoggerService.Error(nameof(IOMcpServer), $"Could not create the public MCP pipe pair: {exception.Message}");
                _ConnectionBroken = true;
                return;
            }

            _InPipe = inPipe;
            _OutPipe = outPipe;

            // Both waits run at once because a peer may connect the two pipes in either order; the
            // session starts only when both are connected.
            var inTask = inPipe.WaitForConnectionAsync();
            var outTask = outPipe.WaitForConnectionAsync();
            // The continuation runs off the loop thread, so _Main keeps polling while waiting;
            // tearing the pipes down ends the waits with a fault, which is logged as never
            // connected.
            Task.WhenAll(inTask, outTask).ContinueWith(t =>
            {
                try
                {
                    if (t.Status != TaskStatus.RanToCompletion)
                    {
                        LoggerService.Trace(
                            nameof(IOMcpServer),
                            $"Public MCP pipe pair never completed a connection: {t.Exception?.GetBaseException()?.Message}");
                        return;
                    }
                    _ServeSession(inPipe, outPipe);
                }
                catch (Exception exception)
                {
                    LoggerService.Error(nameof(IOMcpServer), $"The public MCP session failed: {exception}");
                }
                finally
                {
                    // Set on every exit path, whether failed wait, session end or exception, so
                    // the loop always rebuilds for the next peer.
                    _ConnectionBroken = true;
                }
            });
        }

        /// <summary>
        /// Attaches a fresh in-process <see cref="PublicMcpRouter"/> to the connected peer pair,
        /// sends the sign-in greeting and pumps JSON-RPC messages until the pair breaks.
        /// </summary>
        private void _ServeSession(NamedPipeServerStream inPipe, NamedPipeServerStream outPipe)
        {
            var router = new PublicMcpRouter();
            int availableSources = router.LogAvailableSources();
            // The router is published before the writer exists; replies produced in that gap see a
            // null writer and are dropped.
            _Router = router;
            // leaveOpen is true so disposing the writer does not close the pipe; the pipe is
            // disposed separately in _TearDown. AutoFlush pushes each line out at once.
            _Writer = new StreamWriter(outPipe, new System.Text.UTF8Encoding(false), 1024, true) { AutoFlush = true };

            // The session's first outbound message is the sign-in state.
            _Writer.WriteLine(A360SignInGate.IsSignedIn() ? "SIGNED_IN" : "NOT_SIGNED_IN");

            LoggerService.Trace(
                nameof(IOMcpServer),
                $"Public MCP endpoint connected: {availableSources} registered in-process server(s) available.");
            _PumpMessage(inPipe, outPipe);
        }

        /// <summary>
        /// Reads inbound lines until the peer closes the pipe, the pipes disconnect or the server
        /// is quitting, and routes each line to the router.
        /// </summary>
        private void _PumpMessage(NamedPipeServerStream inPipe, NamedPipeServerStream outPipe)
        {
            try
            {
                using (var reader = new StreamReader(inPipe, System.Text.Encoding.UTF8, true, 1024, true))
                {
                    while (!_IsQuitting && inPipe.IsConnected && outPipe.IsConnected)
                    {
                        // Blocks until a full line arrives; null means the peer closed its end,
                        // which ends the session normally.
                        string message = reader.ReadLine();
                        if (message == null)
                        {
                            break;
                        }
                        _RouteMessage(message);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerService.Trace(nameof(IOMcpServer), $"Public MCP session ended: {exception.Message}");
            }
        }

        /// <summary>
        /// Routes one inbound JSON-RPC message to the in-process router
        /// (<see cref="PublicMcpRouter"/>) on a worker task, then sends the router's returned reply
        /// back verbatim.
        /// </summary>
        private void _RouteMessage(string message)
        {
            // Captured once so a concurrent teardown that clears _Router cannot change the router
            // between the null check and the dispatch.
            PublicMcpRouter router = _Router;
            if (router == null)
            {
                LoggerService.Trace(nameof(IOMcpServer), "Dropping a public MCP message: the session is already torn down.");
                return;
            }

            // Dispatch runs on the thread pool so slow tools do not stall reading. Replies can
            // therefore leave in a different order than the requests came in.
            Task.Run(() =>
            {
                try
                {
                    string response = router.Dispatch(message);
                    // A null reply means nothing is sent back, for example for JSON-RPC
                    // notifications.
                    if (response != null)
                    {
                        _WriteResponse(router, response);
                    }
                }
                catch (Exception exception)
                {
                    LoggerService.Error(nameof(IOMcpServer), $"Routing a public MCP message failed: {exception}");
                }
            });
        }

        /// <summary>
        /// Writes one response line to the peer. A late response is dropped once the session of
        /// the router that produced it has been torn down, which disposes the writer, so it never
        /// reaches a newer peer's session.
        /// </summary>
        private void _WriteResponse(PublicMcpRouter router, string response)
        {
            // The same lock as _TearDown, so a write never runs against a writer being disposed.
            lock (_WriteLock)
            {
                if (_Writer == null || _Router != router)
                {
                    LoggerService.Trace(nameof(IOMcpServer), "Dropping a public MCP reply: the session is already torn down.");
                    return;
                }
                try
                {
                    _Writer.WriteLine(response);
                }
                catch (Exception exception)
                {
                    LoggerService.Trace(nameof(IOMcpServer), $"Could not write a public MCP reply: {exception.Message}");
                }
            }
        }

        /// <summary>
        /// Clears the public session down: drops the router, disposes the writer and disposes the
        /// pipes.
        /// </summary>
        private void _TearDown()
        {
            // Cleared first so messages arriving during teardown are dropped by _RouteMessage
            // instead of being dispatched.
            _Router = null;
            lock (_WriteLock)
            {
                _SafeDispose(_Writer);
                _Writer = null;
            }
            _SafeDispose(_InPipe);
            _InPipe = null;
            _SafeDispose(_OutPipe);
            _OutPipe = null;
        }

        private static void _SafeDispose(IDisposable disposable)
        {
            try
            {
                disposable?.Dispose();
            }
            catch (Exception exception)
            {
                LoggerService.Trace(nameof(IOMcpServer), $"Ignoring error while disposing a public MCP resource: {exception.Message}");
            }
        }

        private void _StartServerThread()
        {
            _ServerThread = new Thread(_Main);
            _ServerThread.Start();
        }

        private void _OnToolConfigurationChanged()
        {
            // Reads the volatile field once; with no session connected there is no router and the
            // change is ignored.
            _Router?.InvalidateToolSurface();
        }
    }
}
