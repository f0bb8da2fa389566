/*
 * Drives SentimentAPI against an EngagementServer on a free loopback port, which the SDK reaches
 * through the two URL environment variables. The constructor points APPDATA at a temporary folder
 * and registers product keys per product line and environment. Each test starts the SDK through
 * Start, which collects delivered surveys in a locked list. It then feeds application events and
 * either polls with WaitFor or sleeps, and finally checks what the server recorded. Events,
 * configuration requests and identify behaviour are read from the server's own lists and flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EngagementServices;
using SentimentSDK;
using Xunit;

namespace SmallLibs.Tests
{
    // The SDK runs against the engagement services' stand-in on loopback, reached through its two URL settings;
    // its local config and logs go under a temporary %APPDATA%.
    public class P049_SentimentSDKTests : IDisposable
    {
        /// <summary>
        /// This is static, so all tests of the class share one APPDATA folder, along with any
        /// config and logs that earlier tests left in it.
        /// </summary>
        private static readonly string AppData = Path.Combine(Path.GetTempPath(), "p049-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Single requires exactly one folder directly under AppData; the SDK's own folder sits
        /// inside it.
        /// </summary>
        private static string SdkFolder => Path.Combine(Directory.GetDirectories(AppData).Single(), "SentimentSDK");
        private readonly EngagementServer server;
        private readonly List<SurveyInfo> surveys = new List<SurveyInfo>();

        public P049_SentimentSDKTests()
        {
            Environment.SetEnvironmentVariable("APPDATA", AppData);
            // Binding to port 0 lets the OS pick a free port; the listener is stopped again so the
            // server can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = new EngagementServer(port);
            Environment.SetEnvironmentVariable("SENTIMENTSDK_ENGAGEMENT_URL", server.EngagementUrl);
            Environment.SetEnvironmentVariable("SENTIMENTSDK_CONFIGURATION_URL", server.ConfigurationUrl);
            // The keys are indexed by product line and environment, so the same line maps to a
            // different product key in Staging.
            server.ProductKeys["INVPROSA/Production"] = "INV";
            server.ProductKeys["INVPROSA/Staging"] = "INV-STAGE";
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// The callback adds under a lock because the test thread reads the list while the SDK may
        /// deliver surveys from another thread.
        /// </summary>
        private SentimentAPI Start(string productLine, string token, BuildEnvironment env = BuildEnvironment.Production)
        {
            var api = new SentimentAPI();
            api.Initialize(s => { lock (surveys) surveys.Add(s); }, productLine, "user1",
                new ProductInfo { Language = "ENU", Build = "31.20" }, env, token);
            return api;
        }

        /// <summary>
        /// This polls up to 100 times, 100 ms apart, so it waits about 10 seconds at most. It
        /// returns quietly on timeout, and the asserts that follow report the failure.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            for (var i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public void Events_QueuedUntilConfigured_AllowedOnesSent_EngagedSessionGetsTheSurvey()
        {
            // The engagement lists which event names the session may send; anything else is
            // dropped.
            server.Engagements["INV-1"] = new[] { "COMMON.STARTUP", "COMMON.SHUTDOWN" };
            var api = Start("INVPROSA", "token");
            // There is no engagement before the session has started and been configured.
            Assert.False(api.HasValidEngagement());
            api.OnApplicationStarted(new Dictionary<string, string>());

            WaitFor(() => surveys.Count > 0);
            // PART.EXTRUDE is not in the engagement's list, so only the startup and shutdown
            // events reach the server.
            api.OnCommand("PART.EXTRUDE", new Dictionary<string, string> { { "mode", "join" } });
            api.OnApplicationClosed(new Dictionary<string, string>());

            // Each recorded event is a space-separated line whose second field is the event name.
            Assert.Equal(new[] { "COMMON.STARTUP", "COMMON.SHUTDOWN" }, server.Events.Select(e => e.Split(' ')[1]));
            // The first field is the product and engagement identifier followed by a dash, here
            // INV-1.
            Assert.StartsWith("INV-1-", server.Events[0]);
            Assert.EndsWith("/?prodId=INV-1", surveys[0].SurveyURL);
            Assert.Contains("'ai-1'", surveys[0].SurveyScript);
            Assert.True(api.HasValidEngagement());
            // Logs are kept per product line under the SDK's Logs folder; ReadShared is needed
            // because the logger may still hold the file open.
            var logs = Directory.GetFiles(Path.Combine(SdkFolder, "Logs", "INVPROSA"));
            Assert.Contains(logs, f => ReadShared(f).Contains("Logger initialized"));
        }

        [Fact]
        public void WithoutToken_KeyFromTheLocalTable_EventListFromTheEngagementRules()
        {
            // Without a token, the key comes from the SDK's local table, and this engagement is
            // registered under what that table yields for INVPROSA.
            server.Engagements["<INVPROSA_PRODUCT_KEY>-1"] = new[] { "PART.EXTRUDE" };
            var api = Start("INVPROSA", "");
            api.OnApplicationStarted(new Dictionary<string, string>());
            api.OnCommand("PART.EXTRUDE", new Dictionary<string, string>());

            WaitFor(() => surveys.Count > 0);

            Assert.Equal(new[] { "PART.EXTRUDE" }, server.Events.Select(e => e.Split(' ')[1]));
            // Without a token no configuration request is made at all; the event list comes from
            // the engagement rules.
            Assert.Empty(server.ConfigRequests);
        }

        [Fact]
        public void IdentifyAnsweredWithoutBody_TheSessionStillStartsAndEventsAreSent()
        {
            // The identify call returns no body, yet the session must still start.
            server.IdentifyWithoutBody = true;
            server.Engagements["INV-1"] = new[] { "COMMON.STARTUP" };
            var api = Start("INVPROSA", "token");
            api.OnApplicationStarted(new Dictionary<string, string>());

            WaitFor(() => server.Events.Count > 0);

            Assert.Equal(new[] { "COMMON.STARTUP" }, server.Events.Select(e => e.Split(' ')[1]));
        }

        [Fact]
        public void UnknownProductLine_NothingIsSentAndNoEngagement()
        {
            var api = Start("NOSUCHLINE", "");
            api.OnApplicationStarted(new Dictionary<string, string>());
            // There is no event to wait for, so a fixed sleep gives the SDK time to send anything
            // it would send.
            Thread.Sleep(1000);

            Assert.Empty(server.Events);
            Assert.False(api.HasValidEngagement());
        }

        [Fact]
        public void LocalConfig_WrittenOnFirstStart_EnvironmentOverrideInTheFileWins()
        {
            // The first Start writes Config.json into the SDK folder.
            Start("INVPROSA", "");
            var config = Path.Combine(SdkFolder, "Config.json");
            Assert.True(File.Exists(config));
            // This overwrites the file with an environment override enabled and logging settings;
            // the log root uses forward slashes so the JSON string needs no escaped backslashes.
            File.WriteAllText(config, "{\"BuildEnvironment\":2,\"EnableEnvironmentOverride\":true,\"Logging\":{\"LogRootDirectory\":\"" +
                (SdkFolder + "/Logs/").Replace("\\", "/") + "\",\"LoggingLevel\":2,\"LogOutputTemplate\":\"{Message}{NewLine}\"}}");
            // Only the Staging key has an engagement, so an event tagged INV-STAGE shows that the
            // file's environment replaced the Production argument.
            server.Engagements["INV-STAGE"] = new[] { "COMMON.STARTUP" };
            try
            {
                var api = Start("INVPROSA", "token", BuildEnvironment.Production);
                api.OnApplicationStarted(new Dictionary<string, string>());
                WaitFor(() => server.Events.Count > 0);

                Assert.Contains(server.ConfigRequests, r => r.Contains("environment=Staging"));
                Assert.StartsWith("INV-STAGE-", server.Events.Single());
            }
            finally
            {
                // The config is deleted so later tests, which share the static AppData, start
                // without the override.
                File.Delete(config);
            }
        }

        private static string ReadShared(string path)
        {
            // FileShare.ReadWrite lets the file be opened while the SDK's logger still has it open
            // for writing.
            using (var s = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new StreamReader(s).ReadToEnd();
        }
    }
}
