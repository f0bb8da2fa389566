// Stand-in for the CAD host's API: what the MCP tools read and set of a parameter (precision, formats, model value
// as plain values; no dependents); a user parameter's units can be set and it can be deleted from its document.
// can be set and it can be deleted from its document.
namespace Inventor
{
    public partial class ParameterObject
    {
        string UserParameter.Units { get => Units; set => Units = value; }

        public void Delete()
        {
            if (Owner == null || !Owner.Remove(this))
            {
                throw new System.InvalidOperationException(Name + " cannot be deleted.");
            }
        }

        public ObjectsEnumerator Dependents => new ObjectsEnumeratorObject(new object[0]);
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
