/*
 * Mouse action kept as a single value string on the scene view. Both constructors set the mouse
 * automation id and SceneView source, and serialization leaves those out along with Name.
 */
using System;

namespace Autodesk.Inventor.UiaModel
{
    public class MouseAction : UserActionValue
    {
        public MouseAction()
        {
            UISource = AutomationObjectSource.SceneView;
            AutomationId = Consts.MOUSE_AUTOMATIONID;
        }

        public MouseAction(string newValue)
            : base(newValue)
        {
            UISource = AutomationObjectSource.SceneView;
            AutomationId = Consts.MOUSE_AUTOMATIONID;
        }

        /// <summary>
        /// Compares only NewValue as an ordinal string, so two actions match just when their
        /// recorded values are identical.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            MouseAction mouseAction = obj as MouseAction;
            return (mouseAction != null
                && string.Equals(NewValue, mouseAction.NewValue));
        }

        #region WriteXml
        protected override bool _ShouldSerializeAutomationId()
        {
            return false;
        }
        protected override bool _ShouldSerializeUISource()
        {
            return false;
        }
        protected override bool _ShouldSerializeName()
        {
            return false;
        }
        #endregion
    }
}
