// Stand-in for the CAD host's API: the object type of a drawing resource.
namespace Inventor
{
    public partial class DrawingResourceObject
    {
        public ObjectTypeEnum Type { get; set; }
    }
}
