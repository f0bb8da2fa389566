// Stand-in for the word processor's interop: the underline kinds (-1, as the code sets it, reads as underlined).
namespace Microsoft.Office.Interop.Word
{
    public enum WdUnderline
    {
        wdUnderlineNone = 0,
        wdUnderlineSingle = 1
    }
}
