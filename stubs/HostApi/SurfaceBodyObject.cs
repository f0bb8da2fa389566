// Stand-in for the CAD host's API: a part's body, kept in the part's XML as <SurfaceBody name=".."/>, or its transient copy.
namespace Inventor
{
    public partial class SurfaceBodyObject : SurfaceBody
    {
        public SurfaceBodyObject(string name, bool isTransient = false)
        {
            Name = name;
            IsTransient = isTransient;
        }

        public string Name { get; }
        public bool IsTransient { get; }
    }
}
