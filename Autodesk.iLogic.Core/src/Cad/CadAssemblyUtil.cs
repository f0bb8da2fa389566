namespace iLogic
{
    using Inventor;

    /// <summary>
    /// Finds components of an assembly.
    /// </summary>
    public static class CadAssemblyUtil
    {
        /// <summary>
        /// The occurrence at the path of component names, from the assembly down through its subassemblies; null
        /// when a name is not found (or names a suppressed one, unless those are included). definitionDoc is the
        /// document whose definition holds the occurrence.
        /// </summary>
        public static ComponentOccurrence FindComponentOccurrenceByPath(AssemblyComponentDefinition assemblyDef, string[] componentPath,
            IComponentNameMatcher matcher, bool includeSuppressed, out Document definitionDoc)
        {
            definitionDoc = null;
            ComponentOccurrence found = null;
            AssemblyComponentDefinition level = assemblyDef;
            foreach (string name in componentPath)
            {
                if (level == null)
                    return null;
                found = null;
                foreach (ComponentOccurrence occurrence in level.Occurrences)
                {
                    if (matcher.Matches(occurrence, name) && (includeSuppressed || !occurrence.Suppressed))
                    {
                        found = occurrence;
                        break;
                    }
                }
                if (found == null)
                    return null;
                definitionDoc = level.Document as Document;
                level = found.Suppressed ? null : found.Definition as AssemblyComponentDefinition;
            }
            return found;
        }
    }
}
