// Stand-in for the CAD host's API: a text box seen through a sketched symbol (the stand-in's drawings hold none).
namespace Inventor
{
    public interface TextBoxProxy : TextBox
    {
    }
}
