// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the editors' localizer; the active one gives their texts.
namespace DevExpress.XtraEditors.Controls
{
    using DevExpress.Utils.Localization;

    public class Localizer : XtraLocalizer<StringId>
    {
        public static XtraLocalizer<StringId> Active { get; set; } = new Localizer();
    }
}
