namespace Mcp.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Autodesk.ADPDesktopSDK;
    using Autodesk.Inventor.AssistantAddin;
    using Autodesk.Inventor.McpDefinition;
    using Autodesk.Inventor.McpFramework;
    using Autodesk.Inventor.McpFramework.Ext;
    using Inventor;
    using Xunit;
    using JsonValue = Autodesk.ADPDesktopSDK.JsonValue;

    // The add-in as the host activates it, and the panel's messages as the assistant SDK hands them to the callback that
    // the add-in's panel registers (made here as DockPanel makes it: the SDK's panel library is not here).
    public class P015_AssistantAddinTests
    {
        /// <summary>
        /// Internal types of the add-in are found by full name in this assembly. If a name does not
        /// resolve, GetType returns null and the call that uses it throws.
        /// </summary>
        private static readonly Assembly AddIn = typeof(AddInServer).Assembly;

        private static CallbackInterface NewPanelCallback() =>
            (CallbackInterface)Activator.CreateInstance(AddIn.GetType("Autodesk.Inventor.AssistantAddin.Adaptors.AssistantCallback"));

        private static string Theme(CallbackInterface panel)
        {
            // The theme message carries an empty payload and must return 0. The colour is then
            // read from the reply's "color" field.
            Assert.Equal(0, panel.HandleMessageFromUI("panel-1", "theme", new JsonValue(), out JsonValue reply));
            return (string)reply["color"];
        }

        [Fact]
        public void WithoutASession_ActivationAndDeactivationRegisterNoServer()
        {
            HostThread.Start();
            var added = new List<string>();
            // The handler is kept in a variable so that the same delegate can be removed again
            // after deactivation.
            Action<McpDefinition> onAdded = definition => added.Add(definition.Id);
            McpDefinitions.Instance.OnMcpDefinitionAdded += onAdded;
            var addIn = new AddInServer();
            addIn.Activate(new AddInSiteObject(HostThread.Application), true);
            addIn.Deactivate();
            McpDefinitions.Instance.OnMcpDefinitionAdded -= onAdded;
            Assert.Empty(added);
        }

        [Fact]
        public void WithASession_ThePanelsThemeFollowsTheHostsTheme_UntilDeactivation()
        {
            HostThread.Start();
            ApplicationObject app = HostThread.Application;
            var addIn = new AddInServer();
            CallbackInterface panel = NewPanelCallback();
            // The session id is set before Activate, because the session-dependent setup is what
            // this test checks.
            app.ADPSessionId = "p015-session";
            try
            {
                // Under mono the activation stops at the panel's window (WPF), after the theme is hooked.
                addIn.Activate(new AddInSiteObject(app), true);
                // Under the host's starting theme the panel reports "light-gray", and after
                // DarkTheme it reports "dark-blue".
                Assert.Equal("light-gray", Theme(panel));
                app.ChangeTheme("DarkTheme");
                Assert.Equal("dark-blue", Theme(panel));
                addIn.Deactivate();
                // After Deactivate, switching back to LightTheme leaves the colour at "dark-blue".
                // This shows that the theme hook was removed.
                app.ChangeTheme("LightTheme");
                Assert.Equal("dark-blue", Theme(panel));
            }
            finally
            {
                app.ADPSessionId = "";
            }
        }

        [Fact]
        public void HelpOnThePanel_ShowsItsTopicAsHandled_AndHelpOnAnotherWindowIsLeftToTheHost()
        {
            HostThread.Start();
            ApplicationObject app = HostThread.Application;
            var addIn = new AddInServer();
            app.ADPSessionId = "p015-help";
            try
            {
                // Under mono the activation stops at the panel's window (WPF): the window is added and the help hooked
                // here as the panel's Create and the rest of the activation do.
                addIn.Activate(new AddInSiteObject(app), true);
                var windows = (DockableWindowsObject)app.UserInterfaceManager.DockableWindows;
                DockableWindow panel = windows.Add("F4BF6CE6-4EEC-4452-B66C-523317869690", "AutodeskAssistantPanel", "Assistant");
                DockableWindow other = windows.Add("p015-other", "P015Other", "Other");
                // This runs after both windows exist, so the help hook can tell the panel's window
                // apart from the other one.
                typeof(AddInServer).GetMethod("_RegisterContextHelp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addIn, null);
                var events = (DockableWindowsEventsObject)windows.Events;
                Assert.Equal(HandlingCodeEnum.kEventHandled, events.Help(panel));
                Assert.Contains("AutodeskAssistantHelp::1000", ((HelpManagerObject)app.HelpManager).ShownTopics);
                Assert.Equal(HandlingCodeEnum.kEventNotHandled, events.Help(other));
                addIn.Deactivate();
            }
            finally
            {
                app.ADPSessionId = "";
            }
        }

        [Fact]
        public void McpExecute_ReachesTheRegisteredServer_AsWriteMessageDoes_AndAnUnknownServerGetsAnEmptyAnswer()
        {
            HostThread.Start();
            var server = new EchoServer();
            InvMcpFramework.RegisterMcpServer("p015.echo", "Echo", server);
            try
            {
                CallbackInterface panel = NewPanelCallback();
                const string call = "{\"jsonrpc\":\"2.0\",\"id\":\"c-1\",\"method\":\"tools/call\",\"params\":{\"name\":\"echo\",\"arguments\":{\"a\":1}}}";
                // The echo tool's text is its arguments written as a JSON string, so the quotes
                // inside are escaped. The call's id "c-1" is carried into the reply unchanged.
                const string reply = "{\"jsonrpc\":\"2.0\",\"id\":\"c-1\",\"result\":{\"content\":[{\"type\":\"text\",\"text\":\"{\\\"a\\\":1}\"}]}}";

                // The payload wraps the JSON-RPC call under mcpServers, keyed by the id the server
                // was registered with.
                Assert.Equal(0, panel.HandleMessageFromUI("panel-1", "mcpExecute", JsonValue.FromJsonString("{\"mcpServers\":{\"p015.echo\":" + call + "}}"), out JsonValue answer));
                Assert.Equal(reply, answer.GetJsonString());
                Assert.Equal("c-1", server.LastCallId);

                // WriteMessage takes the same wrapped string and must give the same reply text as
                // the mcpExecute message.
                Assert.Equal(0, ((IAssistantTransportAbstraction)panel).WriteMessage("{\"mcpServers\":{\"p015.echo\":" + call + "}}", out string written));
                Assert.Equal(reply, written);

                // A server id that nobody registered still returns 0, and the answer is the empty
                // object "{}".
                Assert.Equal(0, panel.HandleMessageFromUI("panel-1", "mcpExecute", JsonValue.FromJsonString("{\"mcpServers\":{\"p015.none\":" + call + "}}"), out answer));
                Assert.Equal("{}", answer.GetJsonString());
            }
            finally
            {
                InvMcpFramework.UnregisterMcpServer("p015.echo");
            }
        }

        [Fact]
        public void BuildAvailableMcpServers_ListsTheRegisteredServersForThePanel()
        {
            InvMcpFramework.RegisterMcpServer("p015.echo", "Echo", new EchoServer());
            InvMcpFramework.RegisterHttpMcpServer("p015.web", "Web", "http://127.0.0.1:1/mcp", needIdToken: true);
            try
            {
                MethodInfo build = AddIn.GetType("Autodesk.Inventor.AssistantAddin.Adaptors.AssistantUtil").GetMethod("BuildAvailableMcpServers");
                string servers = ((JsonValue)build.Invoke(null, null)).GetJsonString();
                Assert.StartsWith("{\"mcpServers\":{", servers);
                // An in-process server is listed with its title only. Contains is used, so any
                // other registered servers do not affect the check.
                Assert.Contains("\"p015.echo\":{\"title\":\"Echo\"}", servers);
                // An HTTP server is listed with url, title and need_id_token, in that order.
                Assert.Contains("\"p015.web\":{\"url\":\"http://127.0.0.1:1/mcp\",\"title\":\"Web\",\"need_id_token\":true}", servers);
            }
            finally
            {
                InvMcpFramework.UnregisterMcpServer("p015.echo");
                InvMcpFramework.UnregisterMcpServer("p015.web");
            }
        }
    }
}
