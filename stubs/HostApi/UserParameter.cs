// Stand-in for the CAD host's API: a user parameter object, with the members that the callers read.
namespace Inventor
{
    public interface UserParameter : Parameter
    {
        string Units { get; set; }
        void Delete();
    }
}
