namespace iLogic
{
    using Inventor;

    /// <summary>
    /// Whether a document placed as an iLogic component is copied first (so its rules can change the copy): a part or
    /// an assembly that may be changed and is no library or content center member.
    /// </summary>
    public class DocumentEligibility
    {
        private readonly Document m_doc;

        public DocumentEligibility(Document doc)
        {
            m_doc = doc;
        }

        public bool IsEligible() =>
            m_doc != null
            && (m_doc.DocumentType == DocumentTypeEnum.kPartDocumentObject || m_doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            && m_doc.IsModifiable && !CadDocUtil.IsStandardContentCenterMember(m_doc);
    }
}
