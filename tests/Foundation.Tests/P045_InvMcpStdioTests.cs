/*
 * Tests the relay program from outside and inside. The first test starts its executable with
 * arguments and checks the exit code and standard error. The second calls its version check by
 * reflection. The third runs MessageBridge.Workout inside this process: it redirects Console.In to
 * an anonymous pipe and Console.Out to a StringWriter, and serves the two named pipes itself. It
 * writes the handshake, relays one request and response, then closes its side and reads the
 * outcome Workout returns.
 */
namespace Foundation.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Pipes;
    using System.Reflection;
    using System.Threading.Tasks;
    using Autodesk.Inventor.Assistant.COM.STDIO;
    using Xunit;

    public class P045_InvMcpStdioTests
    {
        /// <summary>
        /// The assembly that defines Utility: its Location is the executable the first test starts,
        /// and its internal types are looked up by full name.
        /// </summary>
        private static readonly Assembly Relay = typeof(Utility).Assembly;

        /// <summary>
        /// Each row gives arguments, expected exit code and a substring of standard error: an
        /// empty, doubled or unknown argument gives 1, lowercase "/invro" is still recognized and
        /// gives 3, and "/Inventor" gives 2 when no Inventor process runs.
        /// </summary>
        [Theory]
        [InlineData("", 1, "Invalid arguments. Expected one argument: /Inventor or /InvRO. (no argument was supplied)")]
        [InlineData("/Inventor /InvRO", 1, "(2 arguments were supplied)")]
        [InlineData("/Acad", 1, "(unrecognized argument '/Acad')")]
        [InlineData("/invro", 3, "Inventor RO is not supported.")]
        [InlineData("/Inventor", 2, "No running Inventor instance was found. Start Inventor first, then reconnect. Inventor is never started for you. (no 'Inventor' process is running)")]
        public void Relay_StartedAsAnAgentDoes_ExitsWithItsOutcomeAndMessage(string args, int exitCode, string message)
        {
            // Redirection needs UseShellExecute off; redirecting standard input keeps the child
            // off the test runner's console.
            var start = new ProcessStartInfo(Relay.Location, args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true,
            };
            using var relay = Process.Start(start);
            // Standard output is drained asynchronously while standard error is read to its end,
            // so neither pipe can fill and stall the child.
            Task<string> stdout = relay.StandardOutput.ReadToEndAsync();
            string stderr = relay.StandardError.ReadToEnd();

            Assert.True(relay.WaitForExit(20000));
            Assert.Equal(exitCode, relay.ExitCode);
            Assert.Contains(message, stderr);
            // A failed start writes only to standard error; standard output stays empty.
            Assert.Equal("", stdout.Result);
        }

        /// <summary>
        /// Rows: 31.20 and 32.0 pass, 31.19 and 30.99 fail, so a higher major passes whatever its
        /// minor and a lower major fails even with minor 99.
        /// </summary>
        [Theory]
        [InlineData(31, 20, true)]
        [InlineData(32, 0, true)]
        [InlineData(31, 19, false)]
        [InlineData(30, 99, false)]
        public void IsSupportedInventorVersion_ComparesMajorThenMinor(int major, int minor, bool supported)
        {
            // The method is static, so Invoke gets a null target; it returns a boxed bool that is
            // compared with the expected value.
            MethodInfo check = Relay.GetType("Autodesk.Inventor.Mcp.STDIO.ConnectionOutcome").GetMethod("IsSupportedInventorVersion");

            Assert.Equal(supported, check.Invoke(null, new object[] { major, minor }));
        }

        // Plays the add-in's end of the two pipes for this test's own process id, which stays running.
        [Theory]
        [InlineData(HandshakePreamble.NotSignedIn, 7, null, "")]
        [InlineData(HandshakePreamble.SignedIn, 9, "{\"id\":1}", "{\"id\":2}")]
        public void Workout_RelaysAfterTheHandshakeAndClassesTheEnd(string handshake, int outcome, string request, string response)
        {
            int pid = Process.GetCurrentProcess().Id;
            Type bridgeType = Relay.GetType("Autodesk.Inventor.Mcp.STDIO.MessageBridge");
            // The bridge is a single shared instance; it is disposed in the finally block.
            var bridge = (IDisposable)bridgeType.GetProperty("Instance").GetValue(null);
            // Console.In and Console.Out are process-wide, so the originals are kept and put back
            // in finally for the other tests.
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            // The agent's end: its client handle becomes Console.In, so lines written to it are
            // what the relay reads as standard input.
            using var agent = new AnonymousPipeServerStream(PipeDirection.Out);
            // Both names are built from the same host name and process id that Workout receives,
            // and they differ only by the STDIN/STDOUT suffix; one instance each, asynchronous so
            // WaitForConnectionAsync can be awaited with a timeout.
            using var fromRelay = new NamedPipeServerStream(Utility.BuildPipeName("Inventor", pid, Utility.STDIN), PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            using var toRelay = new NamedPipeServerStream(Utility.BuildPipeName("Inventor", pid, Utility.STDOUT), PipeDirection.Out, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            try
            {
                // Both redirections happen before Workout starts, so it reads and writes the
                // test's streams from its first line.
                Console.SetIn(new StreamReader(new AnonymousPipeClientStream(PipeDirection.In, agent.ClientSafePipeHandle)));
                Console.SetOut(output);
                // Workout blocks until the session ends, so it runs on the thread pool and its int
                // outcome is read later.
                var workout = Task.Run(() => (int)bridgeType.GetMethod("Workout").Invoke(bridge, new object[] { "Inventor", pid }));
                // Both ends must connect within 10 seconds before the handshake is written.
                Assert.True(Task.WaitAll(new[] { fromRelay.WaitForConnectionAsync(), toRelay.WaitForConnectionAsync() }, 10000));
                var writer = new StreamWriter(toRelay) { AutoFlush = true };
                writer.WriteLine(handshake);
                if (request != null)
                {
                    // Request path: agent pipe, then Console.In, then the relay, then fromRelay,
                    // where it must arrive unchanged.
                    new StreamWriter(agent) { AutoFlush = true }.WriteLine(request);
                    Task<string> received = new StreamReader(fromRelay).ReadLineAsync();
                    Assert.True(received.Wait(10000));
                    Assert.Equal(request, received.Result);
                    // The response goes back through toRelay and must come out on the redirected
                    // Console.Out.
                    writer.WriteLine(response);
                }
                // Closing the add-in's write end ends the session, and Workout must then return
                // within 10 seconds.
                toRelay.Dispose();

                Assert.True(workout.Wait(10000));
                Assert.Equal(outcome, workout.Result);
                // Trim removes the line break, so the NotSignedIn row expects nothing written at
                // all.
                Assert.Equal(response, output.ToString().Trim());
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
                bridge.Dispose();
            }
        }
    }
}
