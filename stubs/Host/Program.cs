// Stand-in for the CAD host program: it creates the Application, activates every add-in server found in
// its own folder (bin/), then takes the typed commands that README lists on stdin until quit or end of input.
namespace Host
{
    using System;
    using System.Collections.Generic;
    using Inventor;

    public static class Program
    {
        public static int Main(string[] args)
        {
            var application = new ApplicationObject { MainFrameHWND = MainFrame.Create() };
            string folder = args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory;
            HostOptions.Load(application);
            List<ApplicationAddInServer> addIns = AddInLoader.ActivateAll(application, folder, Console.Out);
            IpcTerms.Initialize(Console.Out);
            UiModules.Initialize(folder, Console.Out);
            new CommandLoop(application, addIns, Console.Out).Run(Console.In);
            foreach (ApplicationAddInServer addIn in addIns)
            {
                try
                {
                    addIn.Deactivate();
                    Console.WriteLine("deactivated " + addIn.GetType().FullName);
                }
                catch (Exception ex)
                {
                    // The application here is no COM object: an add-in that releases it as one fails at that step.
                    Console.WriteLine("deactivated " + addIn.GetType().FullName + ", which then failed: " + ex.GetType().Name + ": " + ex.Message);
                }
            }
            HostOptions.Save(application);
            return 0;
        }
    }
}
