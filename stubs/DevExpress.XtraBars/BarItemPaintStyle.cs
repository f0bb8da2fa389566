// Stand-in for DevExpress WinForms (DevExpress.XtraBars): whether a bar item shows its caption, its image or both.
namespace DevExpress.XtraBars
{
    public enum BarItemPaintStyle
    {
        Standard,
        Caption,
        CaptionInMenu,
        CaptionGlyph,
    }
}
