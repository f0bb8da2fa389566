// The tests' host: the host stand-in's application with the iLogic add-in activated, its external rule folder, and a hand
// on the dialogs that a command shows (found when shown, looked at, then closed or answered). The tests of the iLogic core,
// its forms and the parts that call it link it: they reach the core as the program makes it.

namespace ILogicAddin.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Inventor;
    using Xunit;

    internal sealed class AddinHost : IDisposable
    {
        private readonly System.Threading.SynchronizationContext m_context = System.Threading.SynchronizationContext.Current;

        internal AddinHost(params string[] externalRules)
            : this(new ApplicationObject(), externalRules)
        {
        }

        internal AddinHost(ApplicationObject application, params string[] externalRules)
        {
            Application = application;
            Folder = Path.Combine(Path.GetTempPath(), "iLogicAddinTests", Guid.NewGuid().ToString("N"));
            RuleFolder = Path.Combine(Folder, "Rules");
            Directory.CreateDirectory(RuleFolder);
            foreach (string rule in externalRules)
            {
                int bar = rule.IndexOf('|');
                System.IO.File.WriteAllText(Path.Combine(RuleFolder, rule.Substring(0, bar)), rule.Substring(bar + 1));
            }
            Application.iLogicOptions.ExternalRuleDirectories = new[] { RuleFolder };
            Server.Activate(new AddInSiteObject(Application), true);
        }

        internal ApplicationObject Application { get; }
        internal iLogic.StandardAddInServer Server { get; } = new iLogic.StandardAddInServer();
        internal Autodesk.iLogic.Interfaces.IiLogicAutomation Api => Server.ExternalApi;
        internal Autodesk.iLogic.Core.iLogicCentral Central => Autodesk.iLogic.Core.iLogicCentral.Instance;
        internal string Folder { get; }
        internal string RuleFolder { get; }

        internal ButtonDefinitionObject Button(string name) => (ButtonDefinitionObject)Application.CommandManager.ControlDefinitions[name];

        internal void Run(string name) => Button(name).Execute();

        internal string PathOf(string name) => Path.Combine(Folder, name);

        internal PartDocument NewPart(params (string name, double value, string units)[] parameters)
        {
            var doc = (PartDocument)Application.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            foreach (var (name, value, units) in parameters)
                doc.Parameters.UserParameters.AddByValue(name, value, units);
            return doc;
        }

        /// <summary>The texts of a dialog and of all its controls, depth first.</summary>
        internal static string[] Texts(Control control) =>
            control.Controls.Cast<Control>().SelectMany(Texts).Prepend(control.Text).ToArray();

        /// <summary>The texts of a dialog and of all its controls, a line each.</summary>
        internal static string TextOf(Control control) => string.Join("\n", Texts(control));

        /// <summary>While the action runs, each modal dialog shown (the top one) is looked at (then closed, unless the look closes it); their titles are returned.</summary>
        internal static System.Collections.Generic.List<string> WhenShown<T>(Action<T> look, Action action) where T : Form
        {
            var titles = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = System.Windows.Forms.Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && f.Modal);
                if (form != null)
                {
                    timer.Stop();
                    titles.Add(form.Text);
                    try
                    {
                        look(form);
                    }
                    finally
                    {
                        if (!form.IsDisposed && form.Visible)
                            form.Close();
                        timer.Start();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return titles;
        }

        /// <summary>Its last step releases the application as a COM object, which the host stand-in's is not (as Host.exe reports).</summary>
        internal void Deactivate()
        {
            if (!m_deactivated)
            {
                m_deactivated = true;
                Assert.Throws<ArgumentException>(() => Server.Deactivate());
            }
        }

        private bool m_deactivated;

        public void Dispose()
        {
            Deactivate();
            ForgetTheProcessWideParts();
            // The add-in's controls installed WinForms' context on the test's thread, which nothing pumps: the test runner's
            // own continuations would wait on it for ever.
            System.Threading.SynchronizationContext.SetSynchronizationContext(m_context);
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The add-in makes its rule browser and its external-rule and global-form buttons once a process, as the host has one
        /// application; each test's host is another application, so after a test they start anew, as in a new host session.
        /// </summary>
        private static void ForgetTheProcessWideParts()
        {
            const System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;
            Type browser = typeof(iLogic.StandardAddInServer).Assembly.GetType("iLogic.IlogicBrowserTreeEditDialog");
            ((Form)browser.GetField("_browserDialog", Hidden).GetValue(null))?.Dispose();
            browser.GetField("_browserDialog", Hidden).SetValue(null, null);
            browser.GetField("_dialogIsInWindow", Hidden).SetValue(null, false);
            foreach (string name in new[] { "ExternalRulesButtonManager", "GlobalFormsButtonManager" })
            {
                Type type = typeof(iLogic.StandardAddInServer).Assembly.GetType("iLogic.CustomButtonDefinition." + name);
                object manager = type.GetField("_instance", Hidden).GetValue(null);
                if (manager != null)
                {
                    type.GetField("_doneCreate", Hidden).SetValue(manager, false);
                    ((System.Collections.IDictionary)type.GetField("_buttonDefinitionMap", Hidden).GetValue(manager)).Clear();
                }
            }
        }
    }
}
