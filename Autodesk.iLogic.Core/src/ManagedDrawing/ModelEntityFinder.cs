namespace Autodesk.iLogic.Core.ManagedDrawing
{
    using System.Collections.Generic;
    using global::iLogic;
    using global::iLogic.CaptureCurrentState;
    using global::iLogic.EntityNameStorage;
    using Inventor;

    /// <summary>
    /// The model entity that a drawing curve (segment) shows: the view and sheet it is in, the entity in the model (as
    /// the view sees it, maybe through components), the entity in its own part (ModelNativeEntity) and its name, and
    /// where it lives (ModelEntityContext). Another object than a curve or segment is refused (ArgumentException).
    /// </summary>
    public class ModelEntityFinder
    {
        public ModelEntityFinder(object drawingEntity)
        {
            DrawingCurve curve = drawingEntity as DrawingCurve ?? (drawingEntity as DrawingCurveSegment)?.Parent
                ?? throw new System.ArgumentException("Not a drawing curve");
            DrawingView = curve.Parent;
            Sheet = DrawingView?.Parent;
            ModelEntity = curve.ModelGeometry;
            var path = new List<ComponentOccurrence>();
            object native = ModelEntity;
            while (native != null && CadObjectUtil.GetObjectType(native) is ObjectTypeEnum.kFaceProxyObject or ObjectTypeEnum.kEdgeProxyObject or ObjectTypeEnum.kVertexProxyObject)
            {
                if (CadObjectUtil.GetPropertyValue(native, "ContainingOccurrence") is ComponentOccurrence occurrence)
                    path.Insert(0, occurrence);
                native = CadObjectUtil.GetPropertyValue(native, "NativeObject");
            }
            ModelNativeEntity = native;
            // Geometry that an assembly feature made has no entity in a part.
            AffectedByAssemblyFeature = native == null && ModelEntity != null;
            ModelEntityName = EntityNameUtil.GetEntityName(native);
            ModelEntityContext = new ModelEntityContext(path, native);
        }

        public DrawingView DrawingView { get; }
        public Sheet Sheet { get; }
        public object ModelEntity { get; }
        public object ModelNativeEntity { get; }
        public bool AffectedByAssemblyFeature { get; }
        public string ModelEntityName { get; set; }
        public ModelEntityContext ModelEntityContext { get; }
    }

    /// <summary>Where a model entity lives: its part, the component that shows it and the path of components to it.</summary>
    public class ModelEntityContext
    {
        internal ModelEntityContext(List<ComponentOccurrence> path, object nativeEntity)
        {
            ComponentOccurrence = path.Count == 0 ? null : path[path.Count - 1];
            ComponentOccurrencePath = CaptureCurrentStateBase.FormatComponentOccurrencePath(path);
            ContainingDocument = ComponentOccurrence != null
                ? CadAssemblyUtil.DocFromComponentOccurrence(ComponentOccurrence, false)
                : DocumentOfEntity(nativeEntity);
        }

        public ComponentOccurrence ComponentOccurrence { get; }
        public string ComponentOccurrencePath { get; }
        public Document ContainingDocument { get; }

        private static Document DocumentOfEntity(object entity)
        {
            var body = entity == null ? null : CadObjectUtil.GetPropertyValue(entity, "Parent") as SurfaceBody;
            foreach (Document doc in iLogicCentral.Instance.Application.Documents)
            {
                if (doc is PartDocument part)
                    foreach (SurfaceBody candidate in part.ComponentDefinition.SurfaceBodies)
                        if (candidate == body)
                            return doc;
            }
            return null;
        }
    }
}
