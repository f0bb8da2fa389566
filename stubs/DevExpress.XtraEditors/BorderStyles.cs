// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): border styles of the editors and buttons.
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple,
        Flat,
        HotFlat,
        UltraFlat,
        Style3D,
        Office2003,
    }
}
