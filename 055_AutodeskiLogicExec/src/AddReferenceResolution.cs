/*
 * Resolves one AddReference entry to a rooted path of an existing file. The lookup runs through
 * AssemblyFinder inside a compile scope. An empty string comes back whenever the input, the
 * resolver, the lookup or the file check fails.
 */
using System;
using System.IO;

namespace Autodesk.iLogic.Exec
{
    public static class AddReferenceResolution
    {
        public static string ResolveOne(string addReference, Func<string, string> filenameResolver)
        {
            if (string.IsNullOrWhiteSpace(addReference) || filenameResolver == null)
            {
                return string.Empty;
            }

            string resolvedPath;
            using (Security.NoRuleSuppliedLoadsScope.ForCompile())
            {
                // NoRuleSuppliedLoads is set inside the scope before AssemblyFinder is built. Any
                // exception from the lookup yields an empty string.
                OurDomainManager.NoRuleSuppliedLoads = true;
                try
                {
                    var finder = new AssemblyFinder(new[] { addReference }, filenameResolver);
                    resolvedPath = finder.ResolvedReferences[0].ResolvedPath;
                }
                catch
                {
                    return string.Empty;
                }
            }

            try
            {
                // Empty or relative results give an empty string even if a file of that name
                // exists.
                if (string.IsNullOrWhiteSpace(resolvedPath) || !Path.IsPathRooted(resolvedPath))
                {
                    return string.Empty;
                }

                return File.Exists(resolvedPath) ? resolvedPath : string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
