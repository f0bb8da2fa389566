namespace Commands.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Pipes;
    using System.Windows.Forms;
    using Autodesk.InventorAddins.Common;
    using Host;
    using Inventor;
    using iLogic.Utility;
    using Xunit;

    [AddinCommand("Ask")]
    public class AskCommand : SimpleCommand
    {
        /// <summary>
        /// Static so the test can read the answer once the command has run inside the loop. It is
        /// never reset, so each test must set it through a prompt before asserting.
        /// </summary>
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
            // Set before the button is built, since the AskCommand constructor reads this static
            // to get its application.
            var application = P004_CommandFrameworkTests.Application = new ApplicationObject();
            PromptUtil.Application = application;
            new Autodesk.InventorAddins.Common.Button(new TestFactory(typeof(AskCommand)), "{client}", application.CommandManager.ControlDefinitions, true);
            var output = new StringWriter();

            // "maybe" is not one of the buttons, so the prompt lists the choices again and waits.
            // The next line, "no", gives DialogResult.No, and the end of input stops the loop.
            new CommandLoop(application, new List<ApplicationAddInServer>(), output).Run(new StringReader("run iLogic.Ask\nmaybe\nno\n"));

            Assert.Contains("prompt iLogic: Delete the rule? [yes no]", output.ToString());
            Assert.Contains("answer one of: yes no", output.ToString());
            Assert.Equal(DialogResult.No, AskCommand.Answer);
        }

        [Fact]
        public void APromptRaisedByAClickWhileTheLoopAwaitsALine_TakesTheFirstAnswer()
        {
            var application = new ApplicationObject();
            PromptUtil.Application = application;
            var output = new StringWriter();
            // The pipe is empty until the click writes to it. So the loop is blocked waiting for a
            // line when the prompt comes up, and the prompt has to take that line.
            var pipe = new AnonymousPipeServerStream(PipeDirection.Out);
            var typed = new StreamWriter(pipe);
            DialogResult answer = DialogResult.None;
            using var form = new Form();
            var ask = new System.Windows.Forms.Button();
            ask.Click += (sender, e) =>
            {
                // The user clicks, then types the answer and ends the session.
                typed.Write("no\nquit\n");
                // Closing the writer ends the loop's input after "quit", so Run returns.
                typed.Close();
                try
                {
                    answer = PromptUtil.ShowPrompt("Delete the rule?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                catch (System.InvalidOperationException)
                {
                }
            };
            form.Controls.Add(ask);
            form.Show();
            // A WinForms timer ticks on the UI thread once Run is waiting. It is stopped before
            // clicking so the click happens only once.
            var click = new Timer { Interval = 100 };
            click.Tick += (sender, e) =>
            {
                click.Stop();
                ask.PerformClick();
            };
            click.Start();

            new CommandLoop(application, new List<ApplicationAddInServer>(), output).Run(new StreamReader(new AnonymousPipeClientStream(PipeDirection.In, pipe.ClientSafePipeHandle)));

            Assert.Equal(DialogResult.No, answer);
            // "no" must be used as the answer, never read back by the loop as a command.
            Assert.DoesNotContain("unknown command", output.ToString());
        }
    }
}
