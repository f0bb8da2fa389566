// Stand-in for the CAD host's API: the open views.
namespace Inventor
{
    public interface Views : System.Collections.IEnumerable
    {
    }
}
