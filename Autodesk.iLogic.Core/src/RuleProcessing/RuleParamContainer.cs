namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Inventor;

    /// <summary>
    /// The parameters that a rule of a document can name: the document's own and, for an assembly, those of the
    /// documents that it references (scanned once by InitScanModel); a component's parameter is named
    /// "component.parameter" after the component that shows the document.
    /// </summary>
    public class RuleParamContainer
    {
        /// <summary>The component name that stands for the root document.</summary>
        public const string RootAssemblyName = "Root Assembly";
        public const string All = "All";

        private List<Document> m_docsScanned;

        public RuleParamContainer(Document doc)
        {
            Document = doc;
        }

        public Document Document { get; }

        /// <summary>The root document, then each document it references (directly or further down), once each.</summary>
        public IList<Document> DocsScanned
        {
            get
            {
                if (m_docsScanned == null)
                    InitScanModel();
                return m_docsScanned;
            }
        }

        public void InitScanModel()
        {
            m_docsScanned = new List<Document>();
            if (Document != null)
                Scan(Document);
        }

        private void Scan(Document doc)
        {
            if (m_docsScanned.Contains(doc))
                return;
            m_docsScanned.Add(doc);
            foreach (Document referenced in CadDocUtil.ReferencedDocuments(doc))
                Scan(referenced);
        }

        /// <summary>The components of the root assembly (none for another document).</summary>
        private IEnumerable<ComponentOccurrence> Components =>
            (Document as AssemblyDocument)?.ComponentDefinition?.Occurrences?.Cast<ComponentOccurrence>() ?? Enumerable.Empty<ComponentOccurrence>();

        /// <summary>The component of the root assembly that shows the document, or null.</summary>
        public ComponentOccurrence GetComponentForDoc(Document doc) =>
            Components.FirstOrDefault(c => c.Definition != null && c.Definition == DefinitionOf(doc));

        private static ComponentDefinition DefinitionOf(Document doc) =>
            (ComponentDefinition)(doc as PartDocument)?.ComponentDefinition ?? (doc as AssemblyDocument)?.ComponentDefinition;

        /// <summary>
        /// The parameter names of a component ("All": the root's and every component's as "component.parameter";
        /// "Root Assembly" or empty: the root's), of a kind ("All" or empty: every kind; else a ParameterTypeEnum
        /// name such as "kUserParameter").
        /// </summary>
        public IList<string> GetParamNames(string componentName, string paramType)
        {
            var names = new List<string>();
            bool all = string.Equals(componentName, All, StringComparison.OrdinalIgnoreCase);
            if (all || string.IsNullOrEmpty(componentName) || componentName == RootAssemblyName)
                names.AddRange(Params(Document, paramType).Select(p => p.Name));
            foreach (var component in Components)
            {
                if (!all && !string.Equals(component.Name, componentName, StringComparison.OrdinalIgnoreCase))
                    continue;
                Document doc = DocsScanned.FirstOrDefault(d => DefinitionOf(d) == component.Definition);
                names.AddRange(Params(doc, paramType).Select(p => component.Name + "." + p.Name));
            }
            return names;
        }

        private static IEnumerable<Parameter> Params(Document doc, string paramType)
        {
            var parameters = doc?.Parameters?.Cast<Parameter>() ?? Enumerable.Empty<Parameter>();
            if (string.IsNullOrEmpty(paramType) || string.Equals(paramType, All, StringComparison.OrdinalIgnoreCase))
                return parameters;
            return parameters.Where(p => string.Equals(p.ParameterType.ToString(), paramType, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The file names (with extension) of the scanned documents below the root; of one component's document when named.</summary>
        public IList<string> GetDocumentNames(string componentName)
        {
            IEnumerable<Document> docs = DocsScanned.Skip(1);
            if (!string.IsNullOrEmpty(componentName))
            {
                var component = Components.FirstOrDefault(c => string.Equals(c.Name, componentName, StringComparison.OrdinalIgnoreCase));
                docs = docs.Where(d => component != null && DefinitionOf(d) == component.Definition);
            }
            return docs.Select(CadDocUtil.DisplayNameExt).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// Writes a VB declaration for each of the root's parameters that the filter keeps (as the rule class
        /// declares them: Double, String or Boolean), public ones when asked.
        /// </summary>
        public void AddParameterDeclarations(StringBuilder sb, bool isPublic, Func<string, bool> filter)
        {
            foreach (var p in Params(Document, All).Where(p => filter == null || filter(p.Name)))
                sb.Append(isPublic ? "  Public " : "  Dim ").Append(p.Name).Append(" As ")
                  .Append(p.Value is string ? "String" : p.Value is bool ? "Boolean" : "Double").AppendLine();
        }
    }
}
