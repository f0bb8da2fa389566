namespace iLogic
{
    using System.Collections.Generic;
    using iLogic.RuleStorage;
    using Inventor;

    /// <summary>
    /// Visits the rules of a document and of the documents that it references, the top document first, each
    /// document once.
    /// </summary>
    public class VisitRulesTopDown
    {
        private readonly Document m_doc;

        public VisitRulesTopDown(Document doc)
        {
            m_doc = doc;
        }

        public void VisitRules(IRuleVisitor visitor) => Visit(m_doc, visitor, new HashSet<Document>());

        private static void Visit(Document doc, IRuleVisitor visitor, HashSet<Document> done)
        {
            if (!done.Add(doc))
                return;
            foreach (RuleInDocument rule in new DocumentRuleList(doc))
                visitor.VisitRule(rule, doc);
            foreach (Document referenced in CadDocUtil.ReferencedDocuments(doc))
                Visit(referenced, visitor, done);
        }
    }
}
