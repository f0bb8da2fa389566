using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Provides enumeration utility methods.
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// Assumes enum type.  See item attributes for description
        /// </summary>
        public static string GetEnumDescription(object enumValue)
        {
            if (enumValue == null)
            {
                throw new ArgumentNullException("enumValue");
            }

            Type type = enumValue.GetType();

            if (!type.IsEnum)
            {
                throw new ArgumentException("Not an enum value", "enumValue");
            }

            DescriptionAttribute da;

            // The field is looked up by the value's name. A value with no matching member, such as
            // a combined flag or an undefined number, makes GetField return null and
            // GetCustomAttribute throw.
            da = (DescriptionAttribute)Attribute.GetCustomAttribute(type.GetField(enumValue.ToString()),
                typeof(DescriptionAttribute));

            if (da == null)
            {
                // Members without a Description fall back to their name.
                return enumValue.ToString();
            }
            return da.Description;
        }


        /// <summary>
        /// Gets the corresponding enum value to its enum description.
        /// </summary>
        /// <param name="enumType"></param>
        /// <param name="strDescription"></param>
        /// <returns></returns>
        public static object GetEnumValueFromDescription(Type enumType, string strDescription)
        {
            try
            {
                // If no description matches, First throws and the catch returns null. A null or
                // non-enum type also ends in null. When two members share a description, the first
                // in dictionary order wins.
                var nameValue = GetEnumsNameDescription(enumType).First(item => item.Value == strDescription);

                return nameValue.Key;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a collection of values and their associated description for the 
        /// enumerator values defined in the input enumerator type.
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public static IEnumerable<KeyValuePair<object, string>> GetEnumsDescription(Type enumType)
        {
            return GetEnumsNameDescription(enumType).Select(nameDescription => new KeyValuePair<object, string>(nameDescription.Key, nameDescription.Value));
        }

        /// <summary>
        /// Gets the collection of enumerator names defined in the input type.
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetEnumNames(Type enumType)
        {
            if (enumType.IsEnum == false)
            {
                // A non-enum type gives null here instead of throwing.
                return null;
            }

            return Enum.GetNames(enumType);
        }

        /// <summary>
        /// Gets a collection of enum values mapped to their description.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>Dictionary collection of values to descriptions. / Dictonary that contains the values.</returns>
        /// <exception cref="ArgumentNullException">Type is a null reference.</exception>
        /// <exception cref="ArgumentException">Type is not an enum type.</exception>
        private static Dictionary<object, string> GetEnumsNameDescription(Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("type");

            if (enumType.IsEnum == false)
                throw new ArgumentException("type");

            // Get generic Array using the current Type object
            Array enumValuesArray = Enum.GetValues(enumType);

            //Get an enum-member fields info
            FieldInfo[] fieldInfos = enumType.GetFields();


            // Keys are boxed enum values.
            Dictionary<object, string>  valuesWithDescription = new Dictionary<object, string>();

            // Enumerate all values
            foreach (var enumValue in enumValuesArray)
            {
                DescriptionAttribute da = (DescriptionAttribute)Attribute.GetCustomAttribute((enumType.GetField(enumValue.ToString())),
                             typeof(DescriptionAttribute));

                if (da != null)
                {
                    // Assigning through the indexer, not Add, lets aliased members (same
                    // underlying value) overwrite each other instead of throwing.
                    valuesWithDescription[enumValue] = da.Description;
                }
                else
                {
                    valuesWithDescription[enumValue] = enumValue.ToString();
                }
            }

            return valuesWithDescription;
        }

        /// <summary>
        /// Converts a enumerator value to its descriptions counterpart and populates
        /// an IList with <see cref="KeyValuePair{T,TKey}"/>  which holds the enum
        /// values as keys and their descriptions as values.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>ArrayList of KeyValue pairs/ Values</returns>
        /// <exception cref="ArgumentNullException">Type is a null reference.</exception>
        public static IList ToList(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            ArrayList list = new ArrayList();

            // Enum.GetValues throws ArgumentException for a non-enum type. Each value goes through
            // GetEnumDescription, so undefined members are handled the same way as there.
            foreach (Enum value in Enum.GetValues(type))
                list.Add(new KeyValuePair<Enum, string>(value, GetEnumDescription(value)));

            return list;
        }
    }
}
