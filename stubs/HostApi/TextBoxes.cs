// Stand-in for the CAD host's API: the text boxes of a sketch.
namespace Inventor
{
    public interface TextBoxes : System.Collections.IEnumerable
    {
    }
}
