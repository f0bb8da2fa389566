/*
 * Maps UI builder property requests onto a document's Inventor property sets. iPropertyAccess
 * resolves a set and property name to a Property, returning null where the COM lookup throws.
 * iPropertyConnector uses it to list properties: the three standard sets come from fixed name
 * lists, and the custom set comes from enumerating the document. It also reads and writes values.
 * Writes skip missing and read-only properties, replace null with a type-appropriate default, and
 * happen only when the value differs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;
using iLogic;
using Inventor;

namespace iLogic.UiBuilderConnect
{
    public class iPropertyAccess
    {
        private Document doc;
        public iPropertyAccess(Document doc)
        {
            this.doc = doc;
        }

        public static iPropertyIdentifier GetInternalPropertyName(string setName, string propertyName)
        {
            // GetBetterPropertySetName may rewrite propertyName through ref. Arguments are
            // evaluated left to right, so the identifier receives the adjusted property name.
            return new iPropertyIdentifier(
                CadPropertiesInRule.GetBetterPropertySetName(setName, ref propertyName), propertyName);
        }

        public Property GetProperty(string setName, string propertyName)
        {
            // Names are normalised first, so display-style set names still resolve.
            setName = CadPropertiesInRule.GetBetterPropertySetName(setName, ref propertyName);
            return GetPropertyByInternalName(setName, propertyName);
        }

        public Property GetPropertyByInternalName(string setName, string propertyName)
        {
            PropertySets ownerPropSets = doc.PropertySets;
            PropertySet propSet = null;

            // A missing set and a missing property each surface as a COMException from the indexer
            // and are turned into null.
            try
            {
                propSet = ownerPropSets[setName];
            }
            catch (COMException)
            {
                return null;
            }

            try
            {
                return propSet[propertyName];
            }
            catch (COMException)
            {
                return null;
            }
        }
    }

    internal class iPropertyConnector
    {
        /// <summary>
        /// Fixed names for each standard set; names the document lacks are left out of the lists.
        /// </summary>
        private static readonly string[] summaryPropertyNames =
            { "Title", "Subject", "Author", "Manager", "Company", "Category", "Keywords" };
        private static readonly string[] projectPropertyNames =
            { "Part Number", "Stock Number", "Description", "Revision Number", "Project", "Designer", "Engineer",
                "Authority", "Cost Center", "Creation Date", "Vendor", "WEB Link" };
        private static readonly string[] statusPropertyNames =
            { "Status", "Checked By", "Checked Date", "Eng. Approved By", "Eng. Approved Date", "Mfg. Approved By",
                "Mfg. Approved Date" };

        /// <summary>
        /// Written in place of null when the current value of a property is a DateTime.
        /// </summary>
        private readonly DateTime undefinedDateValue;
        private iPropertyAccess iPropertyAccess;

        internal Document Document { get; private set; }

        internal iPropertyConnector(Document doc, DateTime undefinedDateValue)
        {
            this.Document = doc;
            this.undefinedDateValue = undefinedDateValue;
            this.iPropertyAccess = new iPropertyAccess(doc);
        }

        public IList<iProperty> GetProperties(iPropertySetEnum set)
        {
            List<iProperty> properties = new List<iProperty>();
            switch (set)
            {
                case iPropertySetEnum.Summary:
                    return GetStandardProperties("Summary", summaryPropertyNames);
                case iPropertySetEnum.Project:
                    return GetStandardProperties("Project", projectPropertyNames);
                case iPropertySetEnum.Status:
                    return GetStandardProperties("Status", statusPropertyNames);
                case iPropertySetEnum.Custom:
                    return GetCustomProperties();
            }
            // Any set value other than the four handled returns an empty list.
            return properties;
        }

        public bool PropertyExists(string setName, string propertyName)
        {
            // Uses the internal-name lookup without normalisation, unlike the standard lists,
            // which go through GetProperty.
            return GetPropertyByInternalName(setName, propertyName) != null;
        }

        public object GetPropertyValue(string setName, string propertyName)
        {
            Property prop = GetPropertyByInternalName(setName, propertyName);
            if (prop == null)
                return null;
            return prop.Value;
        }

        public void SetPropertyValue(string setName, string propertyName, object value)
        {
            Property prop = GetPropertyByInternalName(setName, propertyName);
            if (prop == null)
                return;

            if (PropertyIsReadonly(prop))
                return;

            // A null value is replaced according to the current value's type: an empty string,
            // false, or the undefined date. For example, an old value "abc" with a null input
            // writes an empty string. For other types null stays null, and because
            // old.Equals(null) is false, null is written.
            object oldPropValue = prop.Value;
            if (value == null)
            {
                if (oldPropValue is string)
                {
                    value = string.Empty;
                }
                else if (oldPropValue is bool)
                {
                    value = false;
                }
                else if (oldPropValue is DateTime)
                {
                    value = undefinedDateValue;
                }
            }

            // Writes only when the value differs, or when there is no current value to compare.
            if (oldPropValue == null || !oldPropValue.Equals(value))
            {
                prop.Value = value;
            }
        }

        /// <summary>
        /// Properties that cannot be resolved are skipped rather than returned as null entries.
        /// </summary>
        private IList<iProperty> GetStandardProperties(string setName, string[] names)
        {
            List<iProperty> properties = new List<iProperty>();
            foreach (string name in names)
            {
                iProperty uiBuilderProp = CreateStandardUiBuilderProperty(setName, name);
                if (uiBuilderProp != null)
                {
                    properties.Add(uiBuilderProp);
                }
            }
            return properties;
        }

        private Property GetProperty(string setName, string propertyName)
        {
            return iPropertyAccess.GetProperty(setName, propertyName);
        }

        private Property GetPropertyByInternalName(string setName, string propertyName)
        {
            return iPropertyAccess.GetPropertyByInternalName(setName, propertyName);
        }

        private iProperty CreateStandardUiBuilderProperty(string setName, string propName)
        {
            Property prop = GetProperty(setName, propName);
            if (prop == null)
                return null;

            bool isReadOnly = PropertyIsReadonly(prop);

            iProperty uiBuilderProp = null;
            // The type is chosen by name. "Checked Date" and "Creation Date" become date
            // properties, and "Status" becomes text.
            if (propName.Contains(" Date"))
            {
                uiBuilderProp = new DateProperty();
            }
            else
            {
                uiBuilderProp = new TextProperty();
            }
            uiBuilderProp.Name = propName;
            uiBuilderProp.SetName = setName;
            uiBuilderProp.AlwaysReadOnly = isReadOnly;
            uiBuilderProp.LocalizedName = PropertyLocalizedNames.GetLocalizedName(propName);
            return uiBuilderProp;
        }

        private IList<iProperty> GetCustomProperties()
        {
            List<iProperty> properties = new List<iProperty>();
            // This indexer is not wrapped in a try block, unlike GetPropertyByInternalName.
            PropertySet customPropertySet = Document.PropertySets["Inventor User Defined Properties"];
            foreach (Property property in customPropertySet)
            {
                iProperty uiBuilderProp = CreateCustomUiBuilderProperty(property);
                if (uiBuilderProp != null)
                {
                    properties.Add(uiBuilderProp);
                }
            }
            return properties;
        }

        /// <summary>
        /// The UI type follows the current value's runtime type: string is text; double and int are
        /// numeric; bool and DateTime map to their own types; anything else falls back to text. The
        /// property name doubles as its localized name.
        /// </summary>
        private static iProperty CreateCustomUiBuilderProperty(Property prop)
        {
            object value = prop.Value;
            bool isReadOnly = PropertyIsReadonly(prop);
            iProperty uiBuilderProp = null;
            if (value is string)
            {
                uiBuilderProp = new TextProperty();
            }
            else if (value is double || value is int)
            {
                uiBuilderProp = new NumericProperty();
            }
            else if (value is bool)
            {
                uiBuilderProp = new BooleanProperty();
            }
            else if (value is DateTime)
            {
                uiBuilderProp = new DateProperty();
            }
            else
            {
                uiBuilderProp = new TextProperty();
            }
            uiBuilderProp.Name = prop.Name;
            uiBuilderProp.LocalizedName = uiBuilderProp.Name;
            uiBuilderProp.SetName = "Custom";
            uiBuilderProp.AlwaysReadOnly = isReadOnly;
            return uiBuilderProp;
        }

        /// <summary>
        /// Read-only means the expression starts with '=' and differs from the value's string form.
        /// For example, an expression "=A" with value "B" is read-only, while "=A" with value "=A"
        /// is not.
        /// </summary>
        private static bool PropertyIsReadonly(Property prop)
        {
            string expression = prop.Expression;
            return !string.IsNullOrEmpty(expression) && expression[0] == '=' && prop.Value != null && expression != prop.Value.ToString();
        }
    }
}
