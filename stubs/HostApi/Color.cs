// Stand-in for the CAD host's API: an RGB colour.
namespace Inventor
{
    public interface Color
    {
        byte Red { get; }
        byte Green { get; }
        byte Blue { get; }
        double Opacity { get; set; }
    }
}
