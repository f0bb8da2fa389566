namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// A 2D curve (a line or a polyline) that finds its point closest to another point.
    /// </summary>
    public interface IGCurve2d
    {
        GPoint2d GetClosePoint(GPoint2d otherPoint, out double distanceSquared);
    }
}
