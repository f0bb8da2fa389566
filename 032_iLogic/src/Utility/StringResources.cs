using System.IO;
using System.Reflection;

namespace iLogic
{
    internal static class StringResources
    {
        /// <summary>The text of a resource embedded in the assembly under its full name (UTF-8).</summary>
        internal static string GetStringResourceDirect(Assembly assembly, string resourceName)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName)
                ?? throw new FileNotFoundException("No embedded resource " + resourceName))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
