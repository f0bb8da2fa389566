// Stand-in for the CAD host's API: what the MCP tools read and change of PropertySetObject.
namespace Inventor
{
    using System.Linq;

    public partial class PropertySetObject
    {
        public string DisplayName { get; set; }
        public string InternalName { get; set; }
        // By name (display name or name) or 1-based index.
        public Property this[object Index] =>
            Index is string name
                ? Properties.FirstOrDefault(p => p.DisplayName == name || p.Name == name) ?? throw new System.ArgumentException("No property " + name + " in " + Name + ".")
                : Properties[System.Convert.ToInt32(Index) - 1];
    }
}
