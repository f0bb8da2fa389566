// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a language service that gives a document's tagger of one kind.
namespace ActiproSoftware.Text.Tagging.Implementation
{
    using System;

    public class CodeDocumentTaggerProvider<T> where T : class
    {
        private readonly Func<T> m_create;

        public CodeDocumentTaggerProvider(Func<T> create)
        {
            m_create = create;
        }

        public T GetTagger() => m_create();
    }
}
