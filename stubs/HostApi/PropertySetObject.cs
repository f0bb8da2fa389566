// Stand-in for the CAD host's API: one named set of properties.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public partial class PropertySetObject : PropertySet
    {
        internal readonly List<PropertyObject> Properties;

        internal PropertySetObject(string name, params (string Name, string Value)[] properties)
        {
            Name = name;
            Properties = properties.Select((p, i) => new PropertyObject(p.Name, p.Value) { PropId = i + 2 }).ToList();
        }

        public string Name { get; }
        /// <summary>
        /// The lookup table has no entry for "Inventor Document Summary Information", so that set's
        /// internal name is null here, while the host always gives each set a format id.
        /// </summary>
        public string InternalName => PropertySetInternalNames.Of(Name);
        public int Count => Properties.Count;

        public Property get_ItemByPropId(int PropId) =>
            Properties.FirstOrDefault(p => p.PropId == PropId) ?? throw new System.ArgumentException("No property with id " + PropId + " in " + Name + ".");

        public Property Add(object PropValue, string Name = "", object PropId = null)
        {
            if (Properties.Any(p => p.Name == Name))
            {
                throw new System.ArgumentException(Name + " is already in " + this.Name + ".");
            }
            var property = new PropertyObject(Name, PropValue) { PropId = PropId is int id ? id : Properties.Select(p => p.PropId).DefaultIfEmpty(1).Max() + 1 };
            Properties.Add(property);
            return property;
        }

        public IEnumerator GetEnumerator() => Properties.GetEnumerator();
    }
}
