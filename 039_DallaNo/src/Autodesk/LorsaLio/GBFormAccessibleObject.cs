using System.Windows.Forms;
using Autodesk.LorsaLio;
using Autodesk.InventorBuilder;
namespace Autodesk.LorsaLio
{
    public class GBFormAccessibleObject : UiaAccessibleObjectBase
    {
        /// <summary>
        /// Create a new instance of <c>GBFormAccessibleObject</c>
        /// </summary>
        /// <param name="owner">The Windows Forms control that is associated
        /// with this <c>AccessibleObject</c></param>
        public GBFormAccessibleObject(Control owner)
            : base(owner)
        { }

        protected override string GetAutomationIdCore()
        {
            // The automation id is the control's Name with no fallback, so an unnamed form reports
            // an empty id and test tools cannot find it by id.
            return base.Owner.Name;
        }

        protected override int GetControlTypeCore()
        {
            // Always reported as a Window control type, whatever control owns this object.
            return AccessibleRoleControlTypeMap.GetControlType(AccessibleRole.Window);
        }
    }

}
