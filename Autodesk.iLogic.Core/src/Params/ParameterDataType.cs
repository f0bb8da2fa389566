namespace iLogic
{
    /// <summary>
    /// The kind of value that a parameter holds; callers use both the Vt and the k names.
    /// </summary>
    public enum ParameterDataType
    {
        kNumberDataType,
        kTextDataType,
        kBooleanDataType,
        VtText = kTextDataType,
        VtBool = kBooleanDataType,
        kNumberParameterType = kNumberDataType,
        kTextParameter = kTextDataType,
        kExpression = kNumberDataType,
    }
}
