namespace ToolAddins.Tests
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;

    // Mono keeps the machine's registry (ClassesRoot among it) in the folder that MONO_REGISTRY_PATH names, read at the
    // process's first registry call: before any test, the run takes an empty one of its own beside the test assembly.
    internal static class OwnRegistry
    {
        public static readonly string Folder = Path.Combine(Path.GetDirectoryName(new Uri(typeof(OwnRegistry).Assembly.CodeBase).LocalPath), "registry");

        [ModuleInitializer]
        internal static void Take()
        {
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Folder);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
