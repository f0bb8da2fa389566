// Stand-in for the CAD host's API: an add-in that the host program activated: its class id is its server class's Guid,
// which is also its client id, its automation object the server's.
namespace Inventor
{
    public class ApplicationAddInObject : ApplicationAddIn
    {
        private readonly ApplicationAddInServer m_server;

        public ApplicationAddInObject(ApplicationAddInServer server)
        {
            m_server = server;
        }

        public string ClassIdString => "{" + m_server.GetType().GUID.ToString().ToUpperInvariant() + "}";
        public string ClientId => ClassIdString;
        public bool Activated => true;
        public object Automation => m_server.Automation;
    }
}
