// Stand-in for the CAD host's API: the user coordinate systems in the order they were added.
namespace Inventor
{
    public partial class UserCoordinateSystemsObject
    {
        public System.Collections.IEnumerator GetEnumerator() => m_systems.Values.GetEnumerator();
    }
}
