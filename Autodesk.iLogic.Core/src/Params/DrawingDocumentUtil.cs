namespace iLogic
{
    using Inventor;

    /// <summary>Drawing helpers.</summary>
    public static class DrawingDocumentUtil
    {
        /// <summary>The view of the curve that a geometry intent points at, or null.</summary>
        public static DrawingView GetDrawingView(GeometryIntent intent)
        {
            object geometry = intent?.Geometry;
            return (geometry as DrawingCurve)?.Parent ?? (geometry as DrawingCurveSegment)?.Parent?.Parent;
        }
    }
}
