// Stand-in for the CAD host's API: the user coordinate systems of a part or assembly made here, by name.
namespace Inventor
{
    using System.Collections.Generic;

    public partial class UserCoordinateSystemsObject : UserCoordinateSystems
    {
        private readonly Dictionary<string, UserCoordinateSystem> m_systems = new Dictionary<string, UserCoordinateSystem>();

        public UserCoordinateSystem this[object Index] => m_systems[(string)Index];

        public UserCoordinateSystem Add(string name, Matrix transformation)
        {
            var ucs = new UserCoordinateSystemObject(transformation);
            m_systems.Add(name, ucs);
            return ucs;
        }
    }
}
