// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the bars' localizer; the active one gives their texts.
namespace DevExpress.XtraBars.Localization
{
    using DevExpress.Utils.Localization;

    public class BarLocalizer : XtraLocalizer<BarString>
    {
        public static XtraLocalizer<BarString> Active { get; set; } = new BarLocalizer();
    }
}
