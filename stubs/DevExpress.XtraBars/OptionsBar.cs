// Stand-in for DevExpress WinForms (DevExpress.XtraBars): what the user may do with a bar (bars are not customized here).
namespace DevExpress.XtraBars
{
    public class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }
}
