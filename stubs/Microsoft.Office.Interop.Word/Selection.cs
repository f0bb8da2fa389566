// Stand-in for the word processor's interop: the insertion point at the end of the active document's text; typed
// text takes the selection's formatting.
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
            document.Content.Insert(at, Text);
            for (int k = 0; k < Text.Length; k++)
            {
                document.Fonts.Insert(at + k, Font.Copy());
            }
        }
    }
}
