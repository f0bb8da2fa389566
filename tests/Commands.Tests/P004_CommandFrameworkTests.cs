namespace Commands.Tests
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Autodesk.InventorAddins.Common;
    using Host;
    using Inventor;
    using Xunit;

    /// <summary>
    /// "Count" becomes the button "iLogic.Count". IconRes "CountIcon" finds the "CountIcon_16"
    /// resource, which gives the standard icon; no large icon resource exists, so LargeIcon stays
    /// null.
    /// </summary>
    [AddinCommand("Count", IconRes = "CountIcon")]
    public class CountCommand : SimpleCommand
    {
        /// <summary>
        /// Static because the framework builds the command itself. Each test resets it before
        /// running.
        /// </summary>
        public static int Runs;

        /// <summary>
        /// The framework calls this parameterless constructor, so the application comes from the
        /// static field set by the test class.
        /// </summary>
        public CountCommand() : base(P004_CommandFrameworkTests.Application) { }

        protected override void OnExecute() => Runs++;
    }

    [AddinCommand("Pick")]
    public class PickCommand : InteractiveCommand
    {
        public static List<string> Seen = new List<string>();

        public PickCommand() : base(P004_CommandFrameworkTests.Application) { }

        protected override void OnActivate() => Seen.Add("activate");
        protected override void OnSuspend() => Seen.Add("suspend");
        protected override void OnResume() => Seen.Add("resume");
        protected override void OnTerminate() => Seen.Add("terminate");
    }

    public class TestFactory : CommandFactory
    {
        public TestFactory(System.Type commandType, bool enabled = true) : base(commandType)
        {
            Enabled = enabled;
            // Commands and icons read from the same dictionary. Names follow
            // "<command>_DisplayName", "<command>_Description" and "<icon>_16".
            CommandResourceManager = IconResourceManager = new TestResources(new Dictionary<string, object>
            {
                ["Count_DisplayName"] = "Count",
                ["Count_Description"] = "Counts its runs",
                ["CountIcon_16"] = new Icon(SystemIcons.Application, 16, 16),
                ["Pick_DisplayName"] = "Pick",
            });
        }

        public bool Enabled { get; set; }

        /// <summary>
        /// The host only sees a change of Enabled after UpdateCommandState is called.
        /// </summary>
        public override bool CommandIsEnabled => Enabled;
    }

    [Collection("host")]
    public class P004_CommandFrameworkTests
    {
        /// <summary>
        /// Static so the commands can reach it. Every test instance replaces it, and the "host"
        /// collection keeps these tests from running in parallel.
        /// </summary>
        public static ApplicationObject Application;

        public P004_CommandFrameworkTests()
        {
            Application = new ApplicationObject();
        }

        private string Session(string commands)
        {
            var output = new StringWriter();
            // Runs one command per line; "commands" lists each definition tab-separated with its
            // name, display name, description and icon mark.
            new CommandLoop(Application, new List<ApplicationAddInServer>(), output).Run(new StringReader(commands));
            return output.ToString();
        }

        [Fact]
        public void AddinCommand_BecomesAHostButton_AndRunExecutesIt()
        {
            new Button(new TestFactory(typeof(CountCommand)), "{client}", Application.CommandManager.ControlDefinitions, true);
            CountCommand.Runs = 0;

            string output = Session("commands\nrun iLogic.Count\n");

            Assert.Contains("iLogic.Count\tCount\tCounts its runs\t(icon)", output);
            Assert.Contains("ran iLogic.Count", output);
            Assert.Equal(1, CountCommand.Runs);
            var button = (ButtonDefinitionObject)Application.CommandManager.ControlDefinitions["iLogic.Count"];
            Assert.Equal(CommandTypesEnum.kQueryOnlyCmdType, button.Classification);
            Assert.IsType<PictureDisp>(button.StandardIcon);
            Assert.Null(button.LargeIcon);
        }

        [Fact]
        public void CommandRefusedByItsEnabledCheck_DoesNotRun()
        {
            var factory = new TestFactory(typeof(CountCommand), enabled: false);
            new Button(factory, "{client}", Application.CommandManager.ControlDefinitions, true);
            CountCommand.Runs = 0;

            factory.UpdateCommandState();
            string refused = Session("run iLogic.Count\n");
            factory.Enabled = true;
            factory.UpdateCommandState();
            string ran = Session("run iLogic.Count\n");

            Assert.Contains("iLogic.Count is disabled", refused);
            Assert.Contains("ran iLogic.Count", ran);
            Assert.Equal(1, CountCommand.Runs);
        }

        [Fact]
        public void InteractiveCommand_StartsReceivesEventsAndTerminates()
        {
            InteractiveCommand.Activate(Application);
            new Button(new TestFactory(typeof(PickCommand)), "{client}", Application.CommandManager.ControlDefinitions, true);
            PickCommand.Seen.Clear();
            var commandManager = (CommandManagerObject)Application.CommandManager;

            Session("run iLogic.Pick\n");
            // With no document open the interactive command does not start, so no event is seen.
            Assert.Empty(PickCommand.Seen);

            Session("new part\nrun iLogic.Pick\n");
            InteractionEventsObject interaction = commandManager.ActiveInteraction;
            // Suspending and then resuming records "suspend" and "resume" in that order.
            interaction.Suspend(true);
            interaction.Suspend(false);
            var howTo = new NameValueMapObject();
            howTo.Add("HelpContext", "HowTo");
            // A help request in the HowTo context is handled by showing the iLogic overview topic.
            Assert.Equal(HandlingCodeEnum.kEventHandled, interaction.Help(howTo));
            commandManager.StopActiveCommand();

            Assert.Equal(new[] { "activate", "suspend", "resume", "terminate" }, PickCommand.Seen);
            Assert.EndsWith("::/iLogic_Overview.htm", ((HelpManagerObject)Application.HelpManager).ShownTopics.Single());
            // Once the command stops, the host's active command falls back to the select command.
            Assert.Equal("AppSelectNorthwestArrowCmd", commandManager.ActiveCommand);
            InteractiveCommand.Deactivate();
        }

        [Fact]
        public void InteractiveCommand_EndedWhileADocumentCloses_FinishesAfterTheClose()
        {
            InteractiveCommand.Activate(Application);
            new Button(new TestFactory(typeof(PickCommand)), "{client}", Application.CommandManager.ControlDefinitions, true);
            PickCommand.Seen.Clear();
            Session("new part\nrun iLogic.Pick\n");
            // The stop is requested while the document is still closing. "terminate" must come
            // only after "closing", that is after the close finishes.
            Application.ApplicationEvents.OnCloseDocument += (Inventor._Document d, string n, EventTimingEnum t, NameValueMap c, out HandlingCodeEnum h) =>
            {
                h = HandlingCodeEnum.kEventNotHandled;
                if (t == EventTimingEnum.kBefore)
                {
                    Application.CommandManager.StopActiveCommand();
                    PickCommand.Seen.Add("closing");
                }
            };

            Application.ActiveDocument.Close();

            Assert.Equal(new[] { "activate", "closing", "terminate" }, PickCommand.Seen);
            InteractiveCommand.Deactivate();
        }
    }
}
