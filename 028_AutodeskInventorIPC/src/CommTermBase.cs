/*
 * Holds one end of a two-way message link. Outgoing calls are serialized and pushed through an
 * injected output channel. Incoming calls arrive through an InputMessageChannel, which looks up
 * handlers registered here by name. Registration, removal and lookup all share a single name-keyed
 * handler dictionary.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection.Emit;

namespace Autodesk.Inventor.IPC
{
  public class CommTermBase
  {
    protected CommTermBase(IMessageChannel outputMessageChannel)
    {
      _OutputMessageChannel = outputMessageChannel;
      _InputMessageChannel = new InputMessageChannel(this);
    }


    public IMessageChannel InputMessageTransfer
    {
      get { return this._InputMessageChannel; }
    }

    /// <summary>
    /// To register a message handler
    /// </summary>
    /// <param name="name"></param>
    /// <param name="handler"></param>
    /// <returns></returns>
    public bool RegisterHandler(string name, d_MessageHandler handler)
    {
      // The first handler registered under a name is kept; a later duplicate is rejected with
      // false and does not replace it.
      if (_Handlers.Keys.Contains(name))
      {
        return false;
      }
      else
      {
        _Handlers.Add(name, handler);
        return true;
      }
    }

    /// <summary>
    /// To unregister a message handler
    /// </summary>
    /// <param name="name"></param>
    public void UnregisterHandler(string name)
    {
      _Handlers.Remove(name);
    }


    /// <summary>
    /// To find a message handler
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public d_MessageHandler FindMessageHandler(string name)
    {
      d_MessageHandler handler = null;
      _Handlers.TryGetValue(name, out handler);
      return handler;
    }

    /// <summary>
    /// Send the message with its parameters through the output channel
    /// </summary>
    /// <param name="messageName"></param>
    /// <param name="objs"></param>
    /// <returns></returns>
    protected BinaryReader _SendMessage(string messageName, params object[] objs)
    {
      // Each argument goes through _Write, so a collection is count-prefixed and a null argument
      // adds nothing.
      return _SendMessage(messageName, x =>
      {
        for (int i = 0; i < objs.Length; ++i)
        {
          x._Write(objs[i]);
        }
      });
    }


    protected BinaryReader _SendMessage(string messageName, Action<BinaryWriter> outputParameters)
    {
      MemoryStream inputStream = new MemoryStream(1024);
      BinaryWriter writer = new BinaryWriter(inputStream, Encoding.Unicode);
      // The name goes first so the receiving InputMessageChannel can read it and choose the
      // handler; "GetADPEnabled" is framed as the count 13 followed by 26 bytes.
      writer._WriteString(messageName);
      outputParameters(writer);
      // The call is synchronous, and the reply bytes come back as a reader positioned at the
      // start, for the caller to decode in order.
      byte[] buffer = _OutputMessageChannel.SendMessage(inputStream.ToArray());
      MemoryStream outputStream = new MemoryStream(buffer, false);
      BinaryReader reader = new BinaryReader(outputStream);

      return reader;
    }

    Dictionary<string, d_MessageHandler> _Handlers = new Dictionary<string, d_MessageHandler>();
    private IMessageChannel _OutputMessageChannel;
    private IMessageChannel _InputMessageChannel;
  }
}
