/*
 * Checks that the registration tool makes the host find the add-in, and that its /u switch removes
 * the add-in again. The tool is copied into a throwaway install folder, and this test assembly is
 * copied beside it as the add-in. XDG_CONFIG_HOME is pointed inside that folder, so the
 * registration records stay private to the test. The test runs the tool twice, and after each run
 * asks a fresh host what it activates and lists. The variable is restored in a finally block
 * before any assertion runs, so a failed run does not leave the redirect in place for later tests.
 */
namespace Samples.Tests
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using Host;
    using Inventor;
    using File = System.IO.File;
    using Xunit;

    /// <summary>Stands for SimpleAddIn.dll: a copy of this test assembly is registered under that name.</summary>
    public class SampleAddInServer : ApplicationAddInServer
    {
        /// <summary>
        /// Empty members are enough: the host only needs a class it can find, activate and
        /// deactivate by its class id.
        /// </summary>
        public void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime) { }
        public void Deactivate() { }
        public void ExecuteCommand(int CommandID) { }
        public object Automation => null;
    }

    public class P001_RegisterSimpleAddInTests
    {
        /// <summary>
        /// The exe path is quoted so a temp path with spaces stays one argument to mono; the call
        /// blocks until the tool exits and returns its exit code for the caller to assert.
        /// </summary>
        private static int Run(string exe, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// A new host activates whatever is registered for hostFolder and writes its report to a
        /// string. The add-ins are then deactivated, and one "listed {guid}" line is added per
        /// add-in the host still holds; the combined text is what the test asserts on.
        /// </summary>
        private static string HostFinds(string hostFolder)
        {
            var output = new StringWriter();
            var application = new ApplicationObject();
            List<ApplicationAddInServer> addIns = AddInLoader.ActivateAll(application, hostFolder, output);
            addIns.ForEach(a => a.Deactivate());
            // The host's add-ins list those it activated, by their class id.
            foreach (ApplicationAddIn addIn in application.ApplicationAddIns)
            {
                output.WriteLine("listed " + addIn.ClassIdString);
            }
            return output.ToString();
        }

        [Fact]
        public void RegisterThenUnregister_TheHostFindsTheAddInOnlyWhileRegistered()
        {
            string install = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string hostFolder = Directory.CreateDirectory(Path.Combine(install, "host")).FullName;
            // CodeBase is a file URI; LocalPath turns it into the path of this test assembly,
            // whose folder also holds the tool and its library.
            string self = new System.Uri(typeof(SampleAddInServer).Assembly.CodeBase).LocalPath;
            string bin = Path.GetDirectoryName(self);
            File.Copy(Path.Combine(bin, "RegisterSimpleAddIn.exe"), Path.Combine(install, "RegisterSimpleAddIn.exe"));
            File.Copy(Path.Combine(bin, "InventorRegistration.dll"), Path.Combine(install, "InventorRegistration.dll"));
            // This assembly is copied in as SimpleAddIn.dll, so the add-in the tool registers is
            // SampleAddInServer above.
            File.Copy(self, Path.Combine(install, "SimpleAddIn.dll"));
            string exe = Path.Combine(install, "RegisterSimpleAddIn.exe");
            // The records go under a home of the test's own (~/.config), for the tool and the host alike.
            string config = System.Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(install, "config"));
            string registered, unregistered;
            try
            {
                // The order is register, inspect, unregister, inspect; each tool run must exit
                // with 0.
                Assert.Equal(0, Run(exe, ""));
                registered = HostFinds(hostFolder);
                Assert.Equal(0, Run(exe, "/u"));
                unregistered = HostFinds(hostFolder);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            }

            Assert.Contains("activated Samples.Tests.SampleAddInServer from SimpleAddIn.dll", registered);
            // Type.GUID.ToString() is lower case and has no braces, so the expected class id is
            // built by upper-casing it and adding both braces.
            Assert.Contains("listed {" + typeof(SampleAddInServer).GUID.ToString().ToUpperInvariant() + "}", registered);
            Assert.Contains("no add-ins found", unregistered);
        }
    }
}
