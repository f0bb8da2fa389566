// Stand-in for the CAD host program: the `bom` command: the BOM editor (039) of the active assembly, made and filled as the host does
// and opened modally; the command returns when the editor is closed.
namespace Host
{
    using System;
    using System.IO;
    using DallaNo;
    using Inventor;

    public static class BomCommand
    {
        public static void Run(Application application, TextWriter output)
        {
            var assembly = application.ActiveDocument as AssemblyDocument ?? throw new InvalidOperationException("bom needs an active assembly");
            var messages = new BomMessages(assembly, output);
            using (var editor = new GlobalBOM(messages, 1.0, 1.0))
            {
                messages.Editor = editor;
                messages.Open(true, new IntPtr(application.MainFrameHWND));
            }
            output.WriteLine("bom closed");
        }
    }
}
