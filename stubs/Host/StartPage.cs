// Stand-in for the CAD host program: the start page. `start-page` creates it through the start-page browser
// factory; with a word after it the host plays the part of the page and of the browser around it:
// `start-page call <method> [args]` calls a method of the page's inventorHost object, `start-page login <args>` and
// `start-page logout` push the sign-in state, `start-page popup <disposition> <url>` is the page asking for a new
// window. After each the browser stand-in's new journal lines are printed.
namespace Host
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using Autodesk.Inventor.AppHome;
    using Autodesk.Inventor.WebBrowser;
    using Inventor;

    public class StartPage
    {
        private const string PageObjectName = "inventorHost";
        private readonly Application m_application;
        private readonly TextWriter m_output;
        private ManagedWebBrowser m_browser;
        private int m_printed;

        public StartPage(Application application, TextWriter output)
        {
            m_application = application;
            m_output = output;
        }

        public void Execute(string argument)
        {
            string[] words = argument.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length == 0 ? "" : words[0];
            string rest = words.Length > 1 ? words[1].Trim() : "";
            if (verb.Length == 0)
            {
                Create();
            }
            else if (m_browser == null)
            {
                throw new InvalidOperationException("no start page: type start-page first");
            }
            else if (verb == "call")
            {
                CallPage(rest);
            }
            else if (verb == "login" || verb == "logout")
            {
                int before = m_browser.Browser.Journal.Count;
                m_browser.PushString(verb == "login" ? "onLoggedIn" : "onLoggedOut", rest);
                // The login is told to the page only after the analytics id has come back.
                if (!MainFrame.Wait(() => m_browser.Browser.Journal.Count > before, TimeSpan.FromSeconds(30)))
                {
                    m_output.WriteLine("the page was told nothing");
                }
            }
            else if (verb == "popup")
            {
                string[] popup = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                var disposition = (WindowOpenDisposition)Enum.Parse(typeof(WindowOpenDisposition), popup[0]);
                bool handled = m_browser.Browser.RequestEventsHandler.OnBeforePopup(popup.Length > 1 ? popup[1] : "", "", true, disposition);
                m_output.WriteLine(handled ? "popup handled by the host" : "popup left to the browser");
            }
            else
            {
                m_output.WriteLine("unknown start-page command: " + verb);
            }
            PrintJournal();
        }

        private void Create()
        {
            var factory = new AppHomeManagedWebBrowserFactory(EWebBrowserImplementationType.WebView2);
            m_browser = (ManagedWebBrowser)factory.CreateManagedWebBrowser();
            m_printed = 0;
            var calls = new StartPageCalls(m_application, m_output);
            m_browser.RegisterCallHandler(calls);
            m_browser.RegisterRequestEventsHandler(calls);
            m_browser.Initialize();
            m_browser.PushString("LoadQueryString", "theme=light");
            m_browser.Load(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppHome", "index.html")).AbsoluteUri);
        }

        private void CallPage(string call)
        {
            string[] words = call.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            object pageObject = m_browser.Browser.HostObjects[PageObjectName];
            MethodInfo method = pageObject.GetType().GetMethod(words[0])
                                ?? throw new ArgumentException(PageObjectName + " has no method " + words[0]);
            ParameterInfo[] parameters = method.GetParameters();
            string[] values = parameters.Length == 0 || words.Length < 2 ? new string[0]
                : words[1].Split(new[] { ' ' }, parameters.Length, StringSplitOptions.RemoveEmptyEntries);
            object[] arguments = parameters.Select((p, i) => i < values.Length
                ? Convert.ChangeType(values[i], p.ParameterType, CultureInfo.InvariantCulture)
                : p.HasDefaultValue ? p.DefaultValue : throw new ArgumentException(words[0] + " takes " + parameters.Length + " argument(s)")).ToArray();
            object result;
            try
            {
                result = method.Invoke(pageObject, arguments);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
            if (method.ReturnType != typeof(void))
            {
                m_output.WriteLine("page got " + result);
            }
        }

        private void PrintJournal()
        {
            var journal = m_browser?.Browser.Journal;
            for (; journal != null && m_printed < journal.Count; m_printed++)
            {
                m_output.WriteLine("browser: " + journal[m_printed]);
            }
        }
    }
}
