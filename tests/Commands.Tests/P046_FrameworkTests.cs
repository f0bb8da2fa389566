namespace Commands.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Resources;
    using System.Threading.Tasks;
    using Autodesk.InventorAddins.Common;
    using Inventor;
    using Xunit;

    /// <summary>
    /// The prefix joins the command id into the control definition name: "Test." plus "Hello" gives
    /// "Test.Hello".
    /// </summary>
    public class TestAddinServer : FwAddinServer
    {
        public List<string> Help = new List<string>();

        public override string DisplayName => "Test add-in";
        public override string InternalNamePrefix => "Test.";
        /// <summary>
        /// Pick has no description entry, so TestResources returns null for "Pick_Description".
        /// </summary>
        public override ResourceManager CommandResources { get; } = new TestResources(new Dictionary<string, object>
        {
            ["Hello_DisplayName"] = "Hello",
            ["Hello_Description"] = "Says hello",
            ["Pick_DisplayName"] = "Pick",
        });

        public override void ShowHelp(string cmdId) => Help.Add(cmdId);
    }

    [FwCommandDef("Hello")]
    [FwCommandStateHelper(typeof(HelloState))]
    public class HelloCommand : FwCommand
    {
        /// <summary>
        /// Static, so the test resets it before executing; the count would otherwise carry over
        /// from earlier tests.
        /// </summary>
        public static int Runs;

        protected override void OnExecute() => Runs++;
    }

    [FwCommandDef("Pick")]
    public class FwPickCommand : FwCommand
    {
        public static int Terminated;

        /// <summary>
        /// An interactive command stays the ActiveCommand after Execute until another command
        /// terminates it.
        /// </summary>
        public FwPickCommand() => IsInteractive = true;

        protected override void OnTerminate() => Terminated++;
    }

    public class HelloState : FwCommandStateHelper
    {
        /// <summary>
        /// Static switch read by HelloState. Tests set it back to true so later tests start
        /// enabled.
        /// </summary>
        public static bool Enabled = true;

        public override bool IsEnabled => Enabled;
    }

    [Collection("host")]
    public class P046_FrameworkTests
    {
        [Fact]
        public void FwCommand_IsAHostButton_ThatRunsItAndFollowsItsStateHelper()
        {
            var application = new ApplicationObject();
            var server = new TestAddinServer();
            server.Activate(new AddInSiteObject(application), true);
            new FwCommandFactory(server.CommandManager, typeof(HelloCommand), "{client}");
            new FwButton(server.CommandManager, "Hello");
            var button = (ButtonDefinitionObject)application.CommandManager.ControlDefinitions["Test.Hello"];
            HelloCommand.Runs = 0;

            button.Execute(new NameValueMapObject());
            HelloState.Enabled = false;
            server.CommandManager.UpdateButtonStates();
            // Restored at once. The button stays disabled because states were last computed while
            // the switch was false.
            HelloState.Enabled = true;
            button.Help(new NameValueMapObject());
            server.Deactivate();
            // Runs after Deactivate and must not run the command, so Runs stays 1.
            button.Execute(new NameValueMapObject());

            Assert.Equal("Hello", button.DisplayName);
            Assert.Equal("Says hello", button.DescriptionText);
            Assert.Equal(1, HelloCommand.Runs);
            Assert.False(button.Enabled);
            Assert.Equal(new[] { "Hello" }, server.Help);
        }

        [Fact]
        public void InteractiveFwCommand_StaysActiveUntilTheNextCommandStopsIt()
        {
            var application = new ApplicationObject();
            var server = new TestAddinServer();
            server.Activate(new AddInSiteObject(application), true);
            new FwCommandFactory(server.CommandManager, typeof(FwPickCommand), "{client}");
            new FwCommandFactory(server.CommandManager, typeof(HelloCommand), "{client}");
            new FwButton(server.CommandManager, "Pick");
            new FwButton(server.CommandManager, "Hello");
            FwPickCommand.Terminated = 0;

            ((ButtonDefinitionObject)application.CommandManager.ControlDefinitions["Test.Pick"]).Execute(new NameValueMapObject());
            Assert.IsType<FwPickCommand>(server.CommandManager.ActiveCommand);
            ((ButtonDefinitionObject)application.CommandManager.ControlDefinitions["Test.Hello"]).Execute(new NameValueMapObject());

            Assert.Equal(1, FwPickCommand.Terminated);
            Assert.Null(server.CommandManager.ActiveCommand);
            server.Deactivate();
        }

        [Fact]
        public void AddQueryParameter_AppendsEncodedAndKeepsRepeatedNames()
        {
            // "b c" becomes "b+c", "&" in a name becomes "%26", and the earlier q=a is kept next
            // to the new q.
            Uri uri = new Uri("https://example.test/api?q=a").AddQueryParameter("q", "b c").AddQueryParameter("x&y", "1");

            Assert.Equal("?q=a&q=b+c&x%26y=1", uri.Query);
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped so HttpListener can
            // bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A small loopback server: answers the given status codes in turn and records the bodies it got.</summary>
        private static (string prefix, List<string> bodies, Task done) Serve(params HttpStatusCode[] answers)
        {
            // HttpListener prefixes must end in "/".
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var bodies = new List<string>();
            // Serves exactly answers.Length requests, then stops. If the client sends fewer,
            // GetContext keeps blocking and awaiting done never completes.
            Task done = Task.Run(() =>
            {
                foreach (HttpStatusCode answer in answers)
                {
                    HttpListenerContext context = listener.GetContext();
                    // The body is read in full before answering, so a retried request can be
                    // compared with the first.
                    bodies.Add(new System.IO.StreamReader(context.Request.InputStream).ReadToEnd());
                    context.Response.StatusCode = (int)answer;
                    byte[] body = System.Text.Encoding.UTF8.GetBytes("answer " + (int)answer);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                listener.Stop();
            });
            return (prefix, bodies, done);
        }

        [Fact]
        public async Task SendAsync_RetriesTransientFailures_AndReportsTheResult()
        {
            var (prefix, bodies, done) = Serve(HttpStatusCode.ServiceUnavailable, HttpStatusCode.OK);
            // RequireHttps is off because the loopback server speaks plain http; a 10 ms backoff
            // keeps the retry wait short.
            using var helper = new HttpHelper(new HttpOptions { RequireHttps = false, InitialBackoffMs = 10 });

            HttpResult result = await helper.SendAsync(new HttpRequestMessage(HttpMethod.Post, prefix + "items") { Content = new StringContent("one") });
            await done;

            Assert.True(result.IsSuccess);
            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal("answer 200", result.Body);
            // Two identical bodies show the content was sent again on the retry after the 503.
            Assert.Equal(new[] { "one", "one" }, bodies);
        }

        [Fact]
        public async Task SendAsync_StopsAtAPermanentFailure_AndRefusesPlainHttpOrNoToken()
        {
            var (prefix, bodies, done) = Serve(HttpStatusCode.NotFound);
            using var helper = new HttpHelper(new HttpOptions { RequireHttps = false, InitialBackoffMs = 10 });

            HttpResult notFound = await helper.SendAsync(new HttpRequestMessage(HttpMethod.Get, prefix));
            await done;
            // Default options refuse the plain http prefix. The server has already stopped, so
            // only a refusal without a request can pass.
            helper.SetOptions(new HttpOptions());
            HttpResult insecure = await helper.SendAsync(new HttpRequestMessage(HttpMethod.Get, prefix));
            helper.SetOptions(new HttpOptions { UseAutoBearerToken = true });
            // The https address passes the scheme check; with UseAutoBearerToken and no token the
            // request is refused.
            HttpResult noToken = await helper.SendAsync(new HttpRequestMessage(HttpMethod.Get, "https://127.0.0.1/"));

            Assert.False(notFound.IsSuccess);
            Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
            // One body means the 404 was not retried.
            Assert.Single(bodies);
            Assert.Contains("https", insecure.Exception.Message);
            Assert.Equal("OAuth bearer token is not available.", noToken.Exception.Message);
        }
    }
}
