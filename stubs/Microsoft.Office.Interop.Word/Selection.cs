// Stand-in for the word processor's interop: the insertion point at the end of the active document's text; typed
// text takes the selection's formatting (and so does the paragraph mark of an empty document).
namespace Microsoft.Office.Interop.Word
{
    public class Selection
    {
        private readonly Application m_application;

        internal Selection(Application application)
        {
            m_application = application;
        }

        public Font Font { get; } = new Font();

        public void TypeText(string Text)
        {
            Document document = m_application.ActiveDocument;
            int at = document.Content.Length - 1;
            if (at == 0)
            {
                // In an empty document the closing paragraph mark takes the insertion point's formatting.
                document.Fonts[0] = Font.Copy();
            }
            document.Content.Insert(at, Text);
            for (int k = 0; k < Text.Length; k++)
            {
                document.Fonts.Insert(at + k, Font.Copy());
            }
        }
    }
}
