namespace iLogic
{
    using System.Linq;
    using Inventor;

    /// <summary>Assembly helpers: the document that a component shows, a component by its path of names.</summary>
    public static class CadAssemblyUtil
    {
        /// <summary>
        /// The open document whose definition the component shows; with factoryDocument, a model state's member
        /// gives its factory document.
        /// </summary>
        public static Document DocFromComponentOccurrence(ComponentOccurrence occurrence, bool factoryDocument)
        {
            var definition = occurrence?.Definition;
            var app = Autodesk.iLogic.Core.iLogicCentral.Instance?.Application;
            if (definition == null || app == null)
                return null;
            Document doc = app.Documents.Cast<Document>().FirstOrDefault(d =>
                (d as PartDocument)?.ComponentDefinition == definition || (d as AssemblyDocument)?.ComponentDefinition == definition);
            if (factoryDocument)
                return (definition as PartComponentDefinition)?.FactoryDocument ?? (definition as AssemblyComponentDefinition)?.FactoryDocument ?? doc;
            return doc;
        }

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

        /// <summary>A pattern counts as suppressed when the components of its first element are (the rest follow it).</summary>
        public static bool OccurrencePatternFirstIsSuppressed(OccurrencePattern pattern)
        {
            OccurrencePatternElements elements = pattern.OccurrencePatternElements;
            if (elements == null || elements.Count == 0)
                return false;
            return elements[1].Components.Cast<ComponentOccurrence>().All(o => o.Suppressed);
        }
    }
}
