// Stand-in for the CAD host's API: one parameter of a document.
namespace Inventor
{
    public interface Parameter
    {
        string Name { get; }
        object Value { get; set; }
    }
}
