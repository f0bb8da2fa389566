using System;
using System.Globalization;

namespace Autodesk.InventorAddins.Common;

/// <summary>
/// Exception that indicates that the user has canceled a process
/// through the UI.
/// </summary>
[Serializable]
public class CommandCanceledException : Exception
{
    /// <summary>
    /// Constructor with default cancel-message ("by user")
    /// </summary>
    public CommandCanceledException() : this("by user")
    {
    }

    /// <summary>
    /// Constructor with specific message
    /// </summary>
    /// <param name="message">Specific message</param>
    public CommandCanceledException(string message) : this(message, null)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="message">Cancel message</param>
    /// <param name="innerException">Inner exception</param>
    public CommandCanceledException(string message, Exception innerException) : base(string.Format(CultureInfo.CurrentCulture, "Processing canceled: {0}", message), innerException)
    {
    }
}
