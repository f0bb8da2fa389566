/*
 * Builds one XML element string for a usage waypoint, a type plus name-value attributes in the
 * order added; ParameterChangeCIP fills in its rules-run count and hands the text to the host.
 */
namespace iLogic.Utility
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>A usage waypoint that the host records: &lt;CIPWaypoint type='...' name='value' .../&gt;.</summary>
    public class CIPWaypoint
    {
        private readonly List<KeyValuePair<string, string>> m_attributes = new List<KeyValuePair<string, string>>();

        public string Type { get; set; }

        public void AddAttribute(string name, string value) => m_attributes.Add(new KeyValuePair<string, string>(name, value));

        public string ToXml()
        {
            // A null Type becomes an empty value, since XAttribute rejects null.
            var element = new XElement("CIPWaypoint", new XAttribute("type", Type ?? string.Empty));
            // Each added name must be unique and not "type", or XElement.Add throws on the
            // duplicate attribute.
            foreach (var attribute in m_attributes)
                element.Add(new XAttribute(attribute.Key, attribute.Value ?? string.Empty));
            return element.ToString(SaveOptions.DisableFormatting);
        }
    }
}
