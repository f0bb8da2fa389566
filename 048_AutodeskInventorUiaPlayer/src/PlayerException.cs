/*
 * Exception type the player raises for its own failures, optionally wrapping a cause.
 */
using System;

namespace Autodesk.Inventor.UiaPlayer;

class PlayerException : Exception
{
    public PlayerException() { }
    public PlayerException(string message) : base(message) { }
    public PlayerException(string message, Exception innerException) : base(message, innerException) { }
}
