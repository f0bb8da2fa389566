// Stand-in for the CAD host's API: one named set of properties.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class PropertySetObject : PropertySet
    {
        internal readonly List<PropertyObject> Properties;

        internal PropertySetObject(string name, params (string Name, string Value)[] properties)
        {
            Name = name;
            Properties = properties.Select(p => new PropertyObject(p.Name, p.Value)).ToList();
        }

        public string Name { get; }
        public int Count => Properties.Count;

        public IEnumerator GetEnumerator() => Properties.GetEnumerator();
    }
}
