// Stand-in for the CAD host's API: an RGB colour value.
namespace Inventor
{
    public class ColorObject : Color
    {
        public ColorObject(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public double Opacity { get; set; } = 1;
    }
}
