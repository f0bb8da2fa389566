// Stand-in for the CAD host's API: the change manager, with the change definitions of each add-in (by client id).
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public class ChangeManagerObject : ChangeManager
    {
        private readonly Dictionary<string, ChangeDefinitionsObject> m_definitions = new Dictionary<string, ChangeDefinitionsObject>();

        internal ChangeManagerObject(ApplicationObject application)
        {
            Application = application;
        }

        internal ApplicationObject Application { get; }

        /// <summary>An add-in that has added no change definitions yet is refused, as the host does.</summary>
        public ChangeDefinitions this[string ClientId] =>
            m_definitions.TryGetValue(ClientId, out ChangeDefinitionsObject definitions) ? definitions : throw new ArgumentException("No change definitions for " + ClientId);

        public ChangeDefinitions Add(string ClientId)
        {
            if (m_definitions.ContainsKey(ClientId))
            {
                throw new ArgumentException("Change definitions for " + ClientId + " exist");
            }
            return m_definitions[ClientId] = new ChangeDefinitionsObject(this);
        }
    }
}
