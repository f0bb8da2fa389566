// Stand-in for the CAD host's API: the styles and layers that a drawing standard gives new annotations.
namespace Inventor
{
    public interface ObjectDefaultsStyle
    {
        DimensionStyle LinearDimensionStyle { get; }
        Layer LinearDimensionLayer { get; }
    }
}
