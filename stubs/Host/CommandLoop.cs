// Stand-in for the CAD host program: the typed commands, one a line.
namespace Host
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Inventor;

    public partial class CommandLoop
    {
        private readonly ApplicationObject m_application;
        private readonly List<ApplicationAddInServer> m_addIns;
        private readonly TextWriter m_output;
        private readonly IpcTerms m_terms = new IpcTerms();
        private readonly StartPage m_startPage;

        public CommandLoop(ApplicationObject application, List<ApplicationAddInServer> addIns, TextWriter output)
        {
            m_application = application;
            m_addIns = addIns;
            m_output = output;
            m_startPage = new StartPage(application, output);
        }

        public void Run(TextReader input)
        {
            ((CommandManagerObject)m_application.CommandManager).Prompter = (message, buttons, title) => Prompt(input, message, buttons, title);
            m_application.FileChooser = dialog => ChooseFile(input, dialog);
            // The word processor's proofing dialog takes the corrected text from the next input line (empty: kept).
            Microsoft.Office.Interop.Word.ApplicationClass.Proofreader = text => ReadLine(input);
            string line;
            while ((line = ReadLine(input)) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line == "quit")
                {
                    return;
                }
                try
                {
                    Execute(line);
                }
                catch (Exception ex)
                {
                    m_output.WriteLine("error: " + ex.Message);
                }
            }
        }

        private void Execute(string line)
        {
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "addins":
                    m_addIns.ForEach(a => m_output.WriteLine(a.GetType().FullName));
                    m_output.WriteLine(m_addIns.Count + " add-in(s)");
                    break;
                case "commands":
                    foreach (ControlDefinition definition in m_application.CommandManager.ControlDefinitions)
                    {
                        string details = definition is ButtonDefinitionObject listed
                            ? "\t" + listed.DescriptionText + (listed.StandardIcon != null || listed.LargeIcon != null ? "\t(icon)" : "") + (listed.Enabled ? "" : "\t(disabled)")
                            : "";
                        m_output.WriteLine(definition.InternalName + "\t" + definition.DisplayName + details);
                    }
                    m_output.WriteLine(m_application.CommandManager.ControlDefinitions.Count + " command(s)");
                    break;
                case "run":
                    var button = (ButtonDefinitionObject)m_application.CommandManager.ControlDefinitions[argument];
                    if (!button.Enabled)
                    {
                        // A disabled button can't be clicked in the host.
                        m_output.WriteLine(argument + " is disabled");
                        break;
                    }
                    button.Execute(m_application.TransientObjects.CreateNameValueMap());
                    m_output.WriteLine("ran " + argument);
                    break;
                case "new":
                    Document created = m_application.Documents.Add(DocumentKind(argument));
                    m_output.WriteLine("new " + created.DisplayName);
                    break;
                case "open":
                    Document opened = m_application.Documents.Open(argument);
                    m_output.WriteLine("opened " + opened.DisplayName + " (" + opened.DocumentType + ")");
                    break;
                case "save":
                    Document active = ActiveDocumentObject();
                    active.SaveAs(argument, false);
                    m_output.WriteLine("saved " + active.DisplayName + " to " + active.FullFileName);
                    break;
                case "send":
                    m_terms.Send(argument, m_output);
                    break;
                case "start-page":
                    m_startPage.Execute(argument);
                    break;
                case "place":
                    ActiveDocumentObject().AddReference(argument);
                    m_output.WriteLine("placed " + Path.GetFileName(argument) + " in " + m_application.ActiveDocument.DisplayName);
                    break;
                case "bom":
                    BomCommand.Run(m_application, m_output);
                    break;
                case "select":
                    Select(argument);
                    break;
                case "graphics":
                    Graphics();
                    break;
                case "idle":
                    Idle(int.Parse(argument));
                    break;
                case "link":
                    string extension = Path.GetExtension(argument).ToLowerInvariant();
                    ActiveDocumentObject().AddLinkedFile(argument, extension == ".xls" || extension == ".xlsx" ? FileTypeEnum.kExcelFileType : FileTypeEnum.kUnknownFileType);
                    m_output.WriteLine("linked " + Path.GetFileName(argument) + " to " + m_application.ActiveDocument.DisplayName);
                    break;
                default:
                    m_output.WriteLine("unknown command: " + verb);
                    break;
            }
        }

        /// <summary>`idle <milliseconds>`: the main thread runs its dispatcher for that long, taking the work that a module's
        /// threads hand to it, as the host's UI thread does between the user's commands; its windows' messages and the work
        /// posted to its WinForms context are taken in between.</summary>
        private static void Idle(int milliseconds)
        {
            var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            DateTime until = DateTime.UtcNow.AddMilliseconds(milliseconds);
            do
            {
                var frame = new System.Windows.Threading.DispatcherFrame();
                dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => frame.Continue = false));
                System.Windows.Threading.Dispatcher.PushFrame(frame);
            }
            while (!MainFrame.Wait(() => DateTime.UtcNow >= until, TimeSpan.FromMilliseconds(20)));
        }

        /// <summary>The host's prompt window: shows the message with its buttons (the MsgBox style's low bits) and
        /// takes the answer from the next input line (ok, cancel, abort, retry, ignore, yes, no).</summary>
        private int Prompt(TextReader input, string message, int buttons, string title)
        {
            string[] choices = { "ok", "ok cancel", "abort retry ignore", "yes no cancel", "yes no", "retry cancel" };
            string[] answers = { "ok", "cancel", "abort", "retry", "ignore", "yes", "no" };
            // Windows also has a button style 6 (Cancel, Try Again, Continue), but this stub
            // offers only styles 0 to 5. A style of 6 or 7 falls outside the choices array here
            // and throws.
            string offered = choices[buttons & 0x7];
            m_output.WriteLine("prompt " + title + ": " + message + " [" + offered + "]");
            while (true)
            {
                string answer = (ReadLine(input) ?? throw new InvalidOperationException("no answer to the prompt")).Trim().ToLowerInvariant();
                if (Array.IndexOf(offered.Split(' '), answer) >= 0)
                {
                    return Array.IndexOf(answers, answer) + 1;
                }
                m_output.WriteLine("answer one of: " + offered);
            }
        }

        /// <summary>The user picks notes of the active drawing (`select notes [number...]`, one-based; all without numbers):
        /// a running interaction hears of them through its select events, else they join the document's selection.</summary>
        private void Select(string argument)
        {
            if (m_application.ActiveDocument is AssemblyDocument)
            {
                SelectOccurrence(argument);
                return;
            }
            if (m_application.ActiveDocument is PartDocument)
            {
                SelectFace(argument);
                return;
            }
            string[] words = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0] != "notes" || !(m_application.ActiveDocument is DrawingDocumentObject drawing))
            {
                throw new ArgumentException("select takes notes [number...] in a drawing");
            }
            List<GeneralNoteObject> notes = drawing.FirstSheet.Notes;
            var picked = words.Length == 1 ? notes.ConvertAll(n => (object)n) : words.Skip(1).Select(w => (object)notes[int.Parse(w) - 1]).ToList();
            InteractionEventsObject interaction = ((CommandManagerObject)m_application.CommandManager).ActiveInteraction;
            if (interaction != null)
            {
                interaction.SelectEvents.Select(new ObjectsEnumeratorObject(picked), m_application.ActiveView);
            }
            else
            {
                picked.ForEach(drawing.SelectSet.Select);
            }
            m_output.WriteLine("selected " + picked.Count + " note(s)");
        }

        private DocumentObject ActiveDocumentObject() =>
            (DocumentObject)m_application.ActiveDocument ?? throw new InvalidOperationException("no document is open");

        private static DocumentTypeEnum DocumentKind(string kind)
        {
            switch (kind)
            {
                case "part": return DocumentTypeEnum.kPartDocumentObject;
                case "assembly": return DocumentTypeEnum.kAssemblyDocumentObject;
                case "drawing": return DocumentTypeEnum.kDrawingDocumentObject;
                default: throw new ArgumentException("new takes part, assembly or drawing");
            }
        }
    }
}
