namespace Commands.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using Autodesk.InventorAddins.Common;
    using Host;
    using Inventor;
    using iLogic.Utility;
    using Xunit;

    [AddinCommand("Ask")]
    public class AskCommand : SimpleCommand
    {
        public static DialogResult Answer;

        public AskCommand() : base(P004_CommandFrameworkTests.Application) { }

        protected override void OnExecute() => Answer = PromptUtil.ShowPrompt("Delete the rule?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
    }

    [Collection("host")]
    public class P004_PromptTests
    {
        [Fact]
        public void ShowPrompt_AsksThroughTheHostsPromptAndReturnsTheAnswer()
        {
            var application = P004_CommandFrameworkTests.Application = new ApplicationObject();
            PromptUtil.Application = application;
            new Autodesk.InventorAddins.Common.Button(new TestFactory(typeof(AskCommand)), "{client}", application.CommandManager.ControlDefinitions, true);
            var output = new StringWriter();

            new CommandLoop(application, new List<ApplicationAddInServer>(), output).Run(new StringReader("run iLogic.Ask\nmaybe\nno\n"));

            Assert.Contains("prompt iLogic: Delete the rule? [yes no]", output.ToString());
            Assert.Contains("answer one of: yes no", output.ToString());
            Assert.Equal(DialogResult.No, AskCommand.Answer);
        }
    }
}
