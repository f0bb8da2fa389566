// Stand-in for the CAD host's API: a parameter that the user made (not one of the model's).
namespace Inventor
{
    public interface UserParameter : Parameter
    {
        string Units { get; set; }
        void Delete();
    }
}
