// Stand-in for the word processor's interop: its window (the stand-in has none on screen).
namespace Microsoft.Office.Interop.Word
{
    public class Window
    {
        public void SetFocus()
        {
        }
    }
}
