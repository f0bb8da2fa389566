/*
 * Serves as the receiving side of a CommTermBase. It decodes the message name written by
 * _SendMessage, finds the handler registered under that name, and returns whatever the handler
 * writes as the reply bytes.
 */
using System;
using System.IO;
using System.Text;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// The channel which dispatches incoming messages to the handlers of a CommTerm
  /// </summary>
  internal class InputMessageChannel : IMessageChannel
  {
    public InputMessageChannel(CommTermBase term)
    {
      _Term = term;
    }

    public byte[] SendMessage(byte[] message)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(message, false));
      string messageName = reader._ReadString();
      d_MessageHandler handler = _Term.FindMessageHandler(messageName);
      // For an unknown name, the error text is stored in ModuleInterface.LastError before the
      // exception is thrown.
      if (null == handler)
      {
        string error = "Can't find the message handler for: " + messageName;
        ModuleInterface.LastError = error;
        throw new NotImplementedException(error);
      }

      MemoryStream outputStream = new MemoryStream(1024);
      BinaryWriter writer = new BinaryWriter(outputStream, Encoding.Unicode);
      // The handler reads its parameters from this same reader, which is now positioned just past
      // the name.
      handler(messageName, reader, writer);
      return outputStream.ToArray();
    }

    private CommTermBase _Term;
  }
}
