/*
 * Debugger window hosting the code list (CodeBox): it loads a script file, picks a parser by file
 * extension and relays command actions to the debugger through ModuleInterface.DebuggerEvent. Run
 * and StepInto disable the window while the debugger works; the callbacks SetIP,
 * SetIPToFirstExecutable, OnError and OnDone, invoked by ModuleInterface on this window's thread,
 * update the pointer and enable it again.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Autodesk.Inventor.UiaIDE
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        public void LoadFile(string file)
        {
            // The parser is chosen before the lines load; for an unsupported extension a message
            // is shown, CodeParser keeps its previous value and the file still loads.
            _Setup(file);
            Script.Instance.LoadCodeFile(file);
            Title = file;
        }

        public void SetIP(object source)
        {
            CodeBox.SetIP(source);
            IsEnabled = true;
        }

        public void SetIPToFirstExecutable()
        {
            CodeBox.SetIPToFirstExecutable();
            IsEnabled = true;
        }

        public void OnError(object source)
        {
            CodeBox.SetIP(source);
            IsEnabled = true;
        }

        public void OnDone()
        {
            CodeBox.OnDone();
            IsEnabled = true;
        }
        private void ToggleBreakpoint_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CodeBox.ToggleBreakpoint();
        }


        private void Run_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Disabled only when a debugger is registered to take the command; it stays disabled
            // until a callback re-enables the window.
            IsEnabled = ModuleInterface.DebuggerEvent == null;
            _FireDebuggerEvent(ev =>
            {
                ev.Run();
            });
        }

        private void StepInto_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IsEnabled = ModuleInterface.DebuggerEvent == null;
            _FireDebuggerEvent(ev =>
            {
                ev.StepInto();
            });
        }

        private void Restart_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Unlike Run and StepInto, Restart leaves the window enabled.
            _FireDebuggerEvent(ev =>
            {
                ev.Restart();
            });
        }

        private void MoveIPTo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CodeBox.MoveIPToCur();
        }

        private void _FireDebuggerEvent(Action<IIDEEventInterface> action)
        {
            if (ModuleInterface.DebuggerEvent !=null)
            {
                // Reactivates the host application's window first, when the debugger allows it,
                // before the debugger acts.
                ModuleInterface.PreAccessDebugger();
                action.Invoke(ModuleInterface.DebuggerEvent);
            }
        }


        private void _Setup(string file)
        {
            try
            {
                // Lower-casing makes the match case-insensitive, e.g. "Case.UIC" gives ".uic" and
                // a UiaCodeParser.
                var ext = System.IO.Path.GetExtension(file).ToLower();
                if (ext == ".tf")
                {
                    CodeBox.CodeParser = new UiaIDE.SCRIPT.ScriptCodeParser();
                }
                else if(ext == ".uic")
                {
                    CodeBox.CodeParser = new UiaIDE.UIA.UiaCodeParser();
                }
                else
                {
                    throw new NotImplementedException("The Script File Extension is not supported: " + file + "\nCurrently we support .tf, .uic");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Initialization Failed", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }
    }
}
