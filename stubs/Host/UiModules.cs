// Stand-in for the CAD host program: calls the WPF UI modules' entry points at start, as its presentation subsystem does.
namespace Host
{
    using System;
    using System.IO;
    using System.Reflection;

    public static class UiModules
    {
        // Assembly (a file in bin/), entry type, entry method (null: the constructor is the entry point), arguments.
        private static readonly Tuple<string, string, string, object[]>[] s_modules =
        {
            // The host has no main frame window here: hMainFrame 0 creates the module's Application and returns false.
            Tuple.Create("AdUIModel", "Autodesk.UIModel.ModuleInterface", "Initialize", new object[] { 0UL }),
            Tuple.Create("InvDockUI", "Autodesk.Inventor.InvDockUI.ModuleInterface", "Initialize", new object[0]),
            Tuple.Create("InvPopupTol", "Autodesk.Inventor.InvPopupTol.ModuleInterface", (string)null, new object[0]),
            Tuple.Create("InvAIRLookContent", "Autodesk.Inventor.InvAIRLookContent.ModuleInterface", "Initialize", new object[0]),
            // The host's IRibbonMessages names WPF types (Color), so no implementation of it loads here: none is handed in.
            Tuple.Create("InventorApp", "InvAIRLookPageFactory", "CreatePage", new object[] { null, 0, 0, 0 }),
            Tuple.Create("InvUIModelBrowser", "Autodesk.Inventor.UIModel.Browser.ModuleInterface", "Initialize", new object[0]),
            Tuple.Create("InvUIModelPropertyPanel", "Autodesk.Inventor.UIModel.PropertyPanel.InvDialogModule", "Initialize", new object[0]),
            // The UIA player: its constructor registers the comm term factory InvUia.
            Tuple.Create("Autodesk.Inventor.UiaPlayer", "Autodesk.Inventor.UiaPlayer.ModuleInterface", (string)null, new object[0]),
        };

        /// <summary>Calls each module's entry point; a module that cannot start here (no WPF under mono) is reported.</summary>
        public static void Initialize(string folder, TextWriter output)
        {
            // The modules live on the host's main thread, which has a dispatcher (see `idle`).
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            foreach (var module in s_modules)
            {
                string file = Path.Combine(folder, module.Item1 + ".dll");
                if (!File.Exists(file))
                {
                    continue;
                }
                try
                {
                    Type type = Assembly.LoadFrom(file).GetType(module.Item2, true);
                    object result = module.Item3 == null
                        ? Activator.CreateInstance(type)
                        : type.GetMethod(module.Item3).Invoke(null, module.Item4);
                    output.WriteLine("initialized " + module.Item1 + (result is bool ok ? " (" + ok + ")" : ""));
                }
                catch (Exception ex)
                {
                    Exception cause = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                    output.WriteLine(module.Item1 + " cannot start here (WPF does not run under mono): " + cause.GetType().Name + ": " + cause.Message);
                }
            }
        }
    }
}
