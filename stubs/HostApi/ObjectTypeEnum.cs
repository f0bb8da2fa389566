// Stand-in for the CAD host's API: the type that a host object reports through its Type property.
namespace Inventor
{
    public enum ObjectTypeEnum
    {
        kGenericObject,
        kWorkPointObject,
        kWorkPointProxyObject,
        kVertexObject,
        kVertexProxyObject,
        kImportedDWGComponentObject,
        kWorkPlaneObject,
        kWorkPlaneProxyObject,
        kWorkAxisObject,
        kWorkAxisProxyObject,
    }
}
