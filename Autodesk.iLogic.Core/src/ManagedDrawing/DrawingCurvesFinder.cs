namespace Autodesk.iLogic.Core.ManagedDrawing
{
    using Inventor;

    /// <summary>Counts the curves of a view that show a model entity (an entity may show as several curves).</summary>
    public static class DrawingCurvesFinder
    {
        public static int GetDrawingCurvesCountInView(object modelEntity, string modelEntityName, DrawingView view, ComponentOccurrence occurrence)
        {
            if (view == null || modelEntity == null)
                return 0;
            int count = 0;
            foreach (DrawingCurve curve in (System.Collections.IEnumerable)global::iLogic.CadObjectUtil.GetPropertyValue(view, "DrawingCurves"))
            {
                if (Equals(curve.ModelGeometry, modelEntity))
                    count++;
            }
            return count;
        }
    }
}
