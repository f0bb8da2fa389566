// Stand-in for DevExpress WinForms (DevExpress.Utils): how a control is painted.
namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        WindowsXP,
        Skin,
    }
}
