// Stand-in for the web app bridge library: what .NET registers for a web app, told what its page sends.
namespace WebAppBridge.Messaging
{
    public interface IMessageHandler
    {
        void OnConnectionReady();
        void OnMessageReceived(IMessage message);
        void OnCommand(string commandId, string args);
    }
}
