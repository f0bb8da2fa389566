namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Inventor;

    /// <summary>
    /// Parameter helpers: the kind of value, a parameter found by name, and the value in the parameter's own
    /// units (a rule sees "20" for a 20 mm length that the host keeps as 2 cm).
    /// </summary>
    public static class ParamUtil
    {
        private static readonly Dictionary<string, UnitsTypeEnum> LengthUnits = new Dictionary<string, UnitsTypeEnum>(StringComparer.OrdinalIgnoreCase)
        {
            { "mm", UnitsTypeEnum.kMillimeterLengthUnits },
            { "cm", UnitsTypeEnum.kCentimeterLengthUnits },
            { "m", UnitsTypeEnum.kMeterLengthUnits },
            { "in", UnitsTypeEnum.kInchLengthUnits },
            { "ft", UnitsTypeEnum.kFootLengthUnits },
        };

        public static ParameterDataType GetDataType(Parameter param)
        {
            if (param.Value is string)
                return ParameterDataType.kTextDataType;
            if (param.Value is bool)
                return ParameterDataType.kBooleanDataType;
            return ParameterDataType.kNumberDataType;
        }

        /// <summary>Model and user parameters take new values; reference and table parameters follow something else.</summary>
        public static bool ValueIsModifiable(Parameter param) =>
            param.ParameterType == ParameterTypeEnum.kUserParameter || param.ParameterType == ParameterTypeEnum.kModelParameter;

        public static bool ParamEquationIsValid(Parameter param) => param.Value != null;

        /// <summary>Whether the expression gives the parameter a value (the host evaluates it in the parameter's units).</summary>
        public static bool ParamEquationIsValid(Parameters parameters, Parameter param, string unused, string expression)
        {
            try
            {
                parameters.GetValueFromExpression(expression, param.Units);
                return true;
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }

        public static Parameter FindParameter(Document doc, string name) =>
            doc?.Parameters?.Cast<Parameter>().FirstOrDefault(p => p.Name == name);

        /// <summary>The value as a rule sees it: a length in the parameter's units, anything else as kept.</summary>
        public static object ValueInOwnUnits(Parameter param, Document doc) => ValueInOwnUnits(param, doc, param.Value);

        /// <summary>A value kept as the host keeps the parameter's (a length in database units) in the parameter's units.</summary>
        public static object ValueInOwnUnits(Parameter param, Document doc, object value)
        {
            if (value is double dbValue && LengthUnits.TryGetValue(param.Units ?? string.Empty, out var units))
                return doc.UnitsOfMeasure.ConvertUnits(dbValue, UnitsTypeEnum.kDatabaseLengthUnits, units);
            return value;
        }

        /// <summary>A length in the named units in database units; null when the units are no length units.</summary>
        public static double? LengthToDatabase(double value, string units, Document doc) =>
            LengthUnits.TryGetValue(units ?? string.Empty, out var from) ? doc.UnitsOfMeasure.ConvertUnits(value, from, UnitsTypeEnum.kDatabaseLengthUnits) : (double?)null;

        /// <summary>A value given in the parameter's own units, as the host keeps it.</summary>
        public static object ValueFromOwnUnits(Parameter param, Document doc, object value)
        {
            if (param.Value is string)
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            if (param.Value is bool)
                return Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
            double number = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            if (LengthUnits.TryGetValue(param.Units ?? string.Empty, out var units))
                return doc.UnitsOfMeasure.ConvertUnits(number, units, UnitsTypeEnum.kDatabaseLengthUnits);
            return number;
        }
    }
}
