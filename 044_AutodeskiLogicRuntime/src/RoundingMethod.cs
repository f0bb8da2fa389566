namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// How MathString.RoundToFraction rounds to the fraction step: to the nearest, up or down.
    /// </summary>
    public enum RoundingMethod
    {
        Round,
        RoundUp,
        RoundDown
    }
}
