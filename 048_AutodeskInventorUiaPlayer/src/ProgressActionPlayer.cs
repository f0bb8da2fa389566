/*
 * Claims every action from the WPF progress source, marks it skipped in the context, and plays
 * value actions as no-ops.
 */
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer;

[UISource(AutomationObjectSource.WpfProgress)]
class ProgressActionPlayer : ActionPlayerBase
{
    public ProgressActionPlayer()
        : base("Progress Player")
    {
        RunOnThread = UiaThread.UIA;
    }

    protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
    {
        ctx.Status = ActionStatus.Skip;
        return true;
    }

    protected override void _Play(UserActionValue action)
    {
    }
}
