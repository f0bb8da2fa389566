// Stand-in for the CAD host's API: a bomquantity object, with the members that the callers read.
namespace Inventor
{
    public interface BOMQuantity
    {
        void GetBaseQuantity(out BOMQuantityTypeEnum QuantityType, out object Quantity);
        string UnitQuantity { get; }
        string BaseUnits { get; set; }
        void SetBaseQuantity(BOMQuantityTypeEnum QuantityType, object Quantity = null);
    }
}
