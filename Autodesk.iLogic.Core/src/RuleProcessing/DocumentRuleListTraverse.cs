namespace iLogic
{
    using System.Collections.Generic;
    using iLogic.RuleStorage;
    using Inventor;

    /// <summary>Visits a document's rules in their order and, as many levels down as asked, those of the documents it references.</summary>
    public static class DocumentRuleListTraverse
    {
        /// <summary>levels 0: the document's rules only; each level more takes the referenced documents one step further.</summary>
        public static void VisitAllRules(Document doc, int levels, IRuleVisitor visitor) => Visit(doc, levels, visitor, new HashSet<Document>());

        private static void Visit(Document doc, int levels, IRuleVisitor visitor, HashSet<Document> done)
        {
            if (doc == null || !done.Add(doc))
                return;
            foreach (RuleInDocument rule in new DocumentRuleList(doc))
                visitor.VisitRule(rule, doc);
            if (levels > 0)
                foreach (Document referenced in CadDocUtil.ReferencedDocuments(doc))
                    Visit(referenced, levels - 1, visitor, done);
        }
    }
}
