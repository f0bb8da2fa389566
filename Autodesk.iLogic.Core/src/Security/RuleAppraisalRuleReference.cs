namespace Autodesk.iLogic.Core.Security
{
    /// <summary>
    /// Where the assistant that appraises an unsafe rule reads its source: an "external" rule by its file, or an
    /// "internal" rule by its name and its document (the document's full path, or its name when it has no file).
    /// </summary>
    public class RuleAppraisalRuleReference
    {
        public RuleAppraisalRuleReference(string kind, string pathOrName, string documentPathOrName)
        {
            Kind = kind;
            PathOrName = pathOrName;
            DocumentPathOrName = documentPathOrName;
        }

        public string Kind { get; }
        public string PathOrName { get; }
        public string DocumentPathOrName { get; }

        /// <summary>The reference as the assistant's query carries it (JSON).</summary>
        public string ToJson()
        {
            var fields = new System.Collections.Generic.List<string> { Field("kind", Kind), Field(Kind == "external" ? "path" : "name", PathOrName) };
            if (DocumentPathOrName != null)
                fields.Add(Field("document", DocumentPathOrName));
            return "{" + string.Join(", ", fields) + "}";
        }

        private static string Field(string name, string value) =>
            "\"" + name + "\": \"" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }
}
