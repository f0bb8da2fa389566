namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// One end of a comm term's channel: takes a whole message (name, then arguments, as
  /// CommTermBase._SendMessage writes them) and returns the bytes that the other end wrote back.
  /// </summary>
  public interface IMessageChannel
  {
    byte[] SendMessage(byte[] message);
  }
}
