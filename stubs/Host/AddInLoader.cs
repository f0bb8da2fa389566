// Stand-in for the CAD host program: finds the ApplicationAddInServer classes in a folder and activates them.
namespace Host
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Inventor;

    public static class AddInLoader
    {
        public static List<ApplicationAddInServer> ActivateAll(Application application, string folder, TextWriter output)
        {
            var addIns = new List<ApplicationAddInServer>();
            // Every DLL in the folder is tried, along with the registered assemblies, and every
            // add-in class found in them is started; the real host starts only the add-ins
            // declared to it.
            foreach (string file in Directory.GetFiles(folder, "*.dll").OrderBy(f => f, StringComparer.Ordinal)
                         .Concat(InventorRegistration.Utils.RegisteredAssemblies(folder)).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                foreach (Type type in AddInTypes(file, output))
                {
                    try
                    {
                        var addIn = (ApplicationAddInServer)Activator.CreateInstance(type);
                        // The first-time flag is always true here, whereas the host passes true
                        // only on an add-in's first load.
                        addIn.Activate(new AddInSiteObject(application), true);
                        addIns.Add(addIn);
                        (application.ApplicationAddIns as ApplicationAddInsObject)?.Items.Add(new ApplicationAddInObject(addIn));
                        output.WriteLine("activated " + type.FullName + " from " + Path.GetFileName(file));
                    }
                    catch (Exception ex)
                    {
                        Exception cause = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                        bool wpf = cause is TypeLoadException || cause is FileNotFoundException && cause.Message.Contains("Presentation");
                        output.WriteLine((wpf ? type.FullName + " cannot start here (WPF does not run under mono): " : "failed to activate " + type.FullName + ": ")
                                         + cause.GetType().Name + ": " + cause.Message);
                    }
                }
            }
            if (addIns.Count == 0)
            {
                output.WriteLine("no add-ins found in " + folder);
            }
            return addIns;
        }

        private static IEnumerable<Type> AddInTypes(string file, TextWriter output)
        {
            Type[] types;
            try
            {
                types = Assembly.LoadFrom(file).GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            catch (BadImageFormatException)
            {
                return Enumerable.Empty<Type>();
            }
            catch (Exception ex)
            {
                output.WriteLine("could not read " + Path.GetFileName(file) + ": " + ex.Message);
                return Enumerable.Empty<Type>();
            }
            return types.Where(t => IsAddInServer(t)).ToList();
        }

        // A type whose fields name an assembly that is not here (WPF under mono) can't be asked; it is no add-in.
        private static bool IsAddInServer(Type t)
        {
            try
            {
                return t.IsClass && !t.IsAbstract && typeof(ApplicationAddInServer).IsAssignableFrom(t)
                       && t.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
