namespace iLogic.CaptureCurrentState
{
    using iLogic.EntityNameStorage;
    using System.Linq;
    using Inventor;

    /// <summary>What the capture of drawing curves does to the model: it names the model entity that a curve shows.</summary>
    public static class CaptureDrawingCurveState
    {
        /// <summary>Gives the entity the first free name of its kind (in its part) and returns it; an entity with a name keeps it.</summary>
        public static string AddDefaultNameToEntity(object nativeEntity)
        {
            string name = EntityNameUtil.GetEntityName(nativeEntity);
            if (!string.IsNullOrEmpty(name))
                return name;
            var body = CadObjectUtil.GetPropertyValue(nativeEntity, "Parent") as SurfaceBody;
            Document doc = Autodesk.iLogic.Core.iLogicCentral.Instance.Application.Documents.Cast<Document>()
                .FirstOrDefault(d => d is PartDocument p && p.ComponentDefinition.SurfaceBodies.Cast<SurfaceBody>().Contains(body));
            if (doc == null)
                return "";
            var names = new EntityNameListAttributeSet(doc);
            name = new EntityNaming(names, nativeEntity).AutoName();
            names.Update(name, nativeEntity);
            return name;
        }
    }
}
