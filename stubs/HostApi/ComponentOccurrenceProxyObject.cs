// Stand-in for the CAD host's API: an occurrence of a sub-assembly as seen from the occurrence that places it (its name,
// file and transform as the native occurrence has them when it is asked for).
namespace Inventor
{
    public class ComponentOccurrenceProxyObject : ComponentOccurrenceObject, ComponentOccurrenceProxy
    {
        internal ComponentOccurrenceProxyObject(ComponentOccurrenceObject native, ComponentOccurrenceObject parent)
            : base(native.Owner, native.File, native.Name, native.Transformation, parent)
        {
            NativeObject = native;
        }

        public ComponentOccurrence NativeObject { get; }
        public override ObjectTypeEnum Type => ObjectTypeEnum.kComponentOccurrenceProxyObject;
    }
}
