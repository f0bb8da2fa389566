/*
 * The base for utility actions: it tags each one with the Utility source and never reports a value
 * match.
 */
namespace Autodesk.Inventor.UiaModel
{
    public abstract class ActionUtility : UserActionBase
    {
        public ActionUtility()
        {
            UISource = AutomationObjectSource.Utility;
        }

        protected override bool _IsSameValue(UserActionBase obj)
        {
            return false;
        }
    }
}
