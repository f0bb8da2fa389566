// Stand-in for the CAD host's API: the bomquantity type values that the callers name.
namespace Inventor
{
    public enum BOMQuantityTypeEnum
    {
        kParameterBOMQuantity,
        kEachBOMQuantity,
    }
}
