// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the tree list reports itself to accessibility clients as an outline.
namespace DevExpress.XtraTreeList
{
    using System.Windows.Forms;
    using DevExpress.Accessibility;

    public partial class TreeList
    {
        protected override AccessibleObject CreateAccessibilityInstance() => new RoleAccessible(this, AccessibleRole.Outline);
    }
}
