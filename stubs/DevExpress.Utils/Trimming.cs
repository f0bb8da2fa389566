// Stand-in for DevExpress WinForms (DevExpress.Utils): how text that does not fit is cut.
namespace DevExpress.Utils
{
    public enum Trimming
    {
        Default,
        None,
        Character,
        Word,
        EllipsisCharacter,
        EllipsisWord,
        EllipsisPath,
    }
}
