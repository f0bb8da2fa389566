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
        kComponentOccurrenceObject,
        kSheetObject,
        kDesignProjectObject,
        kDocumentObject,
        kFileObject,
        kModelStateObject,
        kPositionalRepObject,
        kDesignViewRepObject,
        kObjectInfoObject,
        kWorkPlaneObject,
        kWorkAxisObject,
        kClientBrowserNodeDefinitionObject,
        kUserCoordinateSystemObject,
        kFileNameObject,
    }
}
