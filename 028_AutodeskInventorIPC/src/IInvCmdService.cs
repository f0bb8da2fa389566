using System;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// Command services a UI module offers to the others (set into ModuleInterface.CmdService).
  /// </summary>
  public interface IInvCmdService
  {
    /// <summary>The image of a command, or null when it has none.</summary>
    Uri GetCmdImage(string cmdId, bool bLargeImage);
  }
}
