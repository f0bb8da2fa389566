namespace iLogic
{
    /// <summary>
    /// A numeric parameter value in the parameter's own units.
    /// </summary>
    public class DoubleParamValue
    {
        public DoubleParamValue(double value) => DoubleValue = value;

        public double DoubleValue { get; }
    }
}
