namespace AddinNETFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// The state a usage waypoint reports: its name (the waypoint's subtype) and its attributes.
    /// </summary>
    public class CIPState
    {
        public CIPState(string name, Dictionary<string, string> attributes)
        {
            Name = name;
            Attributes = attributes;
        }

        public string Name { get; }

        public Dictionary<string, string> Attributes { get; }
    }
}
