namespace AsmTools.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using AssemblyBonusTools;
    using Host;
    using Inventor;
    using Application = System.Windows.Forms.Application;

    /// <summary>
    /// The host as Host.exe starts it (its main window, the add-in activated, the command loop) with a folder of
    /// its own. Modal windows are answered while they are shown: a form by the next queued action, a message box
    /// (its text kept in Messages) by its button named in MessageAnswer.
    /// </summary>
    public sealed class AsmSession : IDisposable
    {
        public readonly ApplicationObject App = new ApplicationObject { MainFrameHWND = MainFrame.Create() };
        public readonly StandardAddInServer AddIn = new StandardAddInServer();
        public readonly StringWriter Output = new StringWriter();
        public readonly List<string> Messages = new List<string>();
        public readonly Queue<Action<Form>> Dialogs = new Queue<Action<Form>>();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "asmtools-" + Guid.NewGuid().ToString("N"));
        public string MessageAnswer = "OK";
        private readonly CommandLoop m_loop;
        private readonly Timer m_timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> m_answered = new HashSet<Form>();

        public AsmSession()
        {
            // The per-user preference file of the add-in's forms goes into the session's folder.
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
            Directory.CreateDirectory(Folder);
            AddIn.Activate(new AddInSiteObject(App), true);
            m_loop = new CommandLoop(App, new List<ApplicationAddInServer> { AddIn }, Output);
            m_timer.Tick += (sender, e) => Answer();
            m_timer.Start();
        }

        public string this[string file] => Path.Combine(Folder, file);

        public AssemblyDocument Assembly => (AssemblyDocument)App.ActiveDocument;

        /// <summary>Typed commands, one a line; "{dir}" is the session's folder.</summary>
        public void Run(string commands) => m_loop.Run(new StringReader(commands.Replace("{dir}", Folder)));

        /// <summary>Saved parts of these names, then a new assembly that places them in that order.</summary>
        public void Assemble(params string[] parts) =>
            Run(string.Join("\n", parts.Distinct().Select(p => "new part\nsave {dir}/" + p + ".ipt")) + "\nnew assembly\n" + string.Join("\n", parts.Select(p => "place {dir}/" + p + ".ipt")));

        public string[] Names(ComponentOccurrences occurrences) => occurrences.Cast<ComponentOccurrence>().Select(o => o.Name).ToArray();

        public static T Open<T>(string name) where T : Form => (T)Application.OpenForms.Cast<Form>().Single(f => f.Name == name);

        public static void Click(Form form, string button) => ((Button)form.Controls.Find(button, true).Single()).PerformClick();

        private void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && m_answered.Add(f)).ToList())
            {
                // Answered after this tick: what the answer opens must find the timer free.
                var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                Action<Form> answer = text == null ? Dialogs.Dequeue()
                    : f => f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == MessageAnswer).PerformClick();
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(form));
                }
                form.BeginInvoke((MethodInvoker)(() => answer(form)));
            }
        }

        public void Dispose()
        {
            m_timer.Stop();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
            AddIn.Deactivate();
            Directory.Delete(Folder, true);
        }
    }
}
