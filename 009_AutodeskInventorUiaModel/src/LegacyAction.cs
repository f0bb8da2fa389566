/*
 * Action on a child element addressed by a numeric ChildId under a parent element, whose parent
 * information is always serialized.
 */
namespace Autodesk.Inventor.UiaModel
{
    public class LegacyAction : UserActionBase
    {
        public LegacyAction() : base()
        {
        }

        /// <summary>
        /// A match needs the same ChildId, parent automation id and parent name together.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            LegacyAction legacyAction = obj as LegacyAction;
            return (legacyAction != null
                && object.Equals(ChildId, legacyAction.ChildId)
                && string.Equals(ParentAutomationId, legacyAction.ParentAutomationId)
                && string.Equals(ParentName, legacyAction.ParentName));
        }

        protected override bool _ShouldSerializeParentInfo()
        {
            return true;
        }

        public int ChildId { get; set; }
    }
}
