// Stand-in for the CAD host's API: transient copies of bodies (their names; no geometry).
namespace Inventor
{
    public class TransientBRepObject : TransientBRep
    {
        public SurfaceBody Copy(object Body) => new SurfaceBodyObject(((SurfaceBody)Body).Name, true);
    }
}
