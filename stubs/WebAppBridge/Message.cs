// Stand-in for the web app bridge library: the message that the bridge builds from what a page posts.
namespace WebAppBridge.Data
{
    using WebAppBridge.Messaging;

    public class Message : IMessage
    {
        public Message(string name, string payload)
        {
            Name = name;
            Payload = payload;
        }

        public string Name { get; }
        public string Payload { get; }

        public override string ToString() => Name + " " + Payload;
    }
}
