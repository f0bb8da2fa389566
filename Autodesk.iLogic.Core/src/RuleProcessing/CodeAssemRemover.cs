/*
 * Removes each visited rule's entry from the compiled-code table passed in, so a traversal can
 * clear compiled rules.
 */
namespace iLogic
{
    using Autodesk.iLogic.Core;
    using Inventor;

    /// <summary>Drops the compiled code of each rule visited.</summary>
    public class CodeAssemRemover : IRuleVisitor
    {
        private readonly CodeAssemTable m_table;

        public CodeAssemRemover(CodeAssemTable table)
        {
            m_table = table;
        }

        /// <summary>
        /// The table key is built from the rule alone, so the visited document plays no part.
        /// </summary>
        public void VisitRule(ILmiRule rule, Document doc) => m_table.Remove(rule);
    }
}
