// Stand-in for the CAD host's API: the bomstructure values that the callers name.
namespace Inventor
{
    public enum BOMStructureEnum
    {
        kDefaultBOMStructure,
        kNormalBOMStructure,
        kPhantomBOMStructure,
        kReferenceBOMStructure,
        kInseparableBOMStructure,
        kPurchasedBOMStructure,
    }
}
