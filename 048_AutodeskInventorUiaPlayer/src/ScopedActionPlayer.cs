/*
 * Base for players of scoped actions. It accepts every action, and its public begin and end
 * methods forward to virtual hooks that do nothing unless a subclass overrides them.
 */
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer;

abstract class ScopedActionPlayer : ActionPlayerBase
{
    public ScopedActionPlayer(string name)
        : base(name)
    {
    }

    protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
    {
        return true;
    }

    public void BeginPlayScopedAction(ScopedAction action, UserActionBase nextAction)
    {
        _BeginPlayScopedAction(action, nextAction);
    }

    public void EndPlayScopedAction(ScopedAction action, UserActionBase failedAction)
    {
        _EndPlayScopedAction(action, failedAction);
    }

    protected virtual void _BeginPlayScopedAction(ScopedAction action, UserActionBase nextAction)
    {
    }

    protected virtual void _EndPlayScopedAction(ScopedAction action, UserActionBase failedAction)
    {
    }

}
