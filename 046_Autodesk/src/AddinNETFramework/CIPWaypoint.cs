/*
 * Builds one usage waypoint as a single-line XML element and hands it to the host application to
 * record. The waypoint's name becomes the type attribute, the state's name becomes the subtype,
 * and each state attribute becomes an XML attribute of its own.
 */
namespace AddinNETFramework
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>
    /// A usage waypoint, written through the host as <c>&lt;CIPWaypoint type='...' subtype='...' attribute='...'/&gt;</c>.
    /// </summary>
    public class CIPWaypoint
    {
        private readonly string m_name;
        private readonly CIPState m_state;

        public CIPWaypoint(string name, CIPState state)
        {
            m_name = name;
            m_state = state;
        }

        private string ToXml()
        {
            var element = new XElement("CIPWaypoint", new XAttribute("type", m_name));
            if (m_state?.Name != null)
                element.Add(new XAttribute("subtype", m_state.Name));
            if (m_state?.Attributes != null)
            {
                // A key named type or subtype collides with an attribute already added, and
                // XElement throws on that; a null value is written as an empty string.
                foreach (KeyValuePair<string, string> attribute in m_state.Attributes)
                    element.Add(new XAttribute(attribute.Key, attribute.Value ?? string.Empty));
            }
            return element.ToString(SaveOptions.DisableFormatting);
        }

        public void SendCIP(Inventor.Application application) => application.WriteCIPWaypoint(ToXml());
    }
}
