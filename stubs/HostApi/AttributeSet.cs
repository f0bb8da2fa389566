// Stand-in for the CAD host's API: a named set of attributes that an add-in keeps on an object.
namespace Inventor
{
    public interface AttributeSet : System.Collections.IEnumerable
    {
    }
}
