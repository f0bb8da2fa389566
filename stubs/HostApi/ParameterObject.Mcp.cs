// Stand-in for the CAD host's API: what the MCP tools read and change of ParameterObject.
namespace Inventor
{
    public partial class ParameterObject
    {
        public ObjectsEnumerator Dependents { get; set; } = EmptyCollection.Instance;
        public ActionTypeEnum DisabledActionTypes { get; set; }
        public ParameterDisplayFormatEnum DisplayFormat { get; set; }
        public object DrivenBy { get; set; }
        public HealthStatusEnum HealthStatus { get; set; }
        public bool InUse { get; set; }
        public double ModelValue { get; set; }
        public ModelValueTypeEnum ModelValueType { get; set; }
        public object Parent { get; set; }
        public int Precision { get; set; }
        public string ToleranceInfo { get; set; }
        public ObjectTypeEnum Type { get; set; }
    }
}
