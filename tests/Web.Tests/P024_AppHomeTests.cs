/*
 * Drives the host's command loop with start-page commands and checks what it prints: the page's
 * registration, page calls turned into host commands and queries, login and logout pushes, popups
 * and connector status. Each session gets a fresh CommandLoop over a new ApplicationObject, unless
 * one is passed in, and writes to its own StringWriter. An IdentityServer is started on a free
 * loopback port for each test and answers token lookups. The code under test finds it through the
 * APPHOME_ANALYTICS_URL environment variable, which Dispose clears before stopping the server.
 */
namespace Web.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using Host;
    using IdentityService;
    using Inventor;
    using File = System.IO.File;
    using Xunit;

    public class P024_AppHomeTests : IDisposable
    {
        private readonly IdentityServer m_identity;

        public P024_AppHomeTests()
        {
            // Binding to port 0 makes the OS choose a free loopback port; the probe is stopped at
            // once so that the identity server can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_identity = new IdentityServer("http://127.0.0.1:" + port + "/");
            // Only tok-1 is known to the server, so the login tests that use tok-2 expect a
            // refused lookup and an empty id.
            m_identity.AddUser("tok-1", "user-1");
            m_identity.Start();
            // Login commands reach the server only through this variable, and
            // m_identity.RequestCount lets the tests count how many lookups were made.
            System.Environment.SetEnvironmentVariable("APPHOME_ANALYTICS_URL", m_identity.AnalyticsUrl);
        }

        public void Dispose()
        {
            System.Environment.SetEnvironmentVariable("APPHOME_ANALYTICS_URL", null);
            m_identity.Dispose();
        }

        /// <summary>
        /// The first bare start-page opens the page, and each argument becomes its own start-page
        /// line. For example, Run("logout") sends "start-page\nstart-page logout\nquit\n". With no
        /// arguments it sends "start-page\nstart-page \nquit\n".
        /// </summary>
        private static string Run(params string[] startPageCommands) =>
            Session("start-page\nstart-page " + string.Join("\nstart-page ", startPageCommands) + "\nquit\n");

        private static string Session(string commands, ApplicationObject application = null)
        {
            // A new writer for each session means the assertions see only what this session
            // printed.
            var output = new StringWriter();
            var loop = new CommandLoop(application ?? new ApplicationObject(), new List<ApplicationAddInServer>(), output);
            loop.Run(new StringReader(commands));
            return output.ToString();
        }

        [Fact]
        public void StartPage_RegistersInventorHostAndLoadsThePageWithItsQuery()
        {
            string output = Run();

            Assert.Contains("browser: register inventorHost Autodesk.Inventor.AppHome.JavaScriptHost", output);
            Assert.Contains("/AppHome/index.html?theme=light", output);
        }

        [Fact]
        public void PageCalls_ReachTheHostHandlerWithIdAndArguments_OpenDocumentOpensIt_AndQueriesAnswerThePage()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string part = Path.Combine(folder, "My Part.ipt"), copy = Path.Combine(folder, "Copy.ipt");
            // This first session only creates and saves the part, so the second session has a real
            // file to open; the two sessions share nothing but that file.
            Session("new part\nsave " + part);

            // Saving to the copy afterwards shows that the document opened by the page call is
            // there for the loop to save.
            string output = Session("start-page\nstart-page call openDocument " + part + "\nstart-page call getProductInfo\nsave " + copy);

            Assert.Contains("host command OpenDocument " + part, output);
            Assert.Contains("opened My Part.ipt (kPartDocumentObject)", output);
            Assert.Contains("host query GetProductInfo null ", output);
            Assert.Contains("page got 2027.2", output);
            Assert.True(File.Exists(copy));
        }

        [Fact]
        public void SetPinned_AddsOrRemovesThePin()
        {
            string output = Run("call setPinned a.ipt true", "call setPinned b.ipt false");

            Assert.Contains("host command AddPinnedFile a.ipt", output);
            Assert.Contains("host command RemovePinnedFile b.ipt", output);
        }

        [Fact]
        public void LoginAndLogout_PushToThePage_AndNoSignInFetchesNoAnalyticsId()
        {
            // Login arguments are environment:token:domain with optional scopes. The third login
            // has an empty token, and the single counted request shows it made no lookup.
            string output = Run("login Production:tok-1:data.example:cloudscopes", "logout", "login Production::data.example");

            Assert.Contains("browser: run onLoggedIn(\"user-1:data.example:cloudscopes\")", output);
            Assert.Contains("browser: run onLoggedOut(\"\")", output);
            Assert.Contains("browser: run onLoggedIn(\":data.example\")", output);
            Assert.Equal(1, m_identity.RequestCount);
        }

        [Fact]
        public void Login_WithTheHostsMainWindow_ContinuesOnTheMainThreadWhileTheHostWaits()
        {
            // Host.exe's main window gives the main thread a WinForms context, on which the awaited lookup continues.
            string output = Session("start-page\nstart-page login Production:tok-1:data.example\nquit\n", new ApplicationObject { MainFrameHWND = MainFrame.Create() });

            Assert.Contains("browser: run onLoggedIn(\"user-1:data.example\")", output);
        }

        [Fact]
        public void Login_DropsOtherScopes_RefusedTokenGivesAnEmptyId_OtherEnvironmentsAskNoService_AndTheDomainMayBeLeftOut()
        {
            // Four logins make three requests, because the Staging login asks no service and gets
            // a fixed id and domain instead. The files scope is dropped from the first payload,
            // and the last login leaves the domain out.
            string output = Run("login Production:tok-1:data.example:files", "login Production:tok-2:data.example",
                "login Staging:tok-1:data.example", "login Production:tok-1");

            Assert.Contains("browser: run onLoggedIn(\"user-1:data.example\")", output);
            Assert.Contains("browser: run onLoggedIn(\":data.example\")", output);
            Assert.Contains("browser: run onLoggedIn(\"InventorDevelop00AnalyticsId=:vendor.example:cloudscopes\")", output);
            Assert.Contains("browser: run onLoggedIn(\"user-1:\")", output);
            Assert.Equal(3, m_identity.RequestCount);
        }

        [Fact]
        public void Popup_BecomesTheHostCommandThatOpensTheDefaultBrowser_ButTheCurrentTabStays()
        {
            string output = Run("popup NewWindow https://help.example/a", "popup CurrentTab https://help.example/b");

            Assert.Contains("host command LaunchUrlInDefaultBrowser \"https://help.example/a\"", output);
            Assert.Contains("popup handled by the host", output);
            Assert.Contains("popup left to the browser", output);
            Assert.DoesNotContain("help.example/b\"", output);
        }

        [Fact]
        public void ConnectorStatus_ReportsTheMissingConnectorToThePage()
        {
            string output = Run("call initializeDesktopConnectorService true");

            // The connector payload is JSON held in a JavaScript string argument, so its quotes
            // are escaped twice: once in the script text and once in this C# literal.
            Assert.Contains("browser: run DesktopConnectorServiceData(\"{\\\"HostProcessId\\\":0,\\\"RestEndPoint\\\":\\\"\\\",\\\"Status\\\":\\\"eNotInstalled\\\",\\\"Token\\\":\\\"\\\"}\")", output);
        }
    }
}
