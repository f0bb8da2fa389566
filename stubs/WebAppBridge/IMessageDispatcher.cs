// Stand-in for the web app bridge library: sends .NET's messages to a web app's page.
namespace WebAppBridge.Messaging
{
    public interface IMessageDispatcher
    {
        void Send(IMessage message);
    }
}
