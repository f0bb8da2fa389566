// Stand-in for the CAD host's API: a work plane of a part or assembly definition (a name: there is no geometry).
namespace Inventor
{
    public partial class WorkPlaneObject : WorkPlane
    {
        internal WorkPlaneObject(ComponentDefinition definition, string name)
        {
            Definition = definition;
            Name = name;
        }

        internal ComponentDefinition Definition { get; }
        public string Name { get; }
    }
}
