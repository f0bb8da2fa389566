// Stand-in for the CAD host's API: a part's bodies, kept in its XML as <SurfaceBody name=".."/>.
namespace Inventor
{
    using System.Linq;
    using System.Xml.Linq;

    public partial class PartDocumentObject
    {
        protected override void ReadMore(XElement root) =>
            ComponentDefinition.SurfaceBodies.Items.AddRange(root.Elements("SurfaceBody").Select(b => SurfaceBodyObject.FromXml(b, () => Dirty = true)));

        protected override void WriteMore(XElement root) =>
            root.Add(ComponentDefinition.SurfaceBodies.Items.Select(b => ((SurfaceBodyObject)b).ToXml()));
    }
}
