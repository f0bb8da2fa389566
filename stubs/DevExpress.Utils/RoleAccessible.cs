// Stand-in for DevExpress WinForms (DevExpress.Accessibility): the accessible object of a control, with the role that the suite's control reports.
namespace DevExpress.Accessibility
{
    using System.Windows.Forms;

    public class RoleAccessible : Control.ControlAccessibleObject
    {
        private readonly AccessibleRole m_role;

        public RoleAccessible(Control owner, AccessibleRole role)
            : base(owner)
        {
            m_role = role;
        }

        public override AccessibleRole Role => Owner.AccessibleRole != AccessibleRole.Default ? Owner.AccessibleRole : m_role;
    }
}
