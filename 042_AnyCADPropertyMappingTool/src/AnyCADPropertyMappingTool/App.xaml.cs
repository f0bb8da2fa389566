/*
 * Starts the application: it clears the DLL search directory and exits at once if another process
 * with the same name is running. Otherwise it parses the command-line arguments into a
 * CommandLineParameter and opens MainWindow with it, passing the optional language and CAD format
 * to the window.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;

namespace AnyCADPropertyMappingTool
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [DllImport("Kernel32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetDllDirectory(string lpPathName);

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // remove the current directory from the DLL search path
            SetDllDirectory("");

            // prevent App from multiple instances
            // if another instance is already running, kill the current one
            Process currentRunningProcess = Process.GetCurrentProcess();
            // The list includes this process itself, so a length above one means at least one
            // other process with the same name exists.
            Process[] processes = Process.GetProcessesByName(currentRunningProcess.ProcessName);
            CommandLineParameter commandLineParameter;
            if (processes.Length > 1)
            {
                currentRunningProcess.Kill();
                return;
            }
            else
            {
                commandLineParameter = new CommandLineParameter();
                if (e.Args.Length != 0)
                {

                    // The resource prefixes and each argument are both upper-cased, so the prefix
                    // match ignores case and the stored values come out upper-case. For example,
                    // the language prefix followed by '=' and chs stores CHS.
                    string languageString = AnyCADPropertyMappingTool.Properties.Resources.CMDLanguageFormat.ToUpper();
                    string formatString = AnyCADPropertyMappingTool.Properties.Resources.CADFormat.ToUpper();
                    foreach (string argument in e.Args)
                    {
                        string temp = argument.ToUpper();
                        if (temp.StartsWith(languageString))
                        {
                            string[] param = temp.Split('=');
                            // An argument is accepted only if it has exactly one '='. With no '='
                            // or with several, the field is left unchanged and the argument falls
                            // through to the format check.
                            if (param.Length == 2)
                            {
                                commandLineParameter.Language = param[1];
                                continue;
                            }
                        }

                        if (temp.StartsWith(formatString))
                        {
                            string[] param = temp.Split('=');
                            if (param.Length == 2)
                            {
                                commandLineParameter.Format = param[1];
                            }
                        }
                    }


                }
            }

            MainWindow window = new MainWindow(commandLineParameter);
            window.Show();
        }
    }
}
