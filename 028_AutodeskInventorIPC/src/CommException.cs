using System;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// An exception carrying a pointer to the data of the failed communication
  /// </summary>
  public class CommException : Exception
  {
    /// <summary>
    /// Keeps the native pointer as given; this type does not free it.
    /// </summary>
    public CommException(nint data, string message) : base(message)
    {
      DataPtr = data;
    }

    public nint DataPtr
    {
      get; private set;
    }
  }
}
