using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer;

/// <summary>
/// There are some extension points, which are only for extension for PickApproach first, but we found out that all these 
/// extension points are generic. This action player is to let use take the advantage of these extension points.
/// </summary>
[UISource(AutomationObjectSource.WPF)]
[UISource(AutomationObjectSource.Win32)]
class NoopActionPlayer : ActionPlayerBase
{
    /// <summary>
    /// Every action is accepted, and the four _Play overrides do nothing, so a recorded action
    /// routed here runs through the shared extension points without touching the UI.
    /// </summary>
    public NoopActionPlayer() : base("No op action player")
    {
        // Plays on the UIA thread, like the other UI-facing players.
        RunOnThread = UiaThread.UIA;
    }

    /// <summary>
    /// Always true: this player never rejects or skips an action by itself.
    /// </summary>
    protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
    {
        return true;
    }

    protected override void _Play(UserActionInvoke action)
    {
    }

    protected override void _Play(UserActionSelection action)
    {
    }

    protected override void _Play(UserActionToggle action)
    {
    }

    protected override void _Play(UserActionValue action)
    {
    }
}
