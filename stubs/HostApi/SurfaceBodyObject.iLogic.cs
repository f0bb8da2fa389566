// Stand-in for the CAD host's API: a body's faces and edges (no geometry; each face and edge keeps its attribute sets,
// saved with the document as the number of faces and edges and the attribute sets of each).
namespace Inventor
{
    using System;
    using System.Linq;
    using System.Xml.Linq;

    public partial class SurfaceBodyObject
    {
        internal BodyEntitiesObject FacesObject { get; } = new BodyEntitiesObject();
        internal BodyEntitiesObject EdgesObject { get; } = new BodyEntitiesObject();
        public Edges Edges => EdgesObject;

        /// <summary>A body of the stand-in's XML: its name, the number of its faces and edges, the attribute sets of each.</summary>
        internal static SurfaceBodyObject FromXml(XElement element, Action changed)
        {
            var body = new SurfaceBodyObject((string)element.Attribute("name"));
            body.Faces = body.FacesObject;
            body.Read(body.FacesObject, ObjectTypeEnum.kFaceObject, (int?)element.Attribute("faces") ?? 0, element.Elements("Face"), changed);
            body.Read(body.EdgesObject, ObjectTypeEnum.kEdgeObject, (int?)element.Attribute("edges") ?? 0, element.Elements("Edge"), changed);
            return body;
        }

        private void Read(BodyEntitiesObject entities, ObjectTypeEnum type, int count, System.Collections.Generic.IEnumerable<XElement> saved, Action changed)
        {
            for (int i = 1; i <= count; i++)
            {
                var sets = new AttributeSetsObject();
                XElement entity = saved.FirstOrDefault(e => (int)e.Attribute("index") == i);
                if (entity != null)
                    sets.ReadFrom(entity.Elements("AttributeSet"));
                sets.Changed = changed;
                entities.Items.Add(new BodyEntityObject(this, type, sets, i));
            }
        }

        internal XElement ToXml() => new XElement("SurfaceBody", new XAttribute("name", Name),
            new XAttribute("faces", FacesObject.Count), new XAttribute("edges", EdgesObject.Count),
            EntitiesToXml("Face", FacesObject), EntitiesToXml("Edge", EdgesObject));

        private static System.Collections.Generic.IEnumerable<XElement> EntitiesToXml(string name, BodyEntitiesObject entities) =>
            entities.Items.Select((e, i) => new XElement(name, new XAttribute("index", i + 1), e.AttributeSetsObject.ToXml()))
                .Where(e => e.HasElements);
    }
}
