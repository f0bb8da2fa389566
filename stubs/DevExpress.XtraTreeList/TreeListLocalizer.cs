// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list's localizer; the active one gives its texts (its menus').
namespace DevExpress.XtraTreeList.Localization
{
    using DevExpress.Utils.Localization;

    public class TreeListLocalizer : XtraLocalizer<TreeListStringId>
    {
        public static XtraLocalizer<TreeListStringId> Active { get; set; } = new TreeListLocalizer();

        /// <summary>The column menu's items are named without their "Menu Column" prefix.</summary>
        public override string GetLocalizedString(TreeListStringId id) => base.GetLocalizedString(id).Replace("Menu Column ", "");
    }
}
