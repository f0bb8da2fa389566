namespace UiModel.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Host;
    using Inventor;

    // The host stand-in's start as Program runs it (IPC module, then the UI modules' entry points), and one session.
    internal static class HostSession
    {
        public static string Run(string commands)
        {
            var output = new StringWriter();
            IpcTerms.Initialize(output);
            UiModules.Initialize(AppDomain.CurrentDomain.BaseDirectory, output);
            new CommandLoop(new ApplicationObject(), new List<ApplicationAddInServer>(), output).Run(new StringReader(commands));
            return output.ToString();
        }
    }
}
