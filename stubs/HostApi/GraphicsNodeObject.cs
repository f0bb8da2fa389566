// Stand-in for the CAD host's API: a node of client graphics, recorded: its id, the bodies it shows, its
// transformation; nothing is drawn.
namespace Inventor
{
    using System.Collections.Generic;

    public class GraphicsNodeObject : GraphicsNode
    {
        private readonly ClientGraphicsObject m_owner;

        internal GraphicsNodeObject(ClientGraphicsObject owner, int id)
        {
            m_owner = owner;
            Id = id;
        }

        public int Id { get; }
        public List<SurfaceBody> Bodies { get; } = new List<SurfaceBody>();
        public Matrix Transformation { get; set; } = new MatrixObject();
        public bool IsTransparentInPlaceEdit { get; set; }

        public void AddSurfaceGraphics(SurfaceBody Body) => Bodies.Add(Body);

        public void Delete() => m_owner.Nodes.Remove(this);
        public string DisplayName { get; set; } = "";
    }
}
