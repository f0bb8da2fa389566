namespace iLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Inventor;

    /// <summary>Work feature helpers.</summary>
    public static class CadWorkFeatureUtil
    {
        /// <summary>The parameters that a work feature's definition is driven by (an offset, an angle), or null when it has none.</summary>
        public static IList<Parameter> GetParams(WorkPlane workFeature)
        {
            object definition;
            try
            {
                definition = CadObjectUtil.GetPropertyValue(workFeature, "Definition");
            }
            catch (System.MissingMemberException)
            {
                return null;
            }
            if (definition == null)
                return null;
            var parameters = definition.GetType().GetProperties().Where(p => typeof(Parameter).IsAssignableFrom(p.PropertyType))
                .Select(p => (Parameter)p.GetValue(definition, null)).Where(p => p != null).ToList();
            return parameters.Count == 0 ? null : parameters;
        }
    }
}
