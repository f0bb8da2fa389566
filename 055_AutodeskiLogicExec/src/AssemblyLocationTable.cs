using System.Collections.Concurrent;
using System.Reflection;

namespace Autodesk.iLogic.Exec
{
	/// <summary>
	/// Maps assembly full names to the DLL files they were loaded from. The dictionary is
	/// concurrent so several threads can use it.
	/// </summary>
	public static class AssemblyLocationTable
	{
        private static ConcurrentDictionary<string, string> _locations = new ConcurrentDictionary<string, string>();

        internal static void AddEntry( Assembly assembly, string dllPath )
        {
            // A later entry for the same full name replaces the earlier path; a null assembly is
            // ignored.
            if (assembly != null)
                _locations[assembly.FullName] = dllPath;
        }

        /// <summary>
        /// Tries to get the physical DLL path of the assembly with name <paramref name="assemblyName"/>
        /// </summary>
        /// <param name="assemblyName">Full name of the assembly</param>
        /// <param name="dllPath">Physical DLL path of the assembly. Empty string if the assembly cannot be found</param>
        /// <returns>True: The assembly was found; False: otherwise.</returns>
        public static bool TryGetEntry( string assemblyName, out string dllPath )
        {
            return _locations.TryGetValue(assemblyName, out dllPath);
        }
	}
}
