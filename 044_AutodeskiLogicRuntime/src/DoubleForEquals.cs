namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// A double that rule code compares with = : two values are equal when they agree within
    /// DoubleUtil's tolerance.
    /// </summary>
    public struct DoubleForEquals
    {
        public DoubleForEquals(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public override bool Equals(object obj)
        {
            return (obj is DoubleForEquals other) && DoubleUtil.DoublesAreEqual(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return DoubleUtil.ToStringNET4(Value);
        }
    }
}
