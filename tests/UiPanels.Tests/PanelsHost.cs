namespace UiPanels.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using Host;
    using Inventor;

    internal static class PanelsHost
    {
        // The host stand-in's start as Program runs it (IPC module, then the UI modules' entry points), and one session.
        public static string Run(string commands)
        {
            var output = new StringWriter();
            IpcTerms.Initialize(output);
            UiModules.Initialize(AppDomain.CurrentDomain.BaseDirectory, output);
            new CommandLoop(new ApplicationObject(), new List<ApplicationAddInServer>(), output).Run(new StringReader(commands));
            return output.ToString();
        }

        // The names of the markup-compiled resources of a built assembly (what its pack URIs find).
        public static HashSet<string> ResourceEntries(Assembly assembly)
        {
            var entries = new HashSet<string>();
            using var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"));
            IDictionaryEnumerator e = reader.GetEnumerator();
            while (e.MoveNext())
                entries.Add((string)e.Key);
            return entries;
        }
    }
}
