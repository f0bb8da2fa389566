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
        public HealthStatusEnum HealthStatus { get; set; }
        public bool InUse { get; set; }
        public double ModelValue { get; set; }
        public ModelValueTypeEnum ModelValueType { get; set; }
        private object m_parent;
        private ObjectTypeEnum? m_type;

        /// <summary>The document of the parameter's list unless set.</summary>
        public object Parent { get => m_parent ?? Owner?.Document; set => m_parent = value; }
        public int Precision { get; set; }
        public string ToleranceInfo { get; set; }
        /// <summary>A model or a user parameter, by its kind, unless set.</summary>
        public ObjectTypeEnum Type
        {
            get => m_type ?? (ParameterType == ParameterTypeEnum.kModelParameter ? ObjectTypeEnum.kModelParameterObject : ObjectTypeEnum.kUserParameterObject);
            set => m_type = value;
        }
    }
}
