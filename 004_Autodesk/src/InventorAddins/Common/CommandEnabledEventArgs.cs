namespace Autodesk.InventorAddins.Common;

/// <summary>
/// Custom event arguments that's passed to the 
/// CommandEnabledChanged event.
/// </summary>
public class CommandEnabledEventArgs : System.EventArgs
{
    // Holds the command state
    private bool commandEnabled;

    /// <summary>
    /// Creates an instance of this event argument object.
    /// </summary>
    public CommandEnabledEventArgs(bool enabled)
    {
        commandEnabled = enabled;
    }

    /// <summary>
    /// Gets or sets whether the command is enabled.
    /// </summary>
    public bool CommandEnabled
    {
        get { return commandEnabled; }
        // All handlers receive the same instance, so a value set here reaches later handlers but
        // not the factory's stored state.
        set { commandEnabled = value; }
    }
}
