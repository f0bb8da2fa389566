// Stand-in for the CAD host's API: the shape around an inspection dimension.
namespace Inventor
{
    public enum InspectionDimensionShapeEnum
    {
    }
}
