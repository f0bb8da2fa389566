namespace iLogic
{
    using System.Linq;
    using Inventor;

    /// <summary>Assembly helpers: the document that a component shows.</summary>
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
    }
}
