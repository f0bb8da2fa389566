// Stand-in for the host's add-in registration utility: a registered add-in assembly is recorded as a file
// <name>.addin in a per-user folder, and stubs/Host activates the assemblies recorded there.
namespace InventorRegistration
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public static class Utils
    {
        private static string RegistryFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Host", "AddIns");

        /// <summary>Runs a registration tool: no argument registers its add-in, /u unregisters it; 0 on success.</summary>
        public static int DoAddInRegistration(string[] args, IAddInRegistrationInfo info)
        {
            if (args.Length > 1 || (args.Length == 1 && args[0] != "/u"))
            {
                Console.Error.WriteLine("usage: " + Path.GetFileName(info.ExecutablePath) + " [/u]");
                return 1;
            }
            bool register = args.Length == 0;
            try
            {
                if (register)
                {
                    info.Register();
                }
                else
                {
                    info.Unregister();
                }
                Console.WriteLine(info.DescriptiveName + " " + info.GuidString + (register ? " registered" : " unregistered"));
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(info.DescriptiveName + ": " + ex.Message);
                return 1;
            }
        }

        /// <summary>Records (or removes) each assembly of the folder; with codeBase the record holds its full path,
        /// else only its file name, which the host looks up in its own folder.</summary>
        public static void RegisterDotNetAssemblies(string folder, string[] assemblies, bool register, bool codeBase)
        {
            Directory.CreateDirectory(RegistryFolder);
            foreach (string assembly in assemblies)
            {
                string path = Path.Combine(folder, assembly);
                string record = Path.Combine(RegistryFolder, Path.GetFileNameWithoutExtension(assembly) + ".addin");
                if (!register)
                {
                    File.Delete(record);
                    continue;
                }
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("cannot register " + path + ": no such file", path);
                }
                File.WriteAllText(record, codeBase ? path : assembly);
            }
        }

        /// <summary>The registered add-in assemblies, as the host finds them.</summary>
        public static IEnumerable<string> RegisteredAssemblies(string hostFolder)
        {
            if (!Directory.Exists(RegistryFolder))
            {
                return Enumerable.Empty<string>();
            }
            return Directory.GetFiles(RegistryFolder, "*.addin").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.Combine(hostFolder, File.ReadAllText(f).Trim()));
        }
    }
}
