// Stand-in for the CAD host's API: a work plane of a component as seen in the assembly that places it.
namespace Inventor
{
    public partial class WorkPlaneProxyObject : WorkPlaneProxy
    {
        internal WorkPlaneProxyObject(WorkPlane native, ComponentOccurrence occurrence)
        {
            NativeObject = native;
            ContainingOccurrence = occurrence;
        }

        public WorkPlane NativeObject { get; }
        public ComponentOccurrence ContainingOccurrence { get; }
        public string Name => NativeObject.Name;
    }
}
