/*
 * Plays actions aimed at the prompt dialog through its WPF automation peer. _CanPlay finds the
 * dialog among Inventor's windows, builds a peer for its root, searches for the action's
 * AutomationId and stores the peer in the context for the base player. If any step finds nothing,
 * the action is marked skipped.
 */
using Autodesk.Inventor.Prompter;
using Autodesk.Inventor.UiaModel;
using System;
using System.Diagnostics;
using System.Windows.Automation.Peers;
using System.Windows.Interop;

namespace Autodesk.Inventor.UiaPlayer;

[UISource(AutomationObjectSource.Prompter)]
class PrompterActionPlayer : AutomationPeerActionPlayer
{
    public PrompterActionPlayer()
        : base("Prompter")
    {
    }

    protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
    {
        AutomationPeer peer = _FindAutomationPeer(action);
        if (peer == null)
        {
            ctx.Status = ActionStatus.Skip;
            return false;
        }

        ctx.ActionPlayerContext =
            new _UserActionPlayerContext
            {
                Peer = peer,
            };
        return true;
    }

    protected AutomationPeer _FindAutomationPeer(UserActionBase action)
    {
        PromptDialog prompterView = FindPrompter();
        if (prompterView == null)
            return null;

        AutomationPeer root = UIElementAutomationPeer.CreatePeerForElement(prompterView);
        if (root == null)
            return null;

        return _FindAutomationPeer(root, action.AutomationId);
    }

    internal static PromptDialog FindPrompter()
    {
        try
        {
            // The process id is passed to the window finder as an IntPtr. Windows without an
            // HwndSource, which do not host WPF content, are passed over, and any exception ends
            // the search with null.
            foreach (var h in WIN32API.FindWindowsOfInventor(new IntPtr(Process.GetCurrentProcess().Id)))
            {
                HwndSource hwndSource = HwndSource.FromHwnd(h);
                if (hwndSource == null)
                    continue;

                if (hwndSource.RootVisual is PromptDialog prompt)
                    return prompt;
            }
        }
        catch
        {
            // ignore.
        }

        return null;
    }
}
