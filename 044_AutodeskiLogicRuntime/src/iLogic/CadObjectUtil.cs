using System;
using System.Reflection;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Late-bound reads of host objects. The namespace is the iLogic core's (032), which sees this
    /// class through its reference to this assembly.
    /// </summary>
    public static class CadObjectUtil
    {
        /// <summary>
        /// The type that a host object reports through its Type property; kGenericObject for null or
        /// an object that reports none.
        /// </summary>
        public static ObjectTypeEnum GetObjectType(object obj)
        {
            if (obj == null)
                return ObjectTypeEnum.kGenericObject;
            try
            {
                return (ObjectTypeEnum)obj.GetType().InvokeMember("Type", BindingFlags.GetProperty, null, obj, null);
            }
            catch (MissingMemberException)
            {
                return ObjectTypeEnum.kGenericObject;
            }
        }

        /// <summary>A host object's property read late-bound by name (the host's objects share no interface for it).</summary>
        public static object GetPropertyValue(object obj, string propertyName) =>
            obj.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, null);
    }
}
