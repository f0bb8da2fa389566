// Stand-in for the CAD host's API: a dimension of a drawing (the stand-in's drawings hold none).
namespace Inventor
{
    public interface GeneralDimension
    {
    }
}
