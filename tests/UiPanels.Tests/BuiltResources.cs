namespace UiPanels.Tests
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Resources;

    internal static class BuiltResources
    {
        // The names of the markup-compiled resources of a built assembly (what its pack URIs find).
        public static HashSet<string> Entries(Assembly assembly)
        {
            var entries = new HashSet<string>();
            using var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"));
            IDictionaryEnumerator e = reader.GetEnumerator();
            while (e.MoveNext())
                entries.Add((string)e.Key);
            return entries;
        }
    }
}
