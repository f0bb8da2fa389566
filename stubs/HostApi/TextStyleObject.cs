// Stand-in for the CAD host's API: a text style; callers read its font late-bound.
namespace Inventor
{
    public class TextStyleObject
    {
        public TextStyleObject(string font)
        {
            Font = font;
        }

        public string Font { get; set; }
    }
}
