/*
 * Two XYZ points describing a model's positioning, deserialized by RceBroker.GetRevitLocationInfo.
 */
namespace RceBrokerUtils
{
    public sealed class RevitPoint
    {
        public double X;
        public double Y;
        public double Z;
    }

    public sealed class RevitPositioningInfo
    {
        public RevitPoint ProjectBasePoint;
        public RevitPoint SurveyPoint;
    }
}
