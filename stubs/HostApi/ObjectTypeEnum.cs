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
        kAssemblyDocumentObject,
        kPartDocumentObject,
        kDrawingDocumentObject,
        kAssemblyComponentDefinitionObject,
        kPartComponentDefinitionObject,
        kSheetMetalComponentDefinitionObject,
        kWeldmentComponentDefinitionObject,
        kWeldsComponentDefinitionObject,
        kVirtualComponentDefinitionObject,
        kShrinkWrapDefinitionObject,
        kContentCenterComponentDefinitionObject,
        kRepresentationComponentDefinitionObject,
        kComponentOccurrenceProxyObject,
        kNativeBrowserNodeDefinitionObject,
        kComponentOccurrenceObject,
        kDocumentObject,
    }
}
