// Stand-in for the CAD host program: the user's pick of an occurrence, the file dialog's answer, and the windows that
// stay responsive while the next line is awaited.
namespace Host
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Inventor;

    public partial class CommandLoop
    {
        private TextReader m_pendingInput;
        private Task<string> m_pendingLine;

        /// <summary>
        /// `select Sub:1/Part:1`: the user picks that occurrence of the active assembly (a path goes down through
        /// sub-assemblies): the running command's selection takes it, else the document's select set.
        /// </summary>
        private void SelectOccurrence(string path)
        {
            var assembly = (AssemblyDocument)m_application.ActiveDocument;
            ComponentOccurrence occurrence = null;
            System.Collections.IEnumerable level = assembly.ComponentDefinition.Occurrences;
            foreach (string name in path.Split('/'))
            {
                occurrence = level.Cast<ComponentOccurrence>().FirstOrDefault(o => o.Name == name) ?? throw new ArgumentException("no occurrence " + name);
                level = occurrence.SubOccurrences;
            }
            m_output.WriteLine((m_application.Pick(occurrence) ? "selected " : "refused ") + path);
        }

        /// <summary>The host's file dialog: shows its title, filter and proposed name and takes the file (or several,
        /// joined by "|") from the next input line; an empty line or "cancel" cancels it; "options" presses its Options button
        /// (when it has one) and asks again.</summary>
        private string ChooseFile(TextReader input, FileDialogObject dialog)
        {
            m_output.WriteLine("file dialog " + dialog.DialogTitle + " [" + dialog.Filter + "] " + dialog.FileName);
            string answer = (ReadLine(input) ?? "").Trim();
            if (answer == "options")
            {
                m_output.WriteLine(dialog.PressOptions() ? "options pressed" : "the dialog has no options");
                return ChooseFile(input, dialog);
            }
            return answer.Length == 0 || answer == "cancel" ? "" : string.Join("|", answer.Split('|').Select(Path.GetFullPath));
        }

        /// <summary>The next input line; while it is awaited, the add-ins' open windows take their input and the main
        /// thread the work posted to it. One read is pending at a time: when a window's click raises a prompt while the
        /// loop waits, the prompt takes the line that the loop's read gets, and the loop then reads the next.</summary>
        private string ReadLine(TextReader input)
        {
            if (m_pendingInput != input)
            {
                m_pendingInput = input;
                m_pendingLine = null;
            }
            if (m_pendingLine == null && !MainFrame.HasWindows)
            {
                return input.ReadLine();
            }
            while (true)
            {
                Task<string> line = m_pendingLine ?? (m_pendingLine = Task.Run(() => input.ReadLine()));
                MainFrame.Wait(() => line.IsCompleted, TimeSpan.MaxValue);
                if (m_pendingLine == line)
                {
                    m_pendingLine = null;
                    return line.Result;
                }
            }
        }
    }
}
