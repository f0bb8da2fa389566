/*
 * A validation action base whose value comparison treats every compared action as matching.
 */
namespace Autodesk.Inventor.UiaModel
{
    public class ActionValidation : UserActionBase
    {
        protected override bool _IsSameValue(UserActionBase obj)
        {
            return true;
        }
    }
}
