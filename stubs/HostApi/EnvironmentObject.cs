// Stand-in for the CAD host's API: an environment known by its internal name.
namespace Inventor
{
    public partial class EnvironmentObject : Environment
    {
        public EnvironmentObject(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }
    }
}
