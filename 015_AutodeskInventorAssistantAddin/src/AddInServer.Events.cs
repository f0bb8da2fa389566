using Inventor;
using Autodesk.Inventor.AssistantAddin.UI;

namespace Autodesk.Inventor.AssistantAddin;

/// <summary>
/// The host's events that the add-in follows: an option change (the theme) and the help and hide of the dockable
/// windows (the assistant panel's help topic and the balloon tip that tells how to bring it back).
/// </summary>
public partial class AddInServer
{
    private void _SubscribeToThemeChanges()
    {
        m_applicationEvents.OnApplicationOptionChange += _OnApplicationOptionsChanged;
    }

    private void _UnsubscribeToThemeChanges()
    {
        if (m_applicationEvents != null)
        {
            m_applicationEvents.OnApplicationOptionChange -= _OnApplicationOptionsChanged;
        }
    }

    private void _RegisterContextHelp()
    {
        m_dockableWindowEvents = m_inventorApplication.UserInterfaceManager.DockableWindows.Events;
        m_dockableWindowEvents.OnHelp += _DockableWindowEvents_OnHelp;
        m_dockableWindowEvents.OnHide += _DockableWindowEvents_OnHide;
    }

    private void _UnregisterContextHelp()
    {
        if (m_dockableWindowEvents != null)
        {
            m_dockableWindowEvents.OnHelp -= _DockableWindowEvents_OnHelp;
            m_dockableWindowEvents.OnHide -= _DockableWindowEvents_OnHide;
            m_dockableWindowEvents = null;
        }
        // The tip is shown only when the panel is hidden.
        PanelCloseBalloonTip.Cleanup();
    }
}
