/*
 * A recorded mouse move kept as a value string on the scene view; both constructors set the mouse
 * automation id, the SceneView source and the User trigger.
 */
namespace Autodesk.Inventor.UiaModel
{
    public class MouseMove : UserActionValue
    {
        public MouseMove()
        {
            UISource = AutomationObjectSource.SceneView;
            AutomationId = Consts.MOUSE_AUTOMATIONID;
            TriggerSource = ActionTrigger.User;
        }

        public MouseMove(string newValue)
            : base(newValue)
        {
            UISource = AutomationObjectSource.SceneView;
            AutomationId = Consts.MOUSE_AUTOMATIONID;
            TriggerSource = ActionTrigger.User;         //由用户操作产生.
        }
    }
}
