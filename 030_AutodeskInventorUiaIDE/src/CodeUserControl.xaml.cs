/*
 * Code-list control that turns user and debugger actions into changes on Script's lines: toggling
 * breakpoints, moving the instruction pointer and copying the selected line. Breakpoint and IP
 * rules come from CodeParser, which MainWindow sets per file type before loading. Each public
 * method swallows any exception, so a missing selection, parser or debugger makes the call do
 * nothing.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Autodesk.Inventor.UiaIDE
{
    /// <summary>
    /// CodeUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class CodeUserControl : UserControl
    {
        public CodeUserControl()
        {
            InitializeComponent();
            // The list binds to CodeLines of the loaded script.
            DataContext = Script.Instance;
        }

        internal ICodeParser CodeParser { get; set; }

        public void ToggleBreakpoint()
        {
            try
            {
                // SelectedIndex is -1 with nothing selected; the indexer then throws and the empty
                // catch turns the toggle into a no-op.
                var line = Script.Instance.CodeLines[CodeBox.SelectedIndex];
                if (!CodeParser.CanToggleBreakPoint(line))
                {
                    return;
                }
                line.HasBreakPoint = !line.HasBreakPoint;
            }
            catch { }
        }

        public void MoveIPToCur()
        {
            try
            {
                CodeLine curLine = CodeBox.SelectedItem as CodeLine;
                if (!curLine.IsExecutable)
                {
                    return;
                }

                // The debugger decides where the pointer actually lands; the control then marks
                // whichever source it returns, not necessarily the selected line.
                var source = ModuleInterface.DebuggerEvent.MoveIPTo(curLine.Source);
                SetIP(source);
            }
            catch { }
        }

        public void SetIP(object source)
        {
            try
            {
                CodeLine curLine = CodeParser.SetIP(source, Script.Instance.CodeLines);
                // Only executable lines are scrolled to and selected, so the selection stays put
                // when the pointer lands on any other line.
                if (curLine!=null && curLine.IsExecutable)
                {
                    CodeBox.ScrollIntoView(curLine);
                    CodeBox.SelectedItem = curLine;
                }
            }
            catch { }
        }

        public void SetIPToFirstExecutable()
        {
            try
            {
                // Goes to Script directly rather than through CodeParser, so the parser's rules do
                // not apply here.
                var line = Script.Instance.MoveIPToFirstExecutable();
                if (line != null)
                {
                    CodeBox.ScrollIntoView(line);
                    CodeBox.SelectedItem = line;
                }
            }
            catch { }
        }

        public void OnDone()
        {
            try
            {
                // Passing null clears the pointer without setting a new one.
                CodeParser.SetIP(null, Script.Instance.CodeLines);
            }
            catch { }
        }


        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (CodeBox.SelectedItem==null)
            {
                return;
            }

            Clipboard.SetText((CodeBox.SelectedItem as CodeLine).Code);
            e.Handled = true;
        }

        private void Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CodeBox.SelectedItem != null;
            e.Handled = true;
        }
    }
}
