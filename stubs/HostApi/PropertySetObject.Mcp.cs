// Stand-in for the CAD host's API: a property set's internal name (its format id where the stand-in knows it)
// and display name (without the "Inventor " prefix), and a property by name or position. An unknown name throws as the host does (COMException).
namespace Inventor
{
    using System.Linq;

    public partial class PropertySetObject
    {
        public string DisplayName => Name.StartsWith("Inventor ") ? Name.Substring("Inventor ".Length) : Name;
        // By name (display name or name) or 1-based index.
        public Property this[object Index]
        {
            get
            {
                PropertyObject property = Index is string name
                    ? Properties.FirstOrDefault(p => p.Name == name) ?? throw new System.Runtime.InteropServices.COMException("No property " + name + " in " + Name + ".")
                    : Properties[System.Convert.ToInt32(Index) - 1];
                property.Owner = this;
                return property;
            }
        }
    }
}
