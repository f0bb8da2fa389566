// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the kinds of an editor's buttons.
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Glyph,
        Close,
        Right,
        Left,
        Up,
        Down,
        Ellipsis,
        Combo,
        Delete,
        OK,
        Plus,
        Minus,
        Clear,
        Search,
    }
}
