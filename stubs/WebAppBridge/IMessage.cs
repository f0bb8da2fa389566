// Stand-in for the web app bridge library: a message between the page and .NET, a name and its text.
namespace WebAppBridge.Messaging
{
    public interface IMessage
    {
        string Name { get; }
        string Payload { get; }
    }
}
