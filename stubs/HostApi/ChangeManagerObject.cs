// Stand-in for the CAD host's API: the change manager: each add-in's change definitions by client id; asking for a
// client that has none throws.
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public class ChangeManagerObject : ChangeManager
    {
        private readonly Dictionary<string, ChangeDefinitionsObject> m_clients = new Dictionary<string, ChangeDefinitionsObject>(StringComparer.OrdinalIgnoreCase);

        public ChangeDefinitions this[string ClientId] =>
            m_clients.TryGetValue(ClientId, out ChangeDefinitionsObject definitions) ? definitions : throw new ArgumentException("No change definitions for " + ClientId);

        public ChangeDefinitions Add(string ClientId)
        {
            if (m_clients.ContainsKey(ClientId))
            {
                throw new ArgumentException("Change definitions for " + ClientId + " exist already");
            }
            return m_clients[ClientId] = new ChangeDefinitionsObject();
        }
    }
}
