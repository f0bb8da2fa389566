using System.IO;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// A message handler: reads the message's arguments from input and writes its reply to output.
  /// </summary>
  public delegate void d_MessageHandler(string messageName, BinaryReader input, BinaryWriter output);
}
