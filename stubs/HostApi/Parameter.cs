// Stand-in for the CAD host's API: one parameter of a document.
namespace Inventor
{
    public interface Parameter
    {
        string Name { get; set; }
        object Value { get; set; }
        string Units { get; }
        ParameterTypeEnum ParameterType { get; }
        string Expression { get; set; }
        ExpressionList ExpressionList { get; }
        bool IsKey { get; set; }
        bool ExposedAsProperty { get; set; }
        string Comment { get; set; }
        int Precision { get; set; }
        ModelValueTypeEnum ModelValueType { get; set; }
        ParameterDisplayFormatEnum DisplayFormat { get; set; }
        ActionTypeEnum DisabledActionTypes { get; set; }
        double ModelValue { get; }
        object Parent { get; }
        ObjectsEnumerator Dependents { get; }
        string ToleranceInfo { get; }
        ObjectTypeEnum Type { get; }
        HealthStatusEnum HealthStatus { get; }
        bool InUse { get; }
        ObjectCollection DrivenBy { get; }
        double _Value { get; }
    }
}
